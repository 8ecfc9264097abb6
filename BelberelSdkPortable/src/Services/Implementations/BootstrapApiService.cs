/*
 * Builds a description of the device, waits until network access reaches the level the connection
 * manager wants, then sends a GET to the bootstrap service through the inherited HTTP client. Both
 * public methods share one internal method and differ only in the response type the body is read
 * as. Device fields come from the device info and platform, and the app version comes from
 * settings. An optional application tag is read from stored preferences, with the settings value
 * as the default.
 */
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Services;
using Dordenor.Common;
using Dordenor.Go.Contracts.Messages;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Services.Implementations;
using Dordenor.Video.Devices.Messages;
using Xamarin.Essentials;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class BootstrapApiService : DordenorApiService, IBootstrapApiService
    {
        private readonly IConnectionStateManager connectionStateManager;
        private readonly IDevicePlatform devicePlatform;
        private readonly IDeviceInfo deviceInfo;
        /// <summary>
        /// Forms the first path segment, so the request target is "DordenorGoBootstrap/Bootstrap".
        /// </summary>
        private readonly string serviceCodename = "DordenorGoBootstrap";

        public BootstrapApiService(
            IHttpClientService httpClientService,
            AppSettings appSettings,
            IConnectionStateManager connectionStateManager,
            IDevicePlatform devicePlatform,
            IDeviceInfo deviceInfo) : base(httpClientService, appSettings)
        {
            this.connectionStateManager = connectionStateManager;
            this.devicePlatform = devicePlatform;
            this.deviceInfo = deviceInfo;
        }

        public async Task<ApiResponseWrapper<BootstrapResponse>> BootstrapAsync()
        {
            return await this.BootstrapInternalAsync<BootstrapResponse>();
        }

        /// <summary>
        /// Calls the same endpoint as BootstrapAsync but reads the body as a
        /// MobileManagementResponse.
        /// </summary>
        public async Task<ApiResponseWrapper<MobileManagementResponse>> BootstrapFallbackAsync()
        {
            return await this.BootstrapInternalAsync<MobileManagementResponse>();
        }

        private async Task<ApiResponseWrapper<TServiceResponse>> BootstrapInternalAsync<TServiceResponse>()
            where TServiceResponse : ServiceResponse
        {
            var args = new BootstrapArgs()
            {
                PlatformCodename = this.devicePlatform.PlatformCodename,
                GeneralDeviceType = this.MapDeviceType(this.deviceInfo.Idiom),
                IsJailbreakOrRooted = this.deviceInfo.IsRooted,
                OperatingSystem = this.deviceInfo.Platform.ToString(),
                VersionOs = this.deviceInfo.Version.ToString(),
                Model = this.deviceInfo.Model,
                AppVersion = this.appSettings.AppVersion,
            };

            // A value stored under "applicationTag" in preferences takes priority, and the
            // settings value is used only when none is stored; if the result is blank,
            // ApplicationTag is left unset.
            var applicationTag = Preferences.Get("applicationTag", appSettings.ApplicationTag);
            if (!string.IsNullOrWhiteSpace(applicationTag))
            {
                args.ApplicationTag = applicationTag;
            }

            await this.connectionStateManager.CheckInternetConnectionAsync();

            // StartWith emits the current access level first, so if it already meets the desired
            // level the wait ends at once; otherwise it waits for a change notification that does.
            // Levels are compared by the enum's numeric order. If the stream completes with no
            // match, the default is returned and the request goes ahead.
            await this.connectionStateManager.WhenConnectivityChanged.StartWith(Connectivity.NetworkAccess)
                .FirstOrDefaultAsync(a => a >= this.connectionStateManager.DesiredNetworkAccess);

            var result = await this.httpClientService.DoGetAsync<BootstrapArgs, TServiceResponse>(new ApiRequestData<BootstrapArgs>()
            {
                ApiRequestArgs = args,
                TargetUrl = $"{serviceCodename}/Bootstrap"
            });

            return result;
        }

        private GeneralDeviceType MapDeviceType(DeviceIdiom idiom)
        {
            // Any other idiom, such as TV or Watch, stays Unknown.
            var deviceType = GeneralDeviceType.Unknown;
            if (idiom == DeviceIdiom.Desktop)
            {
                deviceType = GeneralDeviceType.Desktop;
            }
            else if (idiom == DeviceIdiom.Phone)
            {
                deviceType = GeneralDeviceType.Phone;
            }
            else if (idiom == DeviceIdiom.Tablet)
            {
                deviceType = GeneralDeviceType.Tablet;
            }

            return deviceType;
        }
    }
}
