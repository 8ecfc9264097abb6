/*
 * Serves tiles from a per-type cache, requests only the IDs missing from the cache from the tiles
 * API, and stores the fetched tiles back into the cache with expiry times read from settings. All
 * instances share one static semaphore, so only one cache-read or fetch pass runs at a time.
 * GetTileAsync is a single-item wrapper over GetTilesAsync. GetCategoriesAsync calls the API
 * directly, without the cache or the lock. The constructor parses the cache configuration once,
 * and the expiry lookup uses that configuration later.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.DataModels;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Abstractions.Tiles;
using Dordenor.Sdk.Portable.Data;
using Dordenor.Sdk.Portable.Extensions;
using Dordenor.Video.Contracts.Messages;
using Newtonsoft.Json.Linq;
using Splat;
using Dordenor.Belberel.Tiles;
using Dordenor.Belberel.Tiles.Denormalization;
using Dordenor.Belberel.Tiles.Messages;
using Dordenor.Sdk.Portable.Sentry;
using Dordenor.Sdk.Portable.Sentry.Data;
using Xamarin.Essentials;

namespace Dordenor.Sdk.Portable.Services.Implementations
{
    public class TilesApiConnector : ITilesApiConnector
    {
        private readonly ICacheProvider cacheProvider;
        private readonly IResponseHandler responseHandler;
        private readonly ISentryClient sentryClient;
        private readonly ITilesApiService tilesApiService;
        private readonly ITilesManager tilesManager;
        private readonly ITokenManager tokenManager;

        private readonly TimeSpan defaultTilesCacheTimeout;
        private readonly IDictionary<string, TimeSpan> tilesCacheTimeouts;

        /// <summary>
        /// Static with a count of 1, so one lock is shared by every TilesApiConnector instance and
        /// at most one holder can run at a time.
        /// </summary>
        private static SemaphoreSlim semaphore = new SemaphoreSlim(1, 1);

        public TilesApiConnector(
            ICacheProvider cacheProvider,
            IResponseHandler responseHandler,
            ISentryClient sentryClient,     
            ISettingsManager settingsManager,
            ITilesApiService tilesApiService,
            ITilesManager tilesManager,
            ITokenManager tokenManager)
        {
            this.cacheProvider = cacheProvider;
            this.responseHandler = responseHandler;
            this.sentryClient = sentryClient;
            this.tilesApiService = tilesApiService;
            this.tilesManager = tilesManager;
            this.tokenManager = tokenManager;

            // A missing setting gives null here, and the null-conditional chain below then falls
            // back to the defaults.
            var tileCacheJObject = (JObject)settingsManager.GetSetting("Belberel.Tiles.Mobile.Config.Cache");

            int defaultTileCacheTimeout = 0;
            try
            {
                var tilesCacheSettings = tileCacheJObject?.ToObject<TileCacheConfig>();

                // If TilesCache is null or contains a duplicate TileType, ToDictionary throws, and
                // the catch resets both values to their defaults.
                tilesCacheTimeouts = tilesCacheSettings?.TilesCache.ToDictionary(t => t.TileType,
                                         t => TimeSpan.FromSeconds(t.TileCacheInSeconds))
                                     ?? new Dictionary<string, TimeSpan>();

                // The fallback is one hour minus one second, which is 3599 seconds.
                defaultTileCacheTimeout = tilesCacheSettings?.DefaultCacheInSeconds ?? (int)TimeSpan.FromHours(1).TotalSeconds - 1;
            }
            catch (Exception)
            {
                defaultTileCacheTimeout = (int)TimeSpan.FromHours(1).TotalSeconds - 1;
                tilesCacheTimeouts = new Dictionary<string, TimeSpan>();
            }

            this.defaultTilesCacheTimeout = TimeSpan.FromSeconds(defaultTileCacheTimeout);
        }

        /// <summary>
        /// Reads only from the cache and never calls the API. IDs are grouped by type because
        /// LoadAllAsync takes the type as its second argument. IDs with no cached entry are simply
        /// absent from the result.
        /// </summary>
        public async Task<IEnumerable<BaseTileDataModel>> GetTilesFromCacheAsync(IEnumerable<TileIdTypePair> tilesInfo)
        {
            var groupedTilesInfo = tilesInfo.GroupBy(t => t.Type);

            await semaphore.WaitAsync();

            try
            {
                var loadTasks = groupedTilesInfo
                    .Select(group => cacheProvider
                        .LoadAllAsync<TileCacheObject, BaseTileDataModel>(group.Select(g => g.Id), group.Key))
                    .ToList();

                await Task.WhenAll(loadTasks).ConfigureAwait(false);

                // Reading Result does not block here, because WhenAll has already completed every
                // task.
                return loadTasks.SelectMany(t => t.Result);
            }
            finally
            {
                semaphore.Release();
            }
        }

        public async Task<IEnumerable<BaseTileDataModel>> GetTilesAsync(
            IEnumerable<TileIdTypePair> tilesInfo,
            CancellationToken? cancellationToken = null)
        {
            cancellationToken?.ThrowIfCancellationRequested();

            // Deduplicates by Id alone, so the same Id listed under two types is loaded and
            // requested only once.
            tilesInfo = tilesInfo.Distinct(t => t.Id);

            // block other attempts to load tiles
            await semaphore.WaitAsync();

            // check if task is being cancelled
            if (cancellationToken?.IsCancellationRequested ?? false)
            {
                // There is no enclosing finally, so every early exit must release the semaphore
                // exactly once before throwing. A missed release would block all later loads on
                // any instance.
                semaphore.Release();
                cancellationToken.Value.ThrowIfCancellationRequested();
            }

            var groupedTilesInfo = tilesInfo.GroupBy(t => t.Type);

            List<BaseTileDataModel> tiles;
            try
            {
                var loadTasks = groupedTilesInfo
                    .Select(group => cacheProvider
                    .LoadAllAsync<TileCacheObject, BaseTileDataModel>(group.Select(g => g.Id), group.Key))
                    .ToList();

                await Task.WhenAll(loadTasks).ConfigureAwait(false);

                tiles = loadTasks.SelectMany(t => t.Result).ToList();
            }
            catch
            {
                semaphore.Release();
                throw;
            }

            if (cancellationToken?.IsCancellationRequested ?? false)
            {
                semaphore.Release();
                cancellationToken.Value.ThrowIfCancellationRequested();
            }

            // For a request of A, B and C where only A is cached, B and C go to the API.
            var missingTileIds = tilesInfo.Select(t => t.Id).Except(tiles.Select(t => t.Id));

            if (missingTileIds.Any())
            {
                var args = new GetTilesArgs
                {
                    TilesIds = missingTileIds.ToList(),
                };

                try
                {
                    // The token is passed through as nullable, so a null token means the request
                    // cannot be cancelled.
                    var response = await tilesApiService.GetTilesAsync(args, cancellationToken).ConfigureAwait(false);

                    cancellationToken?.ThrowIfCancellationRequested();

                    // Mapping and caching happen inside the callback handed to the response
                    // handler, so tiles are merged only if that callback runs.
                    await responseHandler.HandleAsync(response, async () =>
                    {
                        var domainTiles = tilesManager.MapToDataModel(response.ApiResponse.Tiles).ToList();

                        if (domainTiles is {} && domainTiles.Any())
                        {
                            var saveTasks = domainTiles
                                .GroupBy(t => t.Type)
                                .Select(group =>
                                    cacheProvider.StoreAllAsync<TileCacheObject, BaseTileDataModel>(
                                        group.Select(g => new KeyValuePair<string, BaseTileDataModel>(g.Id, g)), group.Key,
                                        GetTileCacheTimeout(group.Key)))
                                .ToList();

                            // Fetched tiles are appended after the cached ones. Union removes
                            // duplicates by the models' equality, not by Id.
                            await Task.WhenAll(saveTasks).ConfigureAwait(false);

                            // Add tiles to the list
                            tiles = tiles.Union(domainTiles).ToList();
                        }
                    });
                }
                catch (OperationCanceledException ex)
                {
                    // Cancellation releases the lock and rethrows. An IOException is ignored, and
                    // any other error is reported to Sentry and then swallowed, so the caller
                    // still gets the cached tiles.
                    semaphore.Release();

                    throw ex;
                }
                catch (IOException)
                {
                    // You are offline - We do not need logging
                }
                catch (Exception ex)
                {
                    await sentryClient.CaptureAsync(new SentryEvent(ex)).ConfigureAwait(false);
                }
            }

            // Release locking block
            semaphore.Release();

            // The lock is released only at this point, so the cache reads, the API call and the
            // cache writes all happen under it.
            return tiles.ToList();
        }

        public async Task<BaseTileDataModel> GetTileAsync(TileIdTypePair tileInfo)
        {
            // No cancellation token is passed. The result is null when the tile is neither cached
            // nor returned by the API.
            var tiles = await GetTilesAsync(new[] {tileInfo})
                .ConfigureAwait(false);

            return tiles.FirstOrDefault();
        }

        public async Task<IEnumerable<TileCategory>> GetCategoriesAsync(
            IEnumerable<string> tilesTypes,
            IEnumerable<string> orCollectionCodenames = null,
            IEnumerable<string> categoriesTypes = null,
            IEnumerable<string> andCategoriesCodenames = null,
            string productCodename = null,
            ProductType? productType = null,
            bool isPurchased = false)
        {
            // Stays empty if the handler never runs the callback or if the response has no
            // categories.
            var result = Enumerable.Empty<TileCategory>();

            // Null filter lists stay null in the request instead of becoming empty lists. The
            // current user token is attached to every call.
            var response = await tilesApiService.GetCategoriesAsync(new GetCategoriesArgs
            {
                TileTypes = tilesTypes?.ToList(),
                OrCollectionCodenames = orCollectionCodenames?.ToList(),
                CategoryTypes = categoriesTypes?.ToList(),
                AndCategoryCodenames = andCategoriesCodenames?.ToList(),
                ProductCodename = productCodename,
                ProductType = productType,
                UserToken = tokenManager.Token,
                IsPurchased = isPurchased
            });

            await responseHandler.HandleAsync(response, () =>
            {
                var categories = response.ApiResponse.Categories?.ToList();

                result = categories ?? result;
            });

            return result;
        }

        private TimeSpan GetTileCacheTimeout(string type)
        {
            // A type that is absent from the configuration gets the default, for example 3599
            // seconds when no default is configured.
            return tilesCacheTimeouts.TryGetValue(type, out TimeSpan timeout) ? timeout : defaultTilesCacheTimeout;
        }
    }
}
