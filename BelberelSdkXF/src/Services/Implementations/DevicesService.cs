using Autofac;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Video.Devices.Messages;
using Belberel.Sdk.Abstractions.Models;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.Portable.Services.Implementations;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Belberel.Sdk.XF.Services.Implementations
{
    /// <summary>
    /// Service that handles device operations
    /// </summary>
    public class DevicesService : BaseDevicesService, IDevicesService
    {
        private readonly IPlayerEventFactory playerEventFactory;
        private readonly IPlayerManagerServiceXf playerManagerService;
        private readonly IAlertOnDevicesLimitExceededHandler alertOnDevicesLimitExceededHandler;
        public DevicesService(IAlertService alertService,
            IDeviceApiService deviceApiService,
            IDeviceInfo deviceInfo,
            IPlayerEventFactory playerEventFactory,
            IResponseHandler responseHandler,
            ISettingsManager settingsManager,
            IStringsService stringsService,
            IOneSignalService oneSignalService,
            IPlayerManagerServiceXf playerManagerService,
            ILifetimeScope scope) : base(alertService, deviceApiService, deviceInfo, responseHandler, settingsManager, stringsService, oneSignalService)
        {
            this.playerEventFactory = playerEventFactory;
            this.playerManagerService = playerManagerService;
            alertOnDevicesLimitExceededHandler = scope.ResolveOptional<IAlertOnDevicesLimitExceededHandler>();

            // Get settings for devices limits
            GetSettingsForDevicesLimits();
        }

        /// <summary>
        /// Helper method that close the current player
        /// </summary>
        /// <returns></returns>
        protected override async Task ClosePlayerAsync()
        {
            if (playerManagerService.PlayerScopeIsLife)
            {
                await playerEventFactory.ExecuteAsync("DestroyPlayerScope");
            }
        }

        protected override GeneralDeviceType DeviceType
        {
            get
            {
                var mappedDeviceType = new Dictionary<TargetIdiom, GeneralDeviceType>
                {
                    [TargetIdiom.Desktop] = GeneralDeviceType.Desktop,
                    [TargetIdiom.Phone] = GeneralDeviceType.Phone,
                    [TargetIdiom.Tablet] = GeneralDeviceType.Tablet,
                    [TargetIdiom.Unsupported] = GeneralDeviceType.None
                };

                return mappedDeviceType.TryGetValue(Device.Idiom, out var deviceType) ? deviceType : GeneralDeviceType.None;
            }
        }

        /// <summary>
        /// Helper method to handle api error response
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="response"></param>
        /// <returns></returns>
        protected async override Task HandleApiErrorResponseAsync<T>(ApiResponseWrapper<T> response)
        {
            // Get permisions from response error and if device limit exceeded error then display devices that are assigned to user in an alert window)
            IEnumerable<DeviceDataModel> devices = await GetDevicesAsync();
            //Error codes 
            //9104: Device limit on account exceeded
            //9107: Device time window exceeded
            if (response.ApiResponse.Result.Code ==  9104)
            {
                await HandleOnDevicesLimitExceededErrorAsync(devices);
            } else if (response.ApiResponse.Result.Code ==9107)
            {
                await HandleDevicesInTimeWindowCountExceededErrorAsync();
            }
        }

        /// <summary>
        /// Helper method to handle device limit exceeded error
        /// </summary>
        /// <returns></returns>
        private async Task HandleOnDevicesLimitExceededErrorAsync(IEnumerable<DeviceDataModel> devices)
        {
            // Display loaded devices in an alert window
            devices = devices ?? await GetDevicesAsync();

            int deviceCount = devices.Count();
            int deviceMaxCount = MaxUserDeviceCount;

            string message = stringsService.Format($"sdk.toManyDevicesDescription", new
            {
                DeviceCount = deviceCount,
                DeviceMaxCount = deviceMaxCount,
            });

            bool result = await alertService.DisplayAlertAsync(stringsService.Format("sdk.toManyDevices"),
                message,
                stringsService.Format("sdk.goToSettings"),
                stringsService.Format("sdk.cancel"));

            // Close an open asset & navigate to settings page
            if (result)
            {
                // Close player
                await ClosePlayerAsync();

                // Navigate to device registration page
                if (alertOnDevicesLimitExceededHandler != null)
                {
                    await alertOnDevicesLimitExceededHandler.HandleAsync();
                }
            }
            else
            {
                // Close player
                await ClosePlayerAsync();
            }
        }

        /// <summary>
        /// Helper method to handle device time window count limit exceeded error
        /// </summary>
        /// <returns></returns>
        private async Task HandleDevicesInTimeWindowCountExceededErrorAsync()
        {
            var message = stringsService.Format("sdk.alertOnDevicesInTimeWindowCountExceeded", new
            {
                MaxNewDevicesInTimeWindowCount,
                // Convert time window from seconds to hours for display
                MaxNewDevicesInTimeWindowSeconds = MaxNewDevicesInTimeWindowSeconds / 3600.0
            });

            await alertService.DisplayAlertAsync(stringsService.Format("sdk.toManyDevices"), message, stringsService.Format("sdk.ok"));
            await ClosePlayerAsync();
        }
    }
}
