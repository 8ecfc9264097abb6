using Dordenor.Common;
using Dordenor.Video.Pvr.Messages;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface ILocalPvrRecordingsManager
    {
        /// <summary>
        /// Retrieves data about specified recording, only if in local pvr
        /// </summary>
        Task<GetRecordingsResponse.RecordingResult> GetRecordingDataAsync(int originEntityId);
        
        /// <summary>
        /// Returns recordings from local pvr.
        /// </summary>
        Task<Dictionary<int, GetRecordingsResponse.RecordingResult>> GetRecordingsDataAsync(IEnumerable<int> originEntitiesIds = null, bool forceReload = false);

        /// <summary>
        /// Gets a list of recordings which are stored in the local Pvr with their state
        /// </summary>
        /// <param name="layoutKind">IpAssetCodenames.RECENTLY_RECORDED | IpAssetCodenames.RECORDINGS | IpAssetCodenames.TO_RECORD</param>
        /// <param name="numberOfTiles">Number of tiles to be fetched</param>
        Task<IEnumerable<Belberel.Sdk.Abstractions.Models.IEpgAssetRecordingStatusModel>> GetRecordingTilesAsync(string layoutKind, int numberOfTiles = 12);

        /// <summary>
        /// Reserves a place on local device for recording.
        /// </summary>
        Task<ScheduleRecordingResult> ScheduleRecordingAsync(ExternalEntityIdentifier recordingExternalEntityId, bool forceSchedule);

        /// <summary>
        /// Deletes selected recording from local device.
        /// </summary>
        Task<bool> RemoveRecordingAsync(int recordingId);

        /// <summary>
        /// Handle deletion on local device.
        /// </summary>
        Task<bool> IsRemoveRecordingConfirmedAsync(IAssetRecordingManagmentModel asset);
    }
}
