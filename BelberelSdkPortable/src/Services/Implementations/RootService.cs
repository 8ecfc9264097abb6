/*
 * Decides once, at construction, whether the app may run on this device. A rooted or jailbroken
 * device is allowed only when a platform-specific setting permits it: Android and iOS each read
 * their own key.
 */
using Dordenor.Sdk.Abstractions.Services;
using Belberel.Sdk.Abstractions.Services;
using Xamarin.Essentials;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class RootService : IRootService
    {
        public RootService(ISettingsManager settingsManager, IDeviceInfo extendedDeviceInfo)
        {
            var allowCheckSettingKey = string.Empty;

            // The platform comes from the static Xamarin.Essentials DeviceInfo, while root
            // detection uses the injected device info.
            if(DeviceInfo.Platform == DevicePlatform.Android)
            {
                allowCheckSettingKey = "Belberel.Player.Mobile.Config.AllowRootedDevices";
            }
            else if(DeviceInfo.Platform == DevicePlatform.iOS)
            {
                allowCheckSettingKey = "Belberel.Player.Mobile.Config.AllowJailbreakDevices";
            }

            AreRootedDevicesAllowed = settingsManager.GetSetting<bool>(allowCheckSettingKey);

            // A device that is not rooted is always allowed. A rooted one is allowed only when the
            // setting read above is true.
            IsDeviceAllowed = !extendedDeviceInfo.IsRooted || AreRootedDevicesAllowed;
        }

        public bool AreRootedDevicesAllowed { get; }

        public bool IsDeviceAllowed { get; }
    }
}
