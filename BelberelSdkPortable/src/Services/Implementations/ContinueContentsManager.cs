/*
 * Loads the signed-in user's watch progress for contents from the playlist API and turns it into
 * tile models that carry that progress. Results are kept in a LocalCache created with a one-hour
 * TimeSpan and keyed by content id. The id-based loader reads the cache first and asks the API
 * only for misses. The paged loader always calls the API and refreshes the cache with what comes
 * back. CreateContinueTilesAsync maps each entry's DenormalizedId prefix to one of the requested
 * tile types, has the tile factory build the tiles, then copies the progress onto them. Player
 * asset changes lock the playing asset's key, user state changes clear the cache, and Dispose
 * releases both subscriptions.
 */
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Models;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Abstractions.Tiles;
using Dordenor.Sdk.Portable.Extensions;
using Dordenor.Video.Contracts;
using Dordenor.Video.Contracts.Messages;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Models;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.Portable.Infrastructure;
using Belberel.Sdk.Portable.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class ContinueContentsManager : IContinueContentsManager, IDisposable
    {
        private readonly IBelberelPlaylistApiService belberelPlaylistApiService;
        private readonly IResponseHandler responseHandler;
        private readonly ITileModelFactory tileModelFactory;
        private readonly IUserManager userManager;
        /// <summary>
        /// Kept so Clean can dispose both subscriptions made in the constructor.
        /// </summary>
        private readonly IEnumerable<IDisposable> subscriptions;

        /// <summary>
        /// Shared by both loading paths; a null read is treated as a miss.
        /// </summary>
        private readonly ILocalCache<int, ContinueResult> cache = new LocalCache<int, ContinueResult>(TimeSpan.FromHours(1));
        private bool disposed;

        public ContinueContentsManager(
            IBelberelPlaylistApiService belberelPlaylistApiService,
            IPlayerManagerService playerManagerService,
            IResponseHandler responseHandler,
            ITileModelFactory tileModelFactory,
            IUserManager userManager)
        {
            this.belberelPlaylistApiService = belberelPlaylistApiService;
            this.responseHandler = responseHandler;
            this.tileModelFactory = tileModelFactory;
            this.userManager = userManager;
            // Handlers can fire as soon as each Subscribe returns, so the cache field must already
            // be initialised, which its field initializer guarantees.
            subscriptions = new List<IDisposable>()
            {
                playerManagerService.PlayerAssetUpdated.Subscribe(OnPlayerAssetChanged),
                userManager.WhenUserStateChanged.Subscribe(OnUserStateChanged)
            };
        }

        public async Task<List<IBaseTileModel>> GetContinueTilesAsync(IEnumerable<TileTypes> tileTypes)
        {
            // With both arguments null, overload resolution picks the int? page/limit overload,
            // because null cannot convert to the bool of the id-based one; the request therefore
            // carries no page or limit.
            var continueContents = await GetContinueContentsAsync(null, null);
            return await CreateContinueTilesAsync(continueContents, tileTypes);
        }

        public async Task<List<IBaseTileModel>> GetContinueTilesAsync(IEnumerable<int> contentsIds, IEnumerable<TileTypes> tileTypes)
        {
            var continueContents = await GetContinueContentsAsync(contentsIds);
            return await CreateContinueTilesAsync(continueContents, tileTypes);
        }

        public async Task<List<IBaseTileModel>> GetContinueTilesAsync(int page, int limit, IEnumerable<TileTypes> tileTypes)
        {
            var continueContents = await GetContinueContentsAsync(page, limit);
            return await CreateContinueTilesAsync(continueContents, tileTypes);
        }

        /// <summary>
        /// Entries whose type prefix matches none of tileTypes are dropped before the factory call,
        /// so the returned list can be shorter than continueContents.
        /// </summary>
        private async Task<List<IBaseTileModel>> CreateContinueTilesAsync(IDictionary<int, ContinueResult> continueContents, IEnumerable<TileTypes> tileTypes)
        {
            var tileIdTypePairs = GetTileIdTypePairs(continueContents, tileTypes);

            var tiles = await tileModelFactory.CreateTileModelsAsync(tileIdTypePairs);

            foreach (var tile in tiles)
            {
                ContinueResult continueContent;
                // Tiles are matched back by OriginEntityId, so this relies on it equalling the
                // entry's ContentId; tiles without a match keep their existing AdditionalData and
                // progress.
                if (continueContents.TryGetValue(tile.OriginEntityId, out continueContent))
                {
                    tile.AdditionalData = continueContent;
                    if (tile is ITileProgress tileProgress)
                    {
                        tileProgress.WatchingProgress = continueContent?.ProgressPercent ?? 0;
                    }
                }
            }

            return tiles.ToList();
        }

        /// <summary>
        /// Cache hits are returned whatever their progress, while freshly fetched entries are
        /// returned only when ProgressSeconds is above 0 or includeEmpty is true.
        /// </summary>
        public async Task<IDictionary<int, ContinueResult>> GetContinueContentsAsync(IEnumerable<int> contentsIds, bool includeEmpty = false)
        {
            var result = new Dictionary<int, ContinueResult>();

            // Logged-out users get an empty dictionary without any cache or API access.
            if (!userManager.IsLoggedIn)
            {
                return result;
            }

            var nonCachedIds = new List<int>();
            // A duplicate uncached id is added to nonCachedIds twice; the result dictionary's
            // indexer keeps a single entry for it.
            foreach (var contentId in contentsIds)
            {
                var cachedValue = cache[contentId];
                if (cachedValue == null)
                {
                    nonCachedIds.Add(contentId);
                }
                else
                {
                    result[contentId] = cachedValue;
                }
            }

            if (nonCachedIds.Any())
            {
                var response = await belberelPlaylistApiService.GetContinueContentsAsync(new GetContinueContentsArgs { ContentIds = nonCachedIds.ToArray() });
                // The result and the cache are filled only inside this callback, so if
                // responseHandler does not invoke it, the method returns just the cache hits.
                await responseHandler.HandleAsync(response, () =>
                {
                    // Distinct by ContentId keeps ToDictionary from throwing on repeated ids, and
                    // a null list becomes an empty dictionary.
                    var continueList = response.ApiResponse.ContinueList?.Distinct(c => c.ContentId).ToDictionary(c => c.ContentId) ?? new Dictionary<int, ContinueResult>();
                    foreach (var contentId in nonCachedIds)
                    {
                        // Ids the API did not return get a zero-progress placeholder, which is
                        // cached too, so later calls skip the request. Example: ids 5 and 7 are
                        // requested and the API returns only 5 with 120 seconds. Both get cached,
                        // 5 is returned, and 7 is returned only when includeEmpty is true.
                        if (!continueList.TryGetValue(contentId, out ContinueResult continueResult))
                        {
                            continueResult = new ContinueResult
                            {
                                ContentId = contentId,
                                IsWatched = false,
                                ProgressPercent = 0,
                                ProgressSeconds = 0
                            };
                        }

                        cache[continueResult.ContentId] = continueResult;
                        if (continueResult.ProgressSeconds > 0 | includeEmpty)
                        {
                            result[continueResult.ContentId] = continueResult;
                        }
                    }
                }, null, null);
            }

            return result;
        }

        /// <summary>
        /// The cache is never read here, but every returned entry overwrites its cached value; no
        /// progress filter is applied.
        /// </summary>
        public async Task<IDictionary<int, ContinueResult>> GetContinueContentsAsync(int? page, int? limit)
        {
            var result = new Dictionary<int, ContinueResult>();
            if (!userManager.IsLoggedIn)
            {
                return result;
            }

            var response = await belberelPlaylistApiService.GetContinueContentsAsync(new GetContinueContentsArgs { Page = page, Limit = limit });
            await responseHandler.HandleAsync(response, () =>
            {
                foreach (var continueContent in response.ApiResponse.ContinueList ?? Enumerable.Empty<ContinueResult>())
                {
                    cache[continueContent.ContentId] = continueContent;
                    result[continueContent.ContentId] = continueContent;
                }
            }, null, null);

            return result;
        }

        /// <summary>
        /// Refreshes progress on existing tiles; includeEmpty is true so requested ids get an entry
        /// even at zero progress.
        /// </summary>
        public async Task UpdateWatchingProgressAsync(IEnumerable<IBaseTileModel> tiles)
        {
            if (tiles == null || !tiles.Any())
            {
                return;
            }

            var continueContentsIds = tiles.Select(t => t.OriginEntityId);
            var continueContents = await GetContinueContentsAsync(continueContentsIds, true);

            foreach (var tile in tiles)
            {
                continueContents.TryGetValue(tile.OriginEntityId, out ContinueResult continueContent);
                // When no entry exists, for example when logged out, AdditionalData is reset to
                // null and progress to 0.
                tile.AdditionalData = continueContent;
                if (tile is ITileProgress tileProgress)
                {
                    tileProgress.WatchingProgress = continueContent?.ProgressPercent ?? 0;
                }
            }
        }

        /// <summary>
        /// The backend type is the text before the first '.' of DenormalizedId. For example,
        /// "abc.42" gives "abc", which must equal some tile type's BackendType. An id with no dot
        /// yields an empty type and is skipped.
        /// </summary>
        private List<TileIdTypePair> GetTileIdTypePairs(IDictionary<int, ContinueResult> continueContents, IEnumerable<TileTypes> tileTypes)
        {
            var tileIdTypePairs = new List<TileIdTypePair>();
            foreach (var continueContent in continueContents.Values)
            {
                if (!string.IsNullOrWhiteSpace(continueContent.DenormalizedId))
                {
                    var index = continueContent.DenormalizedId.IndexOf('.');
                    var type = continueContent.DenormalizedId.Substring(0, index == -1 ? 0 : index);
                    var tileType = tileTypes.FirstOrDefault(s => s.BackendType == type);
                    if (!string.IsNullOrWhiteSpace(type) && tileType != null)
                    {
                        tileIdTypePairs.Add(new TileIdTypePair(continueContent.DenormalizedId, type, tileType.LayoutKind));
                    }
                }
            }

            return tileIdTypePairs;
        }

        /// <summary>
        /// UnlockAll runs first so only the current asset stays locked; a null asset leaves no key
        /// locked.
        /// </summary>
        private void OnPlayerAssetChanged(IPlayAssetModel asset)
        {
            cache.UnlockAll();
            if (asset != null)
            {
                cache.LockKey(asset.OriginEntityId);
            }
        }

        /// <summary>
        /// Clearing on any user change keeps one user's progress from being served to the next.
        /// </summary>
        private void OnUserStateChanged(UserInfo userInfo)
        {
            cache.Clear();
        }

        #region IDisposable
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposed flag makes repeated calls no-ops; Clean runs only on the disposing path.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            if (disposing)
            {
                Clean();
            }

            disposed = true;
        }

        protected virtual void Clean()
        {
            if (subscriptions == null || !subscriptions.Any())
            {
                return;
            }

            foreach (var subscription in subscriptions)
            {
                subscription.Dispose();
            }
        }
        #endregion
    }
}
