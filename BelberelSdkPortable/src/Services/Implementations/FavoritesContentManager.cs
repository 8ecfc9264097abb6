/*
 * Keeps a cached copy of the user's "favourites" playlist in the shared app data and keeps it in
 * step with add and remove calls. GetContentListAsync serves the cache unless a reload is forced
 * or nothing has been downloaded yet. Otherwise it fetches page one, starts all further pages at
 * once and concatenates them in page order. Adding forces a reload only when the server accepts
 * the item, while deleting edits the cached list directly on success. The filtered overload and
 * IsFavoriteAssetAsync read through the same cache, so the first call to either triggers a
 * download.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Services.Implementations;
using Dordenor.Video.Contracts.Messages;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.Portable.Data;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class FavoritesContentManager : IFavoritesContentManager
    {
        private readonly IBelberelPlaylistApiService belberelPlaylistApiService;
        private readonly IResponseHandler responseHandler;
        private readonly IAppDataContainer<BelberelSdkAppData> appDataContainer;

        /// <summary>
        /// Page size for every favourites request; with 100 per page, 250 favourites span three
        /// pages and need three requests.
        /// </summary>
        const int favortitesLimit = 100;

        public FavoritesContentManager(
            IBelberelPlaylistApiService belberelPlaylistApiService,
            IResponseHandler responseHandler,
            IAppDataContainer<BelberelSdkAppData> appDataContainer)
        {
            this.belberelPlaylistApiService = belberelPlaylistApiService;
            this.responseHandler = responseHandler;
            this.appDataContainer = appDataContainer;
        }

        public async Task<List<PlaylistMediaContentResult>> GetContentListAsync(bool forceReload = false)
        {
            // Creates the config on first use so the flag and list below can be read.
            if (appDataContainer.Data.Favorites == null)
            {
                appDataContainer.Data.Favorites = new FavoritesConfig();
            }

            // Without a forced reload, a downloaded list is returned as the very instance held in
            // app data, so callers share it with later edits such as deletions.
            if (!forceReload && appDataContainer.Data.Favorites.AreFavoritesDownloaded)
            {
                return appDataContainer.Data.Favorites.Favorites;
            }

            var results = await GetFavoritesResultsInternalAsync();

            if (results.StatusCode == RequestStatusCode.NoError && results.ApiResponse != null)
            {
                var favorites = results.ApiResponse.MediaContents ?? new List<PlaylistMediaContentResult>();

                // A missing pagination block counts as 0 pages, which, like 1, skips the extra
                // fetches.
                var totalPages = results.ApiResponse?.MediaContentsPagination?.TotalPages ?? 0;

                if (totalPages > 1)
                {
                    var parallelService = new ParallelTaskService();
                    var resultTasks = new List<Task<ApiResponseWrapper<GetPlaylistMediaContentsResponse>>>();

                    // Pages 2 through TotalPages are all started before any is awaited; with
                    // TotalPages 3, pages 2 and 3 are in flight together.
                    for (int i = 2; i <= totalPages; i++)
                    {
                        var resultTask = GetFavoritesResultsInternalAsync(i);
                        resultTasks.Add(resultTask);
                        parallelService.AddTask(resultTask);
                    }

                    await parallelService.WaitForAllAsync();

                    // Iterating resultTasks rather than completion order keeps pages appended in
                    // ascending order after page one. A page is appended whenever it carries
                    // MediaContents; its status code is not checked.
                    foreach (var resultTask in resultTasks)
                    {
                        if (resultTask.IsCompleted == true && resultTask.Result != null)
                        {
                            if (resultTask.Result.ApiResponse?.MediaContents != null)
                            {
                                favorites.AddRange(resultTask.Result.ApiResponse.MediaContents);
                            }
                        }
                    }
                }

                // The flag is set only after a successful first page, so after a failed load the
                // next call tries again.
                appDataContainer.Data.Favorites.AreFavoritesDownloaded = true;
                appDataContainer.Data.Favorites.Favorites = favorites;

                return favorites;
            }
            else
            {
                // On failure the cached list is emptied in place and returned, leaving
                // AreFavoritesDownloaded as it was.
                appDataContainer.Data.Favorites.Favorites.Clear();

                return appDataContainer.Data.Favorites.Favorites;
            }
        }

        public async Task<List<PlaylistMediaContentResult>> GetContentListAsync(string contentType, bool forceReload = false)
        {
            var currentContentList = await this.GetContentListAsync(forceReload);

            // Uses an exact, case-sensitive match on ContentType; the returned list is a new copy,
            // so changing it does not touch the cache.
            return currentContentList.Where(f => f.ContentType == contentType).ToList();
        }

        public async Task<bool> AddToFavoritesListAsync(string contentCodename, Action errorAction)
        {
            bool returnValue = false;

            var result = await belberelPlaylistApiService.AddMediaContentAsync(new AddMediaContentPlaylistArgs()
            {
                ContentEntityId = new Dordenor.Common.EntityIdentifier() {
                     Codename = contentCodename
                },
                PlaylistCodename = "favourites"
            });

            await responseHandler.HandleAsync(
                result,
                apiSuccessAction: () =>
                {
                    returnValue = true;
                },
                apiErrorAction: () =>
                {
                    errorAction?.Invoke();
                },
                responseErrorAction: null);

            // Passing returnValue forces a reload only after success. After a failure, the cache
            // is returned, or downloaded if it was never loaded.
            await GetContentListAsync(returnValue);

            return returnValue;
        }

        public async Task<bool> DeleteFromFavoritesListAsync(string contentCodename, Action errorAction)
        {
            bool returnValue = false;

            var result = await belberelPlaylistApiService.RemoveMediaContentAsync(new RemoveMediaContentPlaylistArgs()
            {
                ContentEntityId = new Dordenor.Common.EntityIdentifier()
                {
                    Codename = contentCodename
                },
                PlaylistCodename = "favourites"
            });

            await responseHandler.HandleAsync(
                result,
                apiSuccessAction: () =>
                {
                    returnValue = true;

                    // Only the first cached entry with this codename is removed, and no reload
                    // follows.
                    var favoriteToRemove = this.appDataContainer.Data.Favorites.Favorites.FirstOrDefault(c => c.Codename == contentCodename);
                    if (favoriteToRemove != null)
                    {
                        this.appDataContainer.Data.Favorites.Favorites.Remove(favoriteToRemove);
                    }
                },
                apiErrorAction: () =>
                {
                    errorAction?.Invoke();
                },
                responseErrorAction: null);

            return returnValue;
        }

        public async Task<bool> IsFavoriteAssetAsync(string assetCodename)
        {
            // Only "vod" entries count, so an asset stored in favourites under another content
            // type is reported as not a favourite.
            var favorites = await GetContentListAsync("vod");

            return favorites?.FirstOrDefault(x => x.Codename == assetCodename) != null;
        }

        private void OnUserStateChanged(UserInfo userInfo)
        {
            this.appDataContainer.Data.Favorites.Favorites.Clear();
        }

        /// <summary>
        /// Defaults to page 1, which GetContentListAsync uses for its first request before learning
        /// the page count.
        /// </summary>
        private async Task<ApiResponseWrapper<GetPlaylistMediaContentsResponse>> GetFavoritesResultsInternalAsync(int pageNumber = 1)
        {
            var result = await belberelPlaylistApiService.GetPlaylistMediaContentsAsync(new GetPlaylistMediaContentsArgs()
            {
                Page = pageNumber,
                Limit = favortitesLimit,

                PlaylistCodename = "favourites"
            });

            return result;
        }
    }
}
