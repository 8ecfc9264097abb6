/*
 * Calls the device endpoints of the "Devices" service. Each method writes the platform codename
 * and the current user token from injected services into the caller's args, then sends them
 * through the inherited httpClientService to "Devices/<action>". GetDevicesAsync uses GET and the
 * other four use POST. The args object is modified in place, so callers see these fields set after
 * the call.
 */
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Services.Implementations;
using Dordenor.Video.Devices;
using Dordenor.Video.Devices.Messages;
using Belberel.Sdk.Abstractions.Services;
using System.Threading.Tasks;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class DeviceApiService : DordenorApiService, IDeviceApiService
    {
        private readonly IDevicePlatform devicePlatform;
        private readonly ITokenManager tokenManager;
        /// <summary>
        /// Route prefix for every request; for example, RemoveDeviceAsync targets
        /// "Devices/RemoveDevice".
        /// </summary>
        private readonly string serviceCodename = "Devices";

        public DeviceApiService(IHttpClientService httpClientService, AppSettings appSettings, IDevicePlatform devicePlatform, ITokenManager tokenManager) : base(httpClientService, appSettings)
        {
            this.devicePlatform = devicePlatform;
            this.tokenManager = tokenManager;
        }

        public async Task<ApiResponseWrapper<GetDevicesResponse>> GetDevicesAsync(GetDevicesArgs args)
        {
            args.PlatformCodename = devicePlatform.PlatformCodename;
            // The token is read at call time, so a token refreshed between calls is picked up
            // without recreating the service.
            args.Token = tokenManager.Token;

            // The response wrapper is returned unchanged; no error handling happens here.
            return await httpClientService.DoGetAsync<GetDevicesArgs, GetDevicesResponse>(new ApiRequestData<GetDevicesArgs>
            {
                ApiRequestArgs = args,
                TargetUrl = $"{serviceCodename}/GetDevices"
            });
        }

        public async Task<ApiResponseWrapper<RegisterDeviceResponse>> RegisterDeviceAsync(RegisterDeviceArgs args)
        {
            args.PlatformCodename = devicePlatform.PlatformCodename;
            // Register and replace put the token in UserToken, while the other calls use Token,
            // following the property names of each args type.
            args.UserToken = tokenManager.Token;

            return await httpClientService.DoPostAsync<RegisterDeviceArgs, RegisterDeviceResponse>(new ApiRequestData<RegisterDeviceArgs>
            {
                ApiRequestArgs = args,
                TargetUrl = $"{serviceCodename}/RegisterDevice"
            });
        }

        public async Task<ApiResponseWrapper<RemoveDeviceResponse>> RemoveDeviceAsync(RemoveDeviceArgs args)
        {
            args.PlatformCodename = devicePlatform.PlatformCodename;
            args.Token = tokenManager.Token;

            return await httpClientService.DoPostAsync<RemoveDeviceArgs, RemoveDeviceResponse>(new ApiRequestData<RemoveDeviceArgs>
            {
                ApiRequestArgs = args,
                TargetUrl = $"{serviceCodename}/RemoveDevice"
            });
        }

        public async Task<ApiResponseWrapper<ReplaceDeviceResponse>> ReplaceDeviceAsync(ReplaceDeviceArgs args)
        {
            args.PlatformCodename = devicePlatform.PlatformCodename;
            args.UserToken = tokenManager.Token;

            return await httpClientService.DoPostAsync<ReplaceDeviceArgs, ReplaceDeviceResponse>(new ApiRequestData<ReplaceDeviceArgs>
            {
                ApiRequestArgs = args,
                TargetUrl = $"{serviceCodename}/ReplaceDevice"
            });
        }

        public async Task<ApiResponseWrapper<SetPushTokenResponse>> SetPushTokenAsync(SetPushTokenArgs args)
        {
            args.PlatformCodename = devicePlatform.PlatformCodename;
            args.Token = tokenManager.Token;

            return await httpClientService.DoPostAsync<SetPushTokenArgs, SetPushTokenResponse>(new ApiRequestData<SetPushTokenArgs>
            {
                ApiRequestArgs = args,
                TargetUrl = $"{serviceCodename}/SetPushToken"
            });
        }
    }
}
