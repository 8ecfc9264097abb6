/*
 * Declares recording actions for an asset page: refreshing recording info, setting icon
 * visibility, and scheduling or removing single, series and local recordings. Network actions take
 * an INetworkPvrIconVisibility and local ones an ILocalPvrIconVisibility, and every action reports
 * a bool outcome.
 */
using System.Threading.Tasks;
using Belberel.Sdk.Abstractions.Models;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IRecordingOnAssetPageManager
    {
        Task UpdateRecordingInfoAsync(IAssetRecordingManagmentModel asset);
        /// <summary>
        /// This is the only synchronous member; its first parameter is the recording model and its
        /// second the network icon visibility.
        /// </summary>
        void SetRecordingVisibility(IAssetRecordingManagmentModel recordingStatus, INetworkPvrIconVisibility asset);
        Task<bool> ScheduleRecordingActionAsync(IAssetRecordingManagmentModel asset, INetworkPvrIconVisibility iconVisibility);
        Task<bool> ScheduleSeriesRecordingActionAsync(IAssetRecordingManagmentModel asset, INetworkPvrIconVisibility iconVisibility);
        Task<bool> RemoveRecordingActionAsync(IAssetRecordingManagmentModel asset, INetworkPvrIconVisibility iconVisibility);
        Task<bool> RemoveRecordingSeriesActionAsync(IAssetRecordingManagmentModel asset, INetworkPvrIconVisibility iconVisibility);
        Task<bool> ScheduleLocalRecordingAsync(IAssetRecordingManagmentModel asset, ILocalPvrIconVisibility iconVisibility);
        Task<bool> RemoveLocalRecordingAsync(IAssetRecordingManagmentModel asset, ILocalPvrIconVisibility iconVisibility);
    }
}
