using Dordenor.Common;
using Dordenor.Video.Pvr.Messages;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface INetworkPvrRecordingsManager
    {
        /// <summary>
        /// Retrieves data about specified recording, lastly from local pvr, then from API
        /// </summary>
        Task<GetRecordingsResponse.RecordingResult> GetRecordingDataAsync(int originEntityId);

        /// <summary>
        /// Returns recordings form lastly local pvr or network pvr.
        /// </summary>
        Task<Dictionary<int, GetRecordingsResponse.RecordingResult>> GetRecordingsDataAsync(IEnumerable<int> originEntitiesIds = null, bool forceReload = false);
        /// <summary>
        /// Schedules requested recording.
        /// </summary>
        Task<ScheduleRecordingResult> ScheduleRecordingAsync(ExternalEntityIdentifier recordingExternalEntityId);

        /// <summary>
        /// Schedules requested recording series.
        /// </summary>
        /// <param name="recordingExternalEntityId">Series</param>
        Task<ScheduleSeriesRecordingResult> ScheduleSeriesRecordingAsync(ExternalEntityIdentifier recordingExternalEntityId);

        /// <summary>
        /// Deletes selected recording from list.
        /// </summary>
        Task<bool> RemoveRecordingAsync(int recordingId);

        /// <summary>
        /// Deletes selected recording series from list.
        /// </summary>
        Task<bool> RemoveRecordingSeriesAsync(int recordingOrderId, DeleteRelatedRecording deleteRecordingType);

        /// <summary>
        /// Handle deletion of scheduled, recordings or series.
        /// </summary>
        Task<bool> IsRemoveRecordingConfirmedAsync(IAssetRecordingManagmentModel asset);

        /// <summary>
        /// Returns tiles of requested RecordingStatuses.
        /// </summary>
        Task<IEnumerable<IEpgAssetRecordingStatusModel>> GetRecordingTilesAsync(string layoutKind, IEnumerable<RecordingStatus> recordingStatuses, int numberOfTiles = 12);   
    }
}
