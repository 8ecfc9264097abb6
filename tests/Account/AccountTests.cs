/*
 * The account jobs through the started app against the backend stand-in: sign-in, the session restored by the start
 * actions, passwords, devices, agreements, push and the speed test. Each test leaves the app logged out.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Android.Content;
using Autofac;
using Belberel.Sdk.Abstractions.Models;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.XF.Services;
using Com.OneSignal;
using Com.OneSignal.Abstractions;
using Dordenor.Common;
using Dordenor.Go.Contracts.Messages;
using Dordenor.Sdk.Abstractions.AppStart;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.XF.AppStart;
using Dordenor.Video.Agreements;
using Dordenor.Video.Agreements.Messages;
using DordenorGo.Sdk.XF.Pages;
using Jaldavel.Tests.Start;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Jaldavel.Tests.Account
{
    [Collection("AppStart")]
    public class AccountTests
    {
        private const string Login = "demo@jaldavel.example";
        private const string Password = "demo1234";

        [Fact]
        public async Task WrongPasswordAtSignInIsToldInAnAlert()
        {
            await StartedApp.Current;
            using (var scope = AppContainer.BeginLifetimeScope())
            {
                var userManager = scope.Resolve<IUserManager>();
                var strings = scope.Resolve<IStringsService>();

                var (alert, signedIn) = await Eventually.AnswerAlertAsync(userManager.AuthenticateAsync(Login, "wrong-password", null, false), DialogButtonType.Negative);

                Assert.Equal(strings.Format("sdk.loginAlertTitle"), alert.Title);
                Assert.Equal(strings.Format("sdk.loginFailureBadLoginOrPassword"), alert.Text);
                Assert.False(signedIn);
                Assert.False(userManager.IsLoggedIn);
            }
        }

        [Fact]
        public async Task StartActionsRestoreTheSavedSession()
        {
            var started = await StartedApp.Current;
            using (var scope = AppContainer.BeginLifetimeScope())
            {
                var userManager = scope.Resolve<IUserManager>();
                var tokenManager = scope.Resolve<ITokenManager>();
                Assert.True(await userManager.AuthenticateAsync(Login, Password, null, true));
                var token = tokenManager.Token;

                // After a restart only what the app saved is left.
                tokenManager.Token = null;
                tokenManager.TokenExpirationTime = null;
                await scope.Resolve<IStartActions>().SetupAsync(new BootstrapXF());

                Assert.True(userManager.IsLoggedIn);
                Assert.Equal(token, tokenManager.Token);
                Assert.Equal(Login, userManager.UserProfile.Login);
                Assert.IsType<CollectionPage>(started.FrontPage);
                await userManager.LogoutAsync();
            }
        }

        [Fact]
        public async Task SessionEndedElsewhereIsRenewedAndTheRequestGoesOn()
        {
            var started = await StartedApp.Current;
            using (var scope = AppContainer.BeginLifetimeScope())
            using (var http = new HttpClient())
            {
                var userManager = scope.Resolve<IUserManager>();
                var locks = scope.Resolve<IBlockedContentManager>();
                var channel = new EntityIdentifier { Codename = "jal-info" };
                Assert.True(await userManager.AuthenticateAsync(Login, Password, null, true));
                var token = scope.Resolve<ITokenManager>().Token;

                // the user signed out of this session on another screen; the app still holds its token
                await http.PostAsync($"{started.Backend.BaseUrl}v1/DordenorGoAccount/Logout", new StringContent(new JObject { ["Token"] = token }.ToString()));
                Assert.True(await locks.AddToContentListAsync("locked-channels", channel, null));

                Assert.NotEqual(token, scope.Resolve<ITokenManager>().Token);
                Assert.True(await locks.DeleteFromContentListAsync("locked-channels", channel, null));
                await userManager.LogoutAsync();
            }
        }

        [Fact]
        public async Task PasswordChangeChecksTheOldOneAndTakesTheNewOne()
        {
            await StartedApp.Current;
            var email = $"password-{Guid.NewGuid():N}@jaldavel.example";
            using (var scope = AppContainer.BeginLifetimeScope())
            {
                var userManager = scope.Resolve<IUserManager>();
                var account = scope.Resolve<IDordenorGoAccountApiService>();
                Assert.True(await userManager.RegisterAsync(email, "secret123", null));

                var wrongOld = await account.ChangeUserPasswordAsync(new BelberelLocalChangePasswordArgs { OldPassword = "wrong-password", NewPassword = "changed1234" });
                var changed = await account.ChangeUserPasswordAsync(new BelberelLocalChangePasswordArgs { OldPassword = "secret123", NewPassword = "changed1234" });
                await userManager.LogoutAsync();

                Assert.Equal(9006, wrongOld.ApiResponse.Result.Code);
                Assert.True(changed.ApiResponse.Result.Success);
                Assert.False((await Eventually.AnswerAlertAsync(userManager.AuthenticateAsync(email, "secret123", null, false), DialogButtonType.Negative)).Result);
                Assert.True(await userManager.AuthenticateAsync(email, "changed1234", null, false));
                Assert.True((await account.SetUserPasswordAsync(new BelberelSetLocalPasswordArgs { NewPassword = "secret123" })).ApiResponse.Result.Success);
                await userManager.LogoutAsync();
                Assert.True(await userManager.AuthenticateAsync(email, "secret123", null, false));
                await userManager.LogoutAsync();
                Assert.True((await account.RequestPasswordReset(new RequestLocalPasswordResetArgs { Email = email })).ApiResponse.Result.Success);
            }
        }

        [Fact]
        public async Task DevicesLimitIsToldAndADeviceCanBeReplaced()
        {
            await StartedApp.Current;
            using (var scope = AppContainer.BeginLifetimeScope())
            {
                var userManager = scope.Resolve<IUserManager>();
                var devices = scope.Resolve<IDevicesService>();
                Assert.True(await userManager.AuthenticateAsync(Login, Password, null, false));
                var others = Enumerable.Range(1, devices.MaxUserDeviceCount).Select(i => $"other-phone-{i}").ToList();
                foreach (var key in others)
                {
                    await scope.Resolve<IDeviceApiService>().RegisterDeviceAsync(new Dordenor.Video.Devices.Messages.RegisterDeviceArgs { DeviceKey = key, DeviceName = key, OperatingSystem = "Android" });
                }

                var (alert, registered) = await Eventually.AnswerAlertAsync(devices.RegisterDeviceAsync(), DialogButtonType.Negative);
                Assert.Equal(scope.Resolve<IStringsService>().Format("sdk.toManyDevices"), alert.Title);
                Assert.False(registered);
                var listed = (await devices.GetDevicesAsync()).ToList();
                Assert.Equal(others, listed.Select(d => d.Key));
                Assert.All(listed, d => Assert.Equal(("Android", d.Key), (d.OperatingSystem, d.Name)));

                Assert.False(await devices.ReplaceDeviceAsync("no-such-device"));
                Assert.True(await devices.ReplaceDeviceAsync(others[0]));
                var keys = (await devices.GetDevicesAsync()).Select(d => d.Key).ToList();

                Assert.Empty(Android.App.Dialog.Showing);
                Assert.Equal(others.Skip(1).Append(devices.DeviceId).OrderBy(k => k), keys.OrderBy(k => k));
                foreach (var key in keys)
                {
                    await devices.RemoveDeviceAsync(key);
                }

                await userManager.LogoutAsync();
            }
        }

        [Fact]
        public async Task RegistrationKeepsAgreementsAndTheMandatoryOneCanBeGivenLater()
        {
            await StartedApp.Current;
            var data = Data("catalog.json");
            using (var scope = AppContainer.BeginLifetimeScope())
            {
                var userManager = scope.Resolve<IUserManager>();
                var agreements = scope.Resolve<IUserAgreementService>();
                RegisterResponse registered = null;
                using (userManager.WhenRegistrationCompleted.Subscribe(r => registered = r))
                {
                    Assert.True(await userManager.RegisterAsync($"agreements-{Guid.NewGuid():N}@jaldavel.example", "secret123", new System.Collections.Generic.Dictionary<string, bool> { ["marketing"] = false }));
                }

                Assert.Equal((int)data["Registration"]["AuthorizationExpirationTimeInMinutes"], registered.AuthorizationExpirationTimeInMinutes);
                var offered = await agreements.GetAgreementsAsync("register");
                Assert.Equal(data["Agreements"].Select(a => ((string)a["DefinitionCodename"], (string)a["DefinitionName"], (string)a["DefinitionText"], (string)a["DefinitionRule"])),
                    offered.Select(a => (a.DefinitionCodename, a.DefinitionName, a.DefinitionText, a.DefinitionRule.ToString())));
                Assert.True(userManager.UserProfile.ShowAgreementsPopup);
                Assert.False(userManager.UserProfile.Agreements.Single(a => a.DefinitionCodename == "marketing").Value);
                Assert.Equal(new[] { "terms" }, (await agreements.GetUserAgreementsAfterLoginAsync()).Select(a => a.DefinitionCodename));

                var terms = offered.Single(a => a.DefinitionRule == AgreementRule.Mandatory);
                terms.AgreementValue = true;
                Assert.True(await agreements.SendUserAgreementsAsync(new[] { terms }));
                Assert.False(userManager.UserProfile.ShowAgreementsPopup);
                var marketing = offered.Single(a => a.DefinitionRule != AgreementRule.Mandatory);
                await scope.Resolve<IAgreementApiService>().SetUserAgreementAsync(new SetUserAgreementArgs { AgreementDefinitionId = marketing.DefinitionId, ValueToSet = true });
                await userManager.GetUserProfileAsync();

                Assert.All(userManager.UserProfile.Agreements, a => Assert.True(a.Value));
                Assert.Empty(await agreements.GetUserAgreementsAfterLoginAsync());
                await userManager.LogoutAsync();
            }
        }

        [Fact]
        public async Task SignInRegistersForPushAndAnOpenedPushMarksItsMessageRead()
        {
            var started = await StartedApp.Current;
            using (var scope = AppContainer.BeginLifetimeScope())
            {
                var userManager = scope.Resolve<IUserManager>();
                var email = $"push-{Guid.NewGuid():N}@jaldavel.example";
                Assert.True(await userManager.RegisterAsync(email, "secret123", null));
                Assert.True(await scope.Resolve<IDevicesService>().RegisterDeviceAsync());
                await userManager.LogoutAsync();
                Assert.Null(await PushTokenAsync(started, email));

                Assert.True(await userManager.AuthenticateAsync(email, "secret123", null, false));
                Assert.Equal(scope.Resolve<IOneSignalService>().UserId, await PushTokenAsync(started, email));

                var messages = scope.Resolve<IUserMessageService>();
                var message = (await messages.GetUserMessagesAsync(false)).Messages.First();
                OneSignal.Current.OpenNotification(new OSNotification
                {
                    payload = new OSNotificationPayload { title = message.Title, body = message.Text, additionalData = new System.Collections.Generic.Dictionary<string, object> { ["messagedefinitionid"] = message.Id } },
                });
                for (int i = 0; i < 50 && (await messages.GetUserMessagesAsync(false)).Messages.Any(m => m.Id == message.Id); i++)
                {
                    await Task.Delay(100);
                }

                Assert.DoesNotContain((await messages.GetUserMessagesAsync(false)).Messages, m => m.Id == message.Id);
                await userManager.LogoutAsync();
            }
        }

        [Fact]
        public async Task SpeedTestMeasuresTheBackendFilesAndPicksItsStep()
        {
            await StartedApp.Current;
            var steps = Data("settings.json")["Belberel.VideoTest.Config.VideoTestConfiguration"]["SpeedSteps"].OrderBy(s => (double)s["SpeedTo"]).ToList();
            using (var scope = AppContainer.BeginLifetimeScope())
            {
                var info = await scope.Resolve<ISpeedTestService>().MeasureConnectionSpeedAsync();

                var step = steps.FirstOrDefault(s => (double)s["SpeedTo"] >= info.MeasuredSpeed) ?? steps.Last();
                Assert.True(info.MeasuredSpeed > 0);
                Assert.Equal(((double)step["SpeedTo"], (string)step["Message"]), (info.SpeedTo, info.Message));
            }
        }

        private static IContainer AppContainer => Dordenor.Sdk.Portable.Infrastructure.AppContainer.Container;

        private static JObject Data(string file) => JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", file)));

        // The push token that the stand-in holds for the user's only device, as its device list answers it.
        private static async Task<string> PushTokenAsync(StartedApp started, string email)
            => (string)(await BackendAnswerAsync(started, email, "Devices/GetDevices"))["Devices"].Single()["PushToken"];

        // What the stand-in answers a user of the tests (password "secret123") at an endpoint, asked apart from the app.
        internal static async Task<JObject> BackendAnswerAsync(StartedApp started, string email, string endpoint)
        {
            using (var http = new HttpClient())
            {
                var auth = await http.PostAsync($"{started.Backend.BaseUrl}v1/DordenorGoAccount/Authenticate", new StringContent(new JObject { ["Login"] = email, ["Password"] = "secret123" }.ToString()));
                var token = (string)JObject.Parse(await auth.Content.ReadAsStringAsync())["Token"];
                return JObject.Parse(await http.GetStringAsync($"{started.Backend.BaseUrl}v1/{endpoint}?Token={token}"));
            }
        }
    }
}
