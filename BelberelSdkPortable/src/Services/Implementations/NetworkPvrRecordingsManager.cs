/*
 * Keeps a shared cache of PVR recordings and recording orders in the app data container and serves
 * recording lookups, recording tiles, deletes and schedules from it. UpdateRecordingsAppDataAsync
 * is the single refresh path. It reloads every page of recordings plus all recording orders when
 * the cache is older than thirty minutes or a caller forces it. Read methods refresh only when the
 * cache is stale. Schedule and series-delete calls force a reload, while a single delete only
 * trims the cached list. Each API result is processed through the response handler, whose
 * callbacks fill the values these methods return.
 */
namespace Belberel.Sdk.Portable.Services.Implementations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Models;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.Portable.Data;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Models;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Services.Implementations;
using Dordenor.Video.Pvr;
using Dordenor.Video.Pvr.Messages;
using Dordenor.Common;
using Dordenor.Sdk.Abstractions.Tiles;

public class NetworkPvrRecordingsManager : INetworkPvrRecordingsManager
{
    /// <summary>
    /// Static, so every instance shares it. It serializes the writes to the cached recordings list,
    /// both in UpdateRecordingsAppDataAsync and in RemoveRecordingAsync.
    /// </summary>
    private static SemaphoreSlim semaphore = new SemaphoreSlim(1, 1);
    private readonly IAppDataContainer<BelberelSdkAppData> appDataContainer;
    private readonly IAlertService alertService;
    private readonly IPvrApiService pvrApiService;
    private readonly IPvrV2ApiService pvrV2ApiService;
    private readonly IResponseHandler responseHandler;
    private readonly IStringsService stringsService;
    private readonly ITileModelFactory tileModelFactory;
    private readonly ITypePairCreator typePairCreator;
    /// <summary>
    /// Page size for each V2 recordings request. The total pages reported on the first page decide
    /// how many more requests follow.
    /// </summary>
    private const int GetRecordingsLimit = 500;
    /// <summary>
    /// Age of the cache in minutes after which CheckUpdateRecordingsAppData reports that a reload
    /// is needed.
    /// </summary>
    private const int MinutesFromLastUpdate = 30;
    /// <summary>
    /// Key looked up in each recording order's conditions. Its value, cast to string, becomes the
    /// key of the cached RecordingsOrders dictionary.
    /// </summary>
    private const string SeriesIdKey = "SeriesId";

    public NetworkPvrRecordingsManager(IAppDataContainer<BelberelSdkAppData> appDataContainer, IPvrApiService pvrApiService, IAlertService alertService, IPvrV2ApiService pvrV2ApiService, IResponseHandler responseHandler, IStringsService stringsService, ITileModelFactory tileModelFactory, ITypePairCreator typePairCreator)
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

    /// <summary>
    /// Returns null when no cached recording has this program id. The lookup goes through
    /// GetRecordingsDataAsync, so a stale cache is refreshed first, but a reload is never forced.
    /// </summary>
    public async Task<GetRecordingsResponse.RecordingResult> GetRecordingDataAsync(int originEntityId)
    {
        var recordings = await GetRecordingsDataAsync(new List<int> { originEntityId });
        recordings.TryGetValue(originEntityId, out var recording);
        return recording;
    }

    /// <summary>
    /// The result is keyed by ProgramId, not RecordingId. An empty dictionary comes back for null
    /// or empty ids or when no list is cached. forceReload is passed straight to the refresh.
    /// </summary>
    public async Task<Dictionary<int, Dordenor.Video.Pvr.Messages.GetRecordingsResponse.RecordingResult>> GetRecordingsDataAsync(IEnumerable<int> originEntitiesIds, bool forceReload = false)
    {
        var result = new Dictionary<int, GetRecordingsResponse.RecordingResult>();
        await UpdateRecordingsAppDataAsync(forceReload);

        if (originEntitiesIds?.Any() == true && appDataContainer.Data.Recordings?.RecordingsList != null)
        {
            // Recordings without a ProgramId are skipped. Contains enumerates originEntitiesIds
            // once per cached recording.
            foreach (var r in appDataContainer.Data.Recordings.RecordingsList.Where(r => r != null && r.ProgramId.HasValue && originEntitiesIds.Contains(r.ProgramId.Value)))
            {
                result[r.ProgramId.Value] = r;
            }
        }

        return result;
    }

    /// <summary>
    /// Statuses are handled in the given order, and the count is checked only before each new
    /// status, so one status can overshoot the limit; the final Take trims it. With numberOfTiles
    /// 12, 10 Recorded tiles and then 5 Scheduled tiles gather 15, and the first 12 are returned.
    /// </summary>
    public async Task<IEnumerable<IEpgAssetRecordingStatusModel>> GetRecordingTilesAsync(string layoutKind, IEnumerable<Dordenor.Video.Pvr.Messages.RecordingStatus> recordingStatuses, int numberOfTiles = 12)
    {
        var recordingTiles = new List<IEpgAssetRecordingStatusModel>();
        foreach (var status in recordingStatuses)
        {
            if (recordingTiles.Count >= numberOfTiles)
                break;

            // Each call may refresh a stale cache. Only the first status can see a cache older
            // than thirty minutes, because later calls find it just updated.
            var tiles = (await GetRecordingsTilesAsync("prg", layoutKind, status));
            foreach (var recordingIdAndTile in tiles)
            {
                // Tiles that do not implement IEpgAssetRecordingStatusModel are dropped. The
                // Select sets fields on the existing tile objects, and ToList runs it immediately.
                recordingTiles.AddRange(recordingIdAndTile.Value.OfType<IEpgAssetRecordingStatusModel>()
                    .Select(r =>
                    {
                        r.RecordingId = recordingIdAndTile.Key;
                        r.IsRecorded = status == Dordenor.Video.Pvr.Messages.RecordingStatus.Recorded;
                        r.IsScheduled = status == Dordenor.Video.Pvr.Messages.RecordingStatus.Scheduled;
                        if (this.appDataContainer.Data.Recordings?.RecordingsList != null)
                        {
                            // The order id is taken from the cached recording with the same
                            // RecordingId. The tile's value stays unchanged when there is no match
                            // or no order id.
                            var matchingRecording = this.appDataContainer.Data.Recordings.RecordingsList.FirstOrDefault(x => x.RecordingId == recordingIdAndTile.Key);
                            if (matchingRecording != null)
                            {
                                if (matchingRecording.RecordingOrderId.HasValue)
                                {
                                    r.RecordingOrderId = matchingRecording.RecordingOrderId.Value;
                                }
                            }
                        }

                        return r;
                    }).ToList());
            }
        }

        return recordingTiles.Take(numberOfTiles).ToList();
    }

    /// <summary>
    /// Returns the API's Success flag only when the response handler runs the callback, otherwise
    /// false. On that path the recording is removed from the cached list directly, with no reload
    /// and no change to LastUpdateDate.
    /// </summary>
    public async Task<bool> RemoveRecordingAsync(int recordingId)
    {
        var isRemoved = false;
        var response = await this.pvrApiService.DeleteRecordingAsync(new DeleteRecordingArgs { RecordingId = recordingId });

        await this.responseHandler.HandleAsync(
            response,
            async () =>
            {
                isRemoved = response.ApiResponse.Result.Success;
                // Recordings itself is assumed to be present; only the list is null-checked.
                var itemToDelete = this.appDataContainer.Data.Recordings.RecordingsList?.FirstOrDefault(r => r.RecordingId == recordingId);
                if (itemToDelete != null)
                {
                    await semaphore.WaitAsync();
                    this.appDataContainer.Data.Recordings.RecordingsList.Remove(itemToDelete);
                    semaphore.Release();
                }
            });
        return isRemoved;
    }

    /// <summary>
    /// deleteRecordingType is sent as DeleteRelatedRecordings and decides which recordings of the
    /// order go too. Because several cached recordings can change at once, the cache is fully
    /// reloaded instead of edited.
    /// </summary>
    public async Task<bool> RemoveRecordingSeriesAsync(int recordingOrderId, DeleteRelatedRecording deleteRecordingType)
    {
        var isRemoved = false;

        var response = await this.pvrApiService.DeleteRecordingOrderAsync(new DeleteRecordingOrderArgs { RecordingOrderId = recordingOrderId, DeleteRelatedRecordings = deleteRecordingType });

        await this.responseHandler.HandleAsync(
            response,
            async () =>
            {
                isRemoved = response.ApiResponse.Result.Success;

                // Update method will force apiRequest for recordings and also recording orders
                await UpdateRecordingsAppDataAsync(true);
            });

        return isRemoved;
    }

    /// <summary>
    /// Returns null for a null identifier, and also when the response handler runs neither
    /// callback. The first callback records the new RecordingId and forces a reload. The second
    /// reads Result with null checks and keeps its MessageCodename.
    /// </summary>
    public async Task<ScheduleRecordingResult> ScheduleRecordingAsync(ExternalEntityIdentifier recordingExternalEntityId)
    {
        ScheduleRecordingResult scheduleRecordingResult = null;

        if (recordingExternalEntityId == null)
        {
            return scheduleRecordingResult;
        }

        var response = await this.pvrApiService.ScheduleRecordingAsync(new ScheduleRecordingArgs { EpgId = recordingExternalEntityId });

        await this.responseHandler.HandleAsync(
            response,
            async () =>
            {
                scheduleRecordingResult = new ScheduleRecordingResult
                {
                    RecordingId = response.ApiResponse.RecordingId,
                    Success = response.ApiResponse.Result.Success
                };

                await UpdateRecordingsAppDataAsync(true);
            },
            async () =>
            {
                scheduleRecordingResult = new ScheduleRecordingResult
                {
                    MessageCodename = response.ApiResponse?.Result?.MessageCodename,
                    Success = response.ApiResponse?.Result?.Success ?? false,
                };
            });

        return scheduleRecordingResult;
    }

    /// <summary>
    /// Unlike ScheduleRecordingAsync, the result object is created up front. A null identifier or
    /// an unhandled response therefore yields a non-null result with default values.
    /// </summary>
    public async Task<ScheduleSeriesRecordingResult> ScheduleSeriesRecordingAsync(ExternalEntityIdentifier recordingExternalEntityId)
    {
        var scheduleRecordingResult = new ScheduleSeriesRecordingResult();

        if (recordingExternalEntityId == null)
        {
            return scheduleRecordingResult;
        }

        var response = await this.pvrApiService.ScheduleSeriesRecordingAsync(new ScheduleSeriesRecordingArgs { EpisodeIdOfSeries = recordingExternalEntityId });

        await this.responseHandler.HandleAsync(
           response,
           async () =>
           {
               scheduleRecordingResult.RecordingOrderId = response.ApiResponse.RecordingOrderId;
               scheduleRecordingResult.Success = response.ApiResponse.Result.Success;

               await UpdateRecordingsAppDataAsync(true);
           },
           async () =>
           {
               scheduleRecordingResult.MessageCodename = response.ApiResponse?.Result?.MessageCodename;
               scheduleRecordingResult.Success = response.ApiResponse?.Result?.Success ?? false;
           });

        return scheduleRecordingResult;
    }

    /// <summary>
    /// Prompts only for an already recorded asset, or for a scheduled one whose Stop time has
    /// passed. Every other asset counts as confirmed without a dialog. The asset Title is passed to
    /// the message format through an anonymous object.
    /// </summary>
    public async Task<bool> IsRemoveRecordingConfirmedAsync(IAssetRecordingManagmentModel asset)
    {
        var deleteConfirmed = true;

        if (asset.IsRecorded || (asset.IsScheduled && asset.Stop < DateTimeOffset.Now))
        {
            deleteConfirmed = await this.alertService.DisplayAlertAsync(
                title: this.stringsService.Format("sdk.removeRecording"),
                message: this.stringsService.Format("sdk.recordDeleteQuestion", new { asset.Title }),
                ok: this.stringsService.Format("sdk.remove"),
                cancel: this.stringsService.Format("sdk.cancel"));
        }

        return deleteConfirmed;
    }

    /// <summary>
    /// Requests a single page. The flags and type are fixed to channel recordings of all types.
    /// </summary>
    private async Task<ApiResponseWrapper<GetRecordingsV2Response>> GetRecordingsResultsInternalAsync(int pageNumber = 1)
    {
        return await this.pvrV2ApiService.GetRecordingsAsync(
                new GetRecordingsV2Args
                {
                    Page = pageNumber,
                    Limit = GetRecordingsLimit,
                    RecordingFlags = Dordenor.Video.Pvr.Messages.RecordingFlags.Channels,
                    RecordingType = Dordenor.Video.Pvr.Messages.RecordingType.All
                });
    }

    private async Task<ApiResponseWrapper<GetRecordingOrdersResponse>> GetRecordingOrdersResultsInternalAsync()
    {
        return await this.pvrApiService.GetRecordingOrdersAsync(
            new GetRecordingOrdersArgs());
    }

    /// <summary>
    /// Returns early when the cache is fresh and no reload is forced, or when the first page is not
    /// Ok or has no body. Either way the cache is left untouched. Remaining pages are fetched one
    /// after another, then the orders. All responses are processed through the response handler.
    /// The new data replaces the cache only after every handler task has finished.
    /// </summary>
    private async Task UpdateRecordingsAppDataAsync(bool forceReload = false)
    {
        var recordingResponses = new List<ApiResponseWrapper<GetRecordingsV2Response>>();
        var recordingsResults = new Dictionary<int, GetRecordingsResponse.RecordingResult>();
        var recordingOrdersResults = new Dictionary<string, GetRecordingOrdersResponse.RecordingOrderResult>();
        // Captured once so every page compares Stop against the same moment.
        var dateTimeNow = DateTimeOffset.Now;

        if (!this.CheckUpdateRecordingsAppData() && !forceReload)
        {
            return;
        }

        var recordingsResponse = await this.GetRecordingsResultsInternalAsync();

        if (recordingsResponse.StatusCode != RequestStatusCode.Ok || recordingsResponse.ApiResponse == null)
        {
            return;
        }

        recordingResponses.Add(recordingsResponse);

        // With TotalPages 3, pages 2 and 3 are requested in sequence, giving three responses and
        // up to 1500 recordings.
        if (recordingsResponse.ApiResponse?.Pagination?.TotalPages is int totalPages && totalPages > 1)
        {
            for (var page = 2; page <= totalPages; page++)
            {
                recordingResponses.Add(await this.GetRecordingsResultsInternalAsync(page));
            }
        }

        var ordersResponse = await this.GetRecordingOrdersResultsInternalAsync();
        var parallelTaskService = (IParallelTaskService)new ParallelTaskService();

        // Pages with no recordings are not passed to the handler. They still count in the success
        // check after all tasks finish.
        foreach (var response in recordingResponses.Where(r =>
                     r != null &&
                     r.ApiResponse != null &&
                     r.ApiResponse.Recordings?.Any() == true))
        {
            parallelTaskService.AddTask(this.responseHandler.HandleAsync(
                response,
                () =>
                {
                    foreach (var recordingResult in response.ApiResponse.Recordings ?? Array.Empty<GetRecordingsResponse.RecordingResult>())
                    {
                        if (recordingResult.ProgramId.HasValue)
                        {
                            // A scheduled recording whose Stop has already passed is relabelled
                            // Recorded on the response object itself. Status filters, such as
                            // GetRecordingTilesAsync with Recorded, then treat it as recorded.
                            if (recordingResult.Status == RecordingStatus.Scheduled && recordingResult.Stop < dateTimeNow)
                            {
                                recordingResult.Status = RecordingStatus.Recorded;
                            }

                            // Keying by ProgramId collapses duplicates across pages to the last
                            // one written. Recordings without a ProgramId never reach the new
                            // cache.
                            recordingsResults[recordingResult.ProgramId.Value] = recordingResult;
                        }
                    }
                }));
        }

        parallelTaskService.AddTask(this.responseHandler.HandleAsync(
                ordersResponse,
                () =>
                {
                    // Only orders whose conditions are a Dictionary<string, object> holding
                    // SeriesId are kept. A later order with the same series id replaces an earlier
                    // one.
                    foreach (var order in ordersResponse.ApiResponse.RecordingOrders)
                    {
                        if (order.RecordingOrderConditions is Dictionary<string, object> conditions &&
                            conditions.TryGetValue(SeriesIdKey, out var seriesId))
                        {
                            recordingOrdersResults[(string)seriesId] = order;
                        }
                    }
                }));

        await parallelTaskService.WaitForAllAsync();

        // Any failed or unsuccessful recordings page discards the whole reload and keeps the
        // previous cache and LastUpdateDate. The orders response is not part of this check.
        if (recordingResponses.Any(r => r.StatusCode != RequestStatusCode.Ok || r.ApiResponse?.Result?.Success != true))
        {
            return;
        }

        await semaphore.WaitAsync();
        // LastUpdateDate is read again here instead of reusing dateTimeNow. The thirty-minute
        // window therefore starts after all requests complete.
        this.appDataContainer.Data.Recordings.RecordingsList = recordingsResults.Select(r => r.Value).ToList();
        this.appDataContainer.Data.Recordings.LastUpdateDate = DateTimeOffset.Now;
        this.appDataContainer.Data.Recordings.RecordingsOrders = recordingOrdersResults;
        semaphore.Release();
    }

    /// <summary>
    /// Returns recording id to tiles for one status. Program ids of matching cached recordings are
    /// turned into type pairs and built into tiles in one batch. Tiles are then grouped back to
    /// each RecordingId by OriginEntityId. An empty dictionary results when no list is cached.
    /// </summary>
    private async Task<Dictionary<int, IEnumerable<IBaseTileModel>>> GetRecordingsTilesAsync(string tileType, string layoutKind, Dordenor.Video.Pvr.Messages.RecordingStatus recordingStatus)
    {
        var result = new Dictionary<int, IEnumerable<IBaseTileModel>>();

        await this.UpdateRecordingsAppDataAsync();

        var statusRecordings = this.appDataContainer.Data.Recordings?.RecordingsList?
            .Where(r => r.ProgramId.HasValue && r.Status == recordingStatus)
            .Select(r => new { r.ProgramId, r.RecordingId }).ToList();

        var programIds = statusRecordings?.Select(i => i.ProgramId.Value).ToList();

        if (programIds != null)
        {
            var typePairs = this.typePairCreator.GetTypePairs(programIds, tileType, layoutKind);
            var tiles = (await this.tileModelFactory.CreateTileModelsAsync(typePairs)).ToList();

            foreach (var item in statusRecordings)
            {
                result[item.RecordingId] = tiles.Where(t => t.OriginEntityId == item.ProgramId).ToList();
            }
        }

        return result;
    }

    /// <summary>
    /// Returns true, meaning a reload is needed, when the list or LastUpdateDate is missing. With
    /// both present, it returns true only once LastUpdateDate plus thirty minutes is earlier than
    /// now. After an update at 10:00, a check at 10:20 compares 10:30 &lt; 10:20 and returns false.
    /// A check at 10:31 returns true.
    /// </summary>
    private bool CheckUpdateRecordingsAppData()
    {
        if (this.appDataContainer.Data.Recordings.RecordingsList != null &&
            this.appDataContainer.Data.Recordings.LastUpdateDate != null)
        {
            var dateFromLastUpdate = this.appDataContainer.Data.Recordings.LastUpdateDate?.AddMinutes(NetworkPvrRecordingsManager.MinutesFromLastUpdate);
            var dateTime = DateTimeOffset.Now;

            return
                dateFromLastUpdate != null &&
                dateFromLastUpdate < dateTime;
        }

        return true;
    }
}
