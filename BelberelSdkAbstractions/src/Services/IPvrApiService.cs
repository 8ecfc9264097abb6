/*
 * Declares the recording API: deleting local recordings, recordings and recording orders; reading
 * channels, local recorder devices, asset recording status and orders; and scheduling local,
 * single and series recordings. Each call is asynchronous, takes one args message and returns
 * ApiResponseWrapper around its response.
 */
using System.Threading.Tasks;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Video.Pvr.Messages;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IPvrApiService
    {
        Task<ApiResponseWrapper<DeleteLocalRecordingResponse>> DeleteLocalRecordingAsync(DeleteLocalRecordingArgs args);
        Task<ApiResponseWrapper<DeleteRecordingResponse>> DeleteRecordingAsync(DeleteRecordingArgs args);
        Task<ApiResponseWrapper<DeleteRecordingOrderResponse>> DeleteRecordingOrderAsync(DeleteRecordingOrderArgs args);
        Task<ApiResponseWrapper<GetChannelsResponse>> GetChannelsAsync(GetChannelsArgs args);
        Task<ApiResponseWrapper<GetLocalPvrDevicesResponse>> GetLocalPvrDevicesAsync(GetLocalPvrDevicesArgs args);
        Task<ApiResponseWrapper<GetPvrAssetStatusResponse>> GetPvrAssetStatusAsync(GetPvrAssetStatusArgs args);
        Task<ApiResponseWrapper<GetRecordingOrdersResponse>> GetRecordingOrdersAsync(GetRecordingOrdersArgs args);
        Task<ApiResponseWrapper<ScheduleLocalPvrRecordingResponse>> ScheduleLocalPvrRecordingAsync(ScheduleLocalPvrRecordingArgs args);
        Task<ApiResponseWrapper<ScheduleRecordingResponse>> ScheduleRecordingAsync(ScheduleRecordingArgs args);
        /// <summary>
        /// ScheduleSeriesRecordingArgs is fully qualified with the Dordenor.Video.Pvr namespace,
        /// not the imported Messages namespace, so changing the usings does not change which type
        /// it binds to.
        /// </summary>
        Task<ApiResponseWrapper<ScheduleSeriesRecordingResponse>> ScheduleSeriesRecordingAsync(Dordenor.Video.Pvr.ScheduleSeriesRecordingArgs args);
    }
}
