/*
 * Manages this device's entry in the user's device list through the device API: it lists devices,
 * registers, replaces or removes one, and builds localized text about device limits. The device
 * key lives in Xamarin.Essentials Preferences. The first read with nothing stored saves
 * deviceInfo.Id there. DevicesCount is set by GetDevicesAsync and then adjusted locally after a
 * successful register or remove, which is why RegisterDeviceAsync fetches the list first. Limits
 * are read from settingsManager in the constructor. Subclasses supply the device type, closing the
 * player and handling API errors.
 */
using Dordenor.Common;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Extensions;
using Dordenor.Video.Devices.Messages;
using Belberel.Sdk.Abstractions.Models;
using Belberel.Sdk.Abstractions.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public abstract class BaseDevicesService : IDevicesService
    {
        protected readonly IAlertService alertService;
        protected readonly IDeviceApiService deviceApiService;
        protected readonly IDeviceInfo deviceInfo;
        protected readonly IResponseHandler responseHandler;
        protected readonly ISettingsManager settingsManager;
        protected readonly IStringsService stringsService;
        protected readonly IOneSignalService oneSignalService;

        public BaseDevicesService(
            IAlertService alertService,
            IDeviceApiService deviceApiService,
            IDeviceInfo deviceInfo,
            IResponseHandler responseHandler,
            ISettingsManager settingsManager,
            IStringsService stringsService,
            IOneSignalService oneSignalService)
        {
            this.alertService = alertService;
            this.deviceApiService = deviceApiService;
            this.deviceInfo = deviceInfo;
            this.responseHandler = responseHandler;
            this.settingsManager = settingsManager;
            this.stringsService = stringsService;
            this.oneSignalService = oneSignalService;

            // Loads limits at construction so GetDevicesInfoDescription has values before any
            // other call; defaults are 5 devices, 5 new devices, and a window of 3600 seconds.
            // Calling it again re-reads the settings.
            GetSettingsForDevicesLimits();
        }

        public virtual string DeviceId
        {
            get
            {
                // A stored value that is empty or whitespace counts as missing; deviceInfo.Id is
                // then saved, so later reads return the stored key.
                var id = Preferences.Get(SettingsConstants.DeviceIdKey, string.Empty);
                if (string.IsNullOrWhiteSpace(id))
                {
                    id = deviceInfo.Id;
                    Preferences.Set(SettingsConstants.DeviceIdKey, id);
                }
                return id;
            }
            private set
            {
                Preferences.Set(SettingsConstants.DeviceIdKey, value);
            }
        }

        /// <summary>
        /// Starts at 0 and holds only the last fetched count plus local increments and decrements
        /// since then.
        /// </summary>
        public int DevicesCount { get; protected set; }

        /// <summary>
        /// A value of 0 is treated by GetDevicesInfoDescription as no device limit.
        /// </summary>
        public int MaxUserDeviceCount { get; set; }
        public int MaxNewDevicesInTimeWindowCount { get; set; }
        public int MaxNewDevicesInTimeWindowSeconds { get; set; }

        public async Task<IEnumerable<DeviceDataModel>> GetDevicesAsync()
        {
            var result = new List<DeviceDataModel>();
            var args = new GetDevicesArgs
            {
                DeviceFlags = DeviceFlags.WithPushInformation
            };
            var response = await deviceApiService.GetDevicesAsync(args);
            // The list is filled only inside the success callback; if the handler does not run it,
            // DevicesCount below becomes 0.
            await responseHandler.HandleAsync(response, () =>
            {
                foreach (var device in response.ApiResponse.Devices)
                {
                    result.Add(new DeviceDataModel
                    {
                        Id = device.Id,
                        ExternalId = device.ExternalId,
                        Key = device.Key,
                        Name = device.Name,
                        OperatingSystem = device.DeviceType?.OperatingSystem,
                        VersionOs = device.DeviceType?.VersionOs,
                        DeviceType = (Belberel.Sdk.Abstractions.Data.DeviceType)device.GeneralDeviceType,
                        CreateDate = device.CreateDate
                    });
                }
            });

            DevicesCount = result.Count;

            return result;
        }

        public string GetDevicesInfoDescription()
        {
            var info = string.Empty;

            // Example with limit 5: three devices give the registered-devices text plus a
            // remaining count of 2. With 0 devices, or 5 or more, the remaining sentence is left
            // out.
            if (this.MaxUserDeviceCount == 0)
                info = this.stringsService.Format(
                "sdk.devicesCountInfoWithoutLimit",
                new { devicesCount = this.DevicesCount });
            else
            {
                info = this.stringsService.Format("sdk.registeredDevices",
                    new { devicesCount = this.DevicesCount,
                    devicesLimit = this.MaxUserDeviceCount }) + " ";

                if (this.DevicesCount > 0 && this.DevicesCount < this.MaxUserDeviceCount)
                {
                    info +=
                        this.stringsService.Format(
                        "sdk.remainingDevices",
                        new { remainingDevices = this.MaxUserDeviceCount - this.DevicesCount }) + " ";
                }
            }

            // Shown only when both window values are positive. The period is converted from
            // seconds to hours, so 3600 becomes 1.0 and 5400 becomes 1.5.
            if (this.MaxNewDevicesInTimeWindowSeconds > 0 && this.MaxNewDevicesInTimeWindowCount > 0)
            {
                info +=
                    this.stringsService.Format("sdk.registrationDevicesTimeLimit",
                    new { count = this.MaxNewDevicesInTimeWindowCount,
                    period = this.MaxNewDevicesInTimeWindowSeconds / 3600.0 });
            }

            return info;
        }

        public void GetSettingsForDevicesLimits()
        {
            this.MaxUserDeviceCount = this.settingsManager.GetSetting("Video.Devices.General.MaxUserDeviceCount", 5);
            this.MaxNewDevicesInTimeWindowCount = this.settingsManager.GetSetting("Video.Devices.General.MaxNewDevicesInTimeWindowCount", 5);
            this.MaxNewDevicesInTimeWindowSeconds = this.settingsManager.GetSetting("Video.Devices.General.MaxNewDevicesInTimeWindowSeconds", 3600);
        }

        public async Task<bool> RegisterDeviceAsync()
        {
            // Refreshes DevicesCount so the increment after a successful registration starts from
            // the server's current count.
            await GetDevicesAsync();

            var isRegistered = false;
            var args = new RegisterDeviceArgs
            {
                ConnectionType = ConnectionType,
                DeviceKey = DeviceId,
                DeviceName = deviceInfo.Model,
                GeneralDeviceType = DeviceType,
                IsJailbreakOrRooted = deviceInfo.IsRooted,
                Model = deviceInfo.Model,
                OperatingSystem = deviceInfo.Platform.ToString(),
                VersionOs = deviceInfo.Version.ToString(),
                PushToken = oneSignalService.UserId
            };

            var response = await deviceApiService.RegisterDeviceAsync(args);
            // On success the key is stored, the flag is set and the count is raised by one.
            // Otherwise the subclass handles the error and false is returned.
            await responseHandler.HandleAsync(response, async () =>
            {
                DeviceId = args.DeviceKey;
                isRegistered = true;
                DevicesCount++;
                await Task.FromResult(0);
            },
            async () => await HandleApiErrorResponseAsync(response));

            return isRegistered;
        }

        public async Task<bool> RemoveDeviceAsync(string deviceKey)
        {
            var result = false;
            var args = new RemoveDeviceArgs
            {
                DeviceKey = deviceKey
            };
            var response = await deviceApiService.RemoveDeviceAsync(args);

            await responseHandler.HandleAsync(response, async () =>
            {
                // Both the handler's success path and the server's Success flag are needed. Only
                // then is the count lowered, and the player is closed if the removed key is this
                // device's key.
                result = response.ApiResponse.Result.Success;
                if (!result)
                    return;

                DevicesCount--;

                if (deviceKey == DeviceId)
                {
                    await ClosePlayerAsync();
                }
            });

            return result;
        }

        public async Task<bool> ReplaceDeviceAsync(string deviceToReplaceKey)
        {
            var isRegistered = false;
            var args = new ReplaceDeviceArgs
            {
                ConnectionType = ConnectionType,
                DeviceKey = string.IsNullOrEmpty(DeviceId) ? deviceInfo.Id : DeviceId,
                DeviceToReplaceKey = deviceToReplaceKey,
                DeviceName = deviceInfo.Model,
                GeneralDeviceType = DeviceType,
                IsJailbreakOrRooted = deviceInfo.IsRooted,
                Model = deviceInfo.Model,
                OperatingSystem = deviceInfo.Platform.ToString(),
                VersionOs = deviceInfo.Version.ToString()
            };
            var response = await deviceApiService.ReplaceDeviceAsync(args);
            await responseHandler.HandleAsync(response, () =>
            {
                // DevicesCount is unchanged, since one device takes another's place.
                DeviceId = args.DeviceKey;
                isRegistered = true;
            },
            async () => await HandleApiErrorResponseAsync(response));

            return isRegistered;
        }

        protected abstract Task ClosePlayerAsync();
        protected abstract GeneralDeviceType DeviceType { get; }
        protected abstract Task HandleApiErrorResponseAsync<T>(ApiResponseWrapper<T> response) where T : ServiceResponse;

        protected ConnectionType ConnectionType
        {
            get
            {
                var activeConnectionProfiles = Connectivity.ConnectionProfiles;

                var result = ConnectionType.Unknown;
                // Wi-Fi wins when both Wi-Fi and cellular are active. Any other set of profiles,
                // including none, gives Unknown.
                if (activeConnectionProfiles.Any(c => c == ConnectionProfile.WiFi))
                {
                    result = ConnectionType.WiFi;
                }
                else if (activeConnectionProfiles.Any(c => c == ConnectionProfile.Cellular))
                {
                    result = ConnectionType.Cellular;
                }

                return result;
            }
        }

        protected static class SettingsConstants
        {
            /// <summary>
            /// Preferences key under which DeviceId stores the device key.
            /// </summary>
            public const string DeviceIdKey = "deviceId";
            public const string IsDeviceRegisteredKey = "isRegistered";
        }
    }
}
