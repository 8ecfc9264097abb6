/*
 * Declares the device-management API calls: listing, registering, removing and replacing account
 * devices and setting a push token. Each call takes its own args object and returns the response
 * inside an ApiResponseWrapper.
 */
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Video.Devices.Messages;
using System.Threading.Tasks;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IDeviceApiService
    {
        Task<ApiResponseWrapper<GetDevicesResponse>> GetDevicesAsync(GetDevicesArgs args);

        Task<ApiResponseWrapper<RegisterDeviceResponse>> RegisterDeviceAsync(RegisterDeviceArgs args);

        Task<ApiResponseWrapper<RemoveDeviceResponse>> RemoveDeviceAsync(RemoveDeviceArgs args);

        Task<ApiResponseWrapper<ReplaceDeviceResponse>> ReplaceDeviceAsync(ReplaceDeviceArgs args);

        Task<ApiResponseWrapper<SetPushTokenResponse>> SetPushTokenAsync(SetPushTokenArgs args);
    }
}
