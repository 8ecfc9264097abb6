/*
 * Keeps a cached list of local PVR recordings in the shared app data and refreshes it from the
 * paged V2 recordings API when it is older than 30 minutes or a reload is forced. Lookups, tile
 * building, deletion and scheduling all read or change that same cached list rather than querying
 * the API each time. Deleting removes the entry from the cache, and scheduling forces a full
 * reload so the new recording appears. Writes to the list go through one static semaphore shared
 * by every instance, while reads are not guarded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Models;
using Dordenor.Sdk.Abstractions.Services;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Models;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.Portable.Data;
using Dordenor.Sdk.Portable.Services.Implementations;
using Dordenor.Video.Pvr.Messages;
using System.Threading;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class LocalPvrRecordingsManager : ILocalPvrRecordingsManager
    {
        private readonly IAppDataContainer<BelberelSdkAppData> appDataContainer;
        private readonly IAlertService alertService;
        private readonly IPvrApiService pvrApiService;
        private readonly IPvrV2ApiService pvrV2ApiService;
        private readonly IResponseHandler responseHandler;
        private readonly IStringsService stringsService;
        private readonly ITileModelFactory tileModelFactory;
        private readonly ITypePairCreator typePairCreator;
        /// <summary>
        /// Page size for each V2 recordings request; the number of pages fetched follows from the
        /// total the first page reports.
        /// </summary>
        private const int GetRecordingsLimit = 500;
        /// <summary>
        /// Age in minutes after which CheckUpdateRecordingsAppData reports the cache as stale.
        /// </summary>
        private const int MinutesFromLastUpdate = 30;
        /// <summary>
        /// Static, so every instance waits on the same lock when replacing or removing entries in
        /// the shared cached list.
        /// </summary>
        private static SemaphoreSlim semaphore = new SemaphoreSlim(1, 1);

        public LocalPvrRecordingsManager(IAppDataContainer<BelberelSdkAppData> appDataContainer, IPvrApiService pvrApiService, IAlertService alertService, IPvrV2ApiService pvrV2ApiService, IResponseHandler responseHandler, IStringsService stringsService, ITileModelFactory tileModelFactory, ITypePairCreator typePairCreator)
        {
            this.alertService = alertService;
            this.appDataContainer = appDataContainer;
            this.pvrApiService = pvrApiService;
            this.pvrV2ApiService = pvrV2ApiService;
            this.responseHandler = responseHandler;
            this.stringsService = stringsService;
            this.tileModelFactory = tileModelFactory;
            this.typePairCreator = typePairCreator;
        }

        public async Task<GetRecordingsResponse.RecordingResult> GetRecordingDataAsync(int originEntityId)
        {
            // When no recording matches, FirstOrDefault yields a default KeyValuePair, so the
            // method returns the default value of RecordingResult.
            var recording = (await GetRecordingsDataAsync(new List<int> { originEntityId })).FirstOrDefault(r => r.Value.ProgramId == originEntityId) ;
            return recording.Value;
        }

        /// <summary>
        /// The result is keyed by RecordingId, not by program id. A null or empty id list still
        /// triggers the cache refresh but returns an empty dictionary.
        /// </summary>
        public async Task<Dictionary<int, GetRecordingsResponse.RecordingResult>> GetRecordingsDataAsync(IEnumerable<int> originEntitiesIds = null, bool forceReload = false)
        {
            Dictionary<int, GetRecordingsResponse.RecordingResult> recordingsResults = new Dictionary<int, GetRecordingsResponse.RecordingResult>();

            await UpdateRecordingsAppDataAsync(forceReload);

            if(originEntitiesIds != null && originEntitiesIds.Any())
            {
                if (appDataContainer.Data.LocalPvrRecordings?.RecordingsList != null)
                {
                    // Only cached entries that have a program id listed in the argument are
                    // copied; ids with no cached recording are simply absent from the result.
                    foreach (var recordingResult in appDataContainer.Data.LocalPvrRecordings.RecordingsList.Where(r => r.ProgramId.HasValue && originEntitiesIds.Contains(r.ProgramId.Value)))
                    {
                        recordingsResults[recordingResult.RecordingId] = recordingResult;
                    }
                }
            }
            return recordingsResults;
        }

        public async Task<IEnumerable<IEpgAssetRecordingStatusModel>> GetRecordingTilesAsync(string layoutKind, int numberOfTiles = 12)
        {
            var recordingTiles = new List<IEpgAssetRecordingStatusModel>();
            // Only cached recordings whose Status equals Unknown become tiles here.
            var recordingTilesIdMap = await GetRecordingsTilesAsync("prg", layoutKind, RecordingStatus.Unknown);
            foreach (var recordingIdAndTile in recordingTilesIdMap)
            {
                // Each tile is changed in place to carry its recording id and IsScheduled = true.
                // Cast throws if a tile does not implement IEpgAssetRecordingStatusModel.
                recordingTiles.AddRange(recordingIdAndTile.Value.Cast<IEpgAssetRecordingStatusModel>().Select(r => { r.RecordingId = recordingIdAndTile.Key; r.IsScheduled = true; return r; }).ToList());
            }
            // The limit applies after all groups are flattened, so with the default of 12 the
            // first 12 tiles in dictionary order are kept.
            return recordingTiles.Take(numberOfTiles).ToList();
        }

        public async Task<bool> IsRemoveRecordingConfirmedAsync(IAssetRecordingManagmentModel asset)
        {
            bool recordingsAlertGranted = true;
            // Compared with local current time; a scheduled program whose Stop has passed is
            // handled like a finished recording.
            bool programHasEnded = asset.Stop < DateTimeOffset.Now;
            // Scheduled recordings of programs still to end skip the prompt and count as
            // confirmed.
            if (asset.IsRecorded || (asset.IsScheduled && programHasEnded))
            {
                string message = stringsService.Format("sdk.recordDeleteQuestion", new { asset.Title });
                recordingsAlertGranted = await alertService.DisplayAlertAsync(stringsService.Format("sdk.removeRecording"), message, stringsService.Format("sdk.remove"), stringsService.Format("sdk.cancel"));
            }
            return recordingsAlertGranted;
        }

        public async Task<bool> RemoveRecordingAsync(int recordingId)
        {
            // Stays false unless the response handler runs the success callback.
            bool isRemoved = false;
            var response = await pvrApiService.DeleteLocalRecordingAsync(new DeleteLocalRecordingArgs { RecordingId = recordingId });
            await responseHandler.HandleAsync<DeleteLocalRecordingResponse>(response, async () =>
            {
                isRemoved = response.ApiResponse.Result.Success;
                // Only the cached copy is looked up here; a recording not in the cache leaves the
                // cache untouched while the API result still decides the return value.
                var recording = appDataContainer.Data.LocalPvrRecordings?.RecordingsList?.FirstOrDefault(r => r.RecordingId == recordingId);
                if (recording != null)
                {
                    await semaphore.WaitAsync();
                    appDataContainer.Data.LocalPvrRecordings.RecordingsList.Remove(recording);
                    semaphore.Release();
                }
            });
            return isRemoved;
        }

        public async Task<ScheduleRecordingResult> ScheduleRecordingAsync(Dordenor.Common.ExternalEntityIdentifier recordingExternalEntityId, bool forceSchedule)
        {
            ScheduleRecordingResult scheduleRecordingResult = null;
            // A null identifier returns null without calling the API.
            if (recordingExternalEntityId == null)
                return scheduleRecordingResult;

            var response = await pvrApiService.ScheduleLocalPvrRecordingAsync(new ScheduleLocalPvrRecordingArgs { EpgId = recordingExternalEntityId, ForceSchedule = forceSchedule });
            await responseHandler.HandleAsync(response, async () =>
            {
                scheduleRecordingResult = new ScheduleRecordingResult()
                {
                    Success = response.ApiResponse.Result.Success,
                    RecordingId = response.ApiResponse.LocalPvrRecordings.FirstOrDefault()?.RecordingId ?? 0,
                };
                // Forcing the reload makes the newly scheduled recording visible to later lookups
                // despite the 30-minute window.
                await UpdateRecordingsAppDataAsync(forceReload: true);
            },
            async () =>
            {
                scheduleRecordingResult = new ScheduleRecordingResult()
                {
                    MessageCodename = response.ApiResponse?.Result?.MessageCodename,
                    Success = response.ApiResponse?.Result?.Success ?? false,
                    ConflictingRecordings = response.ApiResponse?.ConflictingRecordings
                };
            });
            return scheduleRecordingResult;
        }

        /// <summary>
        /// Requests one 1-based page of program-type recordings filtered to the Recording status.
        /// </summary>
        private async Task<ApiResponseWrapper<GetRecordingsV2Response>> GetRecordingsResultsInternalAsync(int pageNumber = 1)
        {
            return await pvrV2ApiService.GetRecordingsAsync(new GetRecordingsV2Args
            {
                Page = pageNumber,
                Limit = GetRecordingsLimit,
                RecordingFlags = RecordingFlags.None,
                RecordingType = Dordenor.Video.Pvr.Messages.RecordingType.Prg,
                RecordStatusFilter = RecordStatus.Recording,
            });            
        }

        private async Task UpdateRecordingsAppDataAsync(bool forceReload = false)
        {
            var responses = new List<ApiResponseWrapper<GetRecordingsV2Response>>();
            var recordingsResults = new Dictionary<int, GetRecordingsResponse.RecordingResult>();
            // Captured once so every page is filtered against the same moment.
            var now = DateTimeOffset.Now;

            // Returns early only when the cache is fresh and no reload is forced.
            if (!CheckUpdateRecordingsAppData() && !forceReload)
                return;

            var response = await GetRecordingsResultsInternalAsync();
            responses.Add(response);
            // A missing pagination block is read as a single page.
            var totalPages = response.ApiResponse?.Pagination?.TotalPages ?? 1;

            if (totalPages > 1)
            {
                // Pages are fetched one after another; for example TotalPages 3 requests pages 2
                // and 3 after page 1, giving three responses.
                for (int i = 2; i <= totalPages; i++)
                {                    
                    responses.Add(await GetRecordingsResultsInternalAsync(pageNumber: i));
                }
            }

            var parallelTaskService = new ParallelTaskService();
            int handledCount = 0;

            foreach (var responseItem in responses)
            {
                // Each response goes through the handler; only callbacks that actually run add
                // recordings and bump handledCount.
                parallelTaskService.AddTask(responseHandler.HandleAsync(responseItem, () =>
                {
                    foreach (var recording in responseItem.ApiResponse.Recordings)
                    {
                        //Add only not ended recordings
                        if (recording.ProgramId.HasValue && (recording.Stop > now))
                            recordingsResults[recording.ProgramId.Value] = recording;
                    }
                    Interlocked.Increment(ref handledCount);
                }));
            }
            await parallelTaskService.WaitForAllAsync();

            // If any response was not handled (for example 2 of 3), the old cache and its
            // timestamp are kept unchanged.
            if (handledCount < responses.Count)
                return;

            await semaphore.WaitAsync();
            // Replaces the whole list rather than merging, and the new timestamp restarts the
            // 30-minute window.
            appDataContainer.Data.LocalPvrRecordings.RecordingsList = recordingsResults.Select(r => r.Value).ToList();
            appDataContainer.Data.LocalPvrRecordings.LastUpdateDate = DateTimeOffset.Now;
            semaphore.Release();
        }

        private async Task<Dictionary<int, IEnumerable<IBaseTileModel>>> GetRecordingsTilesAsync(string tileType, string layoutKind, RecordingStatus recordingStatus)
        {
            var recordingsTiles = new Dictionary<int, IEnumerable<IBaseTileModel>>();
            // Refreshes only when stale, never forced.
            await UpdateRecordingsAppDataAsync();

            var recordings = appDataContainer.Data.LocalPvrRecordings?.RecordingsList?.Where(r => r.ProgramId.HasValue && r.Status == recordingStatus).Select(r => new { ProgramId = r.ProgramId, RecordingId = r.RecordingId}).ToList();
            var programIds = recordings?.Select(i => i.ProgramId.Value).ToList();
            // A null cached list leaves programIds null and the method returns an empty map.
            if (programIds != null)
            {
                // All program ids are resolved in a single type-pair call and a single tile
                // factory call.
                var tilesTypePairs = typePairCreator.GetTypePairs(programIds, tileType, layoutKind);
                var tiles = (await tileModelFactory.CreateTileModelsAsync(tilesTypePairs)).ToList();
                foreach (var item in recordings)
                {
                    // Tiles are matched back to each recording by OriginEntityId equal to its
                    // program id.
                    recordingsTiles[item.RecordingId] = tiles.Where(t => t.OriginEntityId == item.ProgramId).ToList();
                }
            }            

            return recordingsTiles;
        }

        private bool CheckUpdateRecordingsAppData()
        {
            // A missing list or missing timestamp always counts as stale.
            if (appDataContainer.Data.LocalPvrRecordings.RecordingsList != null && appDataContainer.Data.LocalPvrRecordings.LastUpdateDate.HasValue)
            {
                DateTimeOffset? updateTime = appDataContainer.Data.LocalPvrRecordings.LastUpdateDate?.AddMinutes(MinutesFromLastUpdate);
                DateTimeOffset currentTime = DateTimeOffset.Now;
                // For example, last update at 10:00 gives 10:30, which is earlier than 10:31, so a
                // refresh is due.
                return updateTime < currentTime;
            }
            return true;
        }

    }
}
