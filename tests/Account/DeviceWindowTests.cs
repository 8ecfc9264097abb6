/*
 * The devices' time window through the started app against the backend stand-in: a user of its own registers, removes
 * and registers again within the window, and the app tells the window's limit in an alert. The test leaves the app
 * logged out.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Autofac;
using Belberel.Sdk.Abstractions.Services;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Video.Devices.Messages;
using Jaldavel.Tests.Start;
using Xunit;

namespace Jaldavel.Tests.Account
{
    [Collection("AppStart")]
    public class DeviceWindowTests
    {
        [Fact]
        public async Task ANewDeviceBeyondTheTimeWindowIsToldEvenAfterARemoval()
        {
            var started = await StartedApp.Current;
            using (var scope = started.Container.BeginLifetimeScope())
            {
                var userManager = scope.Resolve<IUserManager>();
                var devices = scope.Resolve<IDevicesService>();
                var strings = scope.Resolve<IStringsService>();
                Assert.True(await userManager.RegisterAsync($"devices-{Guid.NewGuid():N}@jaldavel.example", "secret123", null));
                foreach (var key in Enumerable.Range(1, devices.MaxNewDevicesInTimeWindowCount - 1).Select(i => $"other-phone-{i}"))
                {
                    await scope.Resolve<IDeviceApiService>().RegisterDeviceAsync(new RegisterDeviceArgs { DeviceKey = key, DeviceName = key, OperatingSystem = "Android" });
                }

                Assert.True(await devices.RegisterDeviceAsync());
                Assert.True(await devices.RemoveDeviceAsync(devices.DeviceId));
                var (alert, registered) = await Eventually.AnswerAlertAsync(devices.RegisterDeviceAsync(), DialogButtonType.Negative);

                Assert.Equal(strings.Format("sdk.toManyDevices"), alert.Title);
                Assert.Equal(strings.Format("sdk.alertOnDevicesInTimeWindowCountExceeded", new { devices.MaxNewDevicesInTimeWindowCount, MaxNewDevicesInTimeWindowSeconds = devices.MaxNewDevicesInTimeWindowSeconds / 3600 }), alert.Text);
                Assert.False(registered);
                await userManager.LogoutAsync();
            }
        }
    }
}
