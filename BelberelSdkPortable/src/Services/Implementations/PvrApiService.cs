/*
 * Sends PVR requests to the "Pvr" endpoints through the inherited HTTP client service. Each method
 * first writes the platform codename, a token field, or both into the caller's args object. It
 * then sends a GET for lookups or a POST for deletes and schedules to "Pvr/<action>" and returns
 * the wrapped response. The token is read from the token manager on every call, so a token renewed
 * between calls is used. Callers should expect these fields in their args object to be
 * overwritten.
 */
using System;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Services.Implementations;
using System.Threading.Tasks;
using Dordenor.Video.Pvr.Messages;
using Belberel.Sdk.Abstractions.Services;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    /// <summary>
    /// The httpClientService used by every method comes from the DordenorApiService base, which is
    /// built from the constructor's first two arguments.
    /// </summary>
    public class PvrApiService : DordenorApiService, IPvrApiService
    {
        public PvrApiService(IHttpClientService httpClientService, AppSettings appSettings, IDevicePlatform devicePlatform, ITokenManager tokenManager)
            : base(httpClientService, appSettings)
        {
            this.devicePlatform = devicePlatform;
            this.tokenManager = tokenManager;
        }

        /// <summary>
        /// Prefix of every target URL in this class.
        /// </summary>
        private readonly string serviceCodename = "Pvr";
        private readonly IDevicePlatform devicePlatform;
        private readonly ITokenManager tokenManager;

        /// <summary>
        /// Local-recording calls set only UserToken and no platform codename, unlike the recording
        /// calls that set Token.
        /// </summary>
        public async Task<ApiResponseWrapper<DeleteLocalRecordingResponse>> DeleteLocalRecordingAsync(DeleteLocalRecordingArgs args) {
            args.UserToken = tokenManager.Token;
            return await httpClientService.DoPostAsync<DeleteLocalRecordingArgs, DeleteLocalRecordingResponse>(new ApiRequestData<DeleteLocalRecordingArgs>
            {
                ApiRequestArgs = args,
                TargetUrl = $"{this.serviceCodename}/DeleteLocalRecording",
            });
        }

        /// <summary>
        /// Deleting a recording attaches both the platform codename and Token before the POST.
        /// </summary>
        public async Task<ApiResponseWrapper<DeleteRecordingResponse>> DeleteRecordingAsync(DeleteRecordingArgs args) {
            args.PlatformCodename = this.devicePlatform.PlatformCodename;
            args.Token = tokenManager.Token;
            return await httpClientService.DoPostAsync<DeleteRecordingArgs, DeleteRecordingResponse>(new ApiRequestData<DeleteRecordingArgs>
            {
                ApiRequestArgs = args,
                TargetUrl = $"{this.serviceCodename}/DeleteRecording",
            });
        }

        public async Task<ApiResponseWrapper<DeleteRecordingOrderResponse>> DeleteRecordingOrderAsync(DeleteRecordingOrderArgs args) {
            args.PlatformCodename = this.devicePlatform.PlatformCodename;
            args.Token = tokenManager.Token;
            return await httpClientService.DoPostAsync<DeleteRecordingOrderArgs, DeleteRecordingOrderResponse>(new ApiRequestData<DeleteRecordingOrderArgs>
            {
                ApiRequestArgs = args,
                TargetUrl = $"{this.serviceCodename}/DeleteRecordingOrder",
            });
        }

        /// <summary>
        /// Channels are requested with the platform codename alone, and no token is attached.
        /// </summary>
        public async Task<ApiResponseWrapper<GetChannelsResponse>> GetChannelsAsync(GetChannelsArgs args)
        {
            args.PlatformCodename = this.devicePlatform.PlatformCodename;
            return await httpClientService.DoGetAsync<GetChannelsArgs, GetChannelsResponse>(new ApiRequestData<GetChannelsArgs>
            {
                ApiRequestArgs = args,
                TargetUrl = $"{this.serviceCodename}/GetChannels",
            });
        }

        public async Task<ApiResponseWrapper<GetLocalPvrDevicesResponse>> GetLocalPvrDevicesAsync(GetLocalPvrDevicesArgs args) {
            args.PlatformCodename = this.devicePlatform.PlatformCodename;
            args.Token = tokenManager.Token;
            return await httpClientService.DoGetAsync<GetLocalPvrDevicesArgs, GetLocalPvrDevicesResponse>(new ApiRequestData<GetLocalPvrDevicesArgs>
            {
                ApiRequestArgs = args,
                TargetUrl = $"{this.serviceCodename}/GetLocalPvrDevices",
            });
        }

        public async Task<ApiResponseWrapper<GetPvrAssetStatusResponse>> GetPvrAssetStatusAsync(GetPvrAssetStatusArgs args)
        {
            // This args type spells the field PlatformCodeName, and the status request carries no
            // token.
            args.PlatformCodeName = this.devicePlatform.PlatformCodename;
            return await httpClientService.DoGetAsync<GetPvrAssetStatusArgs, GetPvrAssetStatusResponse>(new ApiRequestData<GetPvrAssetStatusArgs>
            {
                ApiRequestArgs = args,
                TargetUrl = $"{this.serviceCodename}/GetPvrAssetStatus",
            });
        }

        /// <summary>
        /// Recording orders are read with both the platform codename and Token set.
        /// </summary>
        public async Task<ApiResponseWrapper<GetRecordingOrdersResponse>> GetRecordingOrdersAsync(GetRecordingOrdersArgs args) {
            args.PlatformCodename = this.devicePlatform.PlatformCodename;
            args.Token = tokenManager.Token;
            return await httpClientService.DoGetAsync<GetRecordingOrdersArgs, GetRecordingOrdersResponse>(new ApiRequestData<GetRecordingOrdersArgs>
            {
                ApiRequestArgs = args,
                TargetUrl = $"{this.serviceCodename}/GetRecordingOrders",
            });
        }

        /// <summary>
        /// Like the local delete, scheduling on a local PVR device sends only UserToken.
        /// </summary>
        public async Task<ApiResponseWrapper<ScheduleLocalPvrRecordingResponse>> ScheduleLocalPvrRecordingAsync(ScheduleLocalPvrRecordingArgs args) {
            args.UserToken = tokenManager.Token;
            return await httpClientService.DoPostAsync<ScheduleLocalPvrRecordingArgs, ScheduleLocalPvrRecordingResponse>(new ApiRequestData<ScheduleLocalPvrRecordingArgs>
            {
                ApiRequestArgs = args,
                TargetUrl = $"{this.serviceCodename}/ScheduleLocalPvrRecording",
            });
        }

        public async Task<ApiResponseWrapper<ScheduleRecordingResponse>> ScheduleRecordingAsync(ScheduleRecordingArgs args) {
            args.PlatformCodename = this.devicePlatform.PlatformCodename;
            args.Token = tokenManager.Token;
            return await httpClientService.DoPostAsync<ScheduleRecordingArgs, ScheduleRecordingResponse>(new ApiRequestData<ScheduleRecordingArgs>
            {
                ApiRequestArgs = args,
                TargetUrl = $"{this.serviceCodename}/ScheduleRecording",
            });
        }

        /// <summary>
        /// The series args type is written with its full Dordenor.Video.Pvr namespace in all three
        /// places it appears.
        /// </summary>
        public async Task<ApiResponseWrapper<ScheduleSeriesRecordingResponse>> ScheduleSeriesRecordingAsync(Dordenor.Video.Pvr.ScheduleSeriesRecordingArgs args) {
            args.PlatformCodename = this.devicePlatform.PlatformCodename;
            args.Token = tokenManager.Token;
            return await httpClientService.DoPostAsync<Dordenor.Video.Pvr.ScheduleSeriesRecordingArgs, ScheduleSeriesRecordingResponse>(new ApiRequestData<Dordenor.Video.Pvr.ScheduleSeriesRecordingArgs>
            {
                ApiRequestArgs = args,
                TargetUrl = $"{this.serviceCodename}/ScheduleSeriesRecording",
            });
        }
    }
}
