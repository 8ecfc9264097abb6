/*
 * Keeps a cached copy of one playlist's media contents, fetched through the playlist API service,
 * and lets callers add, remove or replace entries in that playlist. Each response goes to the
 * response handler: its success callback sets the result, and its error callback runs the caller's
 * action. A successful add, delete or set clears the downloaded flag so the next
 * GetContentListAsync fetches again. The cache is also refetched when the token manager's token
 * differs from the token remembered at the last fetch. The cached list isn't keyed by codename, so
 * while it is valid every codename gets the same list.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Dordenor.Common;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Video.Contracts.Messages;
using Belberel.Sdk.Abstractions.Services;
using System;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class BlockedContentManager : IBlockedContentManager
    {
        private readonly IBelberelPlaylistApiService belberelPlaylistApiService;
        private readonly IResponseHandler responseHandler;
        private readonly ITokenManager tokenManager;
        /// <summary>
        /// Marks the cached list as valid; only a successful fetch sets it, and a successful add,
        /// delete or set clears it.
        /// </summary>
        private bool hasDownloadedBlockedChannels;
        private List<PlaylistMediaContentResult> BlockedChannels = new List<PlaylistMediaContentResult>();
        /// <summary>
        /// Token captured at construction and after each successful fetch, compared with the
        /// current token to detect a change.
        /// </summary>
        private string token; 

        public BlockedContentManager(IBelberelPlaylistApiService belberelPlaylistApiService, IResponseHandler responseHandler, ITokenManager tokenManager)
        {
            this.belberelPlaylistApiService = belberelPlaylistApiService;
            this.responseHandler = responseHandler;
            this.tokenManager = tokenManager;
            this.token = this.tokenManager.Token; 
        }

        public async Task<bool> AddToContentListAsync(string playlistCodename, EntityIdentifier contentIdentifier, Action errorAction)
        {
            var returnValue = false;
            // A blank or whitespace codename returns false without sending a request and without
            // calling errorAction.
            if (string.IsNullOrWhiteSpace(playlistCodename) || playlistCodename == null)
            {
                return returnValue;
            }

            var response = await this.belberelPlaylistApiService.AddMediaContentAsync(new AddMediaContentPlaylistArgs()
            {
                ContentEntityId = contentIdentifier,
                PlaylistCodename = playlistCodename
            });

            // On success the result becomes true and the cache is invalidated; on failure false is
            // returned after errorAction runs, if one was given.
            await this.responseHandler.HandleAsync(response, () =>
            {
                returnValue = true;
                this.hasDownloadedBlockedChannels = false;
            }, () =>
            {
                
                errorAction?.Invoke();
            });

            return returnValue;
        }

        public async Task<bool> DeleteFromContentListAsync(string playlistCodename, EntityIdentifier contentIdentifier,
            Action errorAction)
        {
            var returnValue = false;
            if (string.IsNullOrWhiteSpace(playlistCodename) || playlistCodename == null)
            {
                return returnValue;
            }

            var response = await this.belberelPlaylistApiService.RemoveMediaContentAsync(new RemoveMediaContentPlaylistArgs()
            {
                ContentEntityId = contentIdentifier,
                PlaylistCodename = playlistCodename
            });

            await this.responseHandler.HandleAsync(response, () =>
            {
                returnValue = true;
                this.hasDownloadedBlockedChannels = false;
            }, () =>
            {
                errorAction?.Invoke();
            });

            return returnValue;
        }

        public async Task<List<PlaylistMediaContentResult>> GetContentListAsync(string contentCodename)
        {
            var returnList = new List<PlaylistMediaContentResult>();
            // Even a valid cache is refetched once the token manager's token has changed since the
            // last successful fetch.
            if (!this.hasDownloadedBlockedChannels || this.tokenManager.Token != this.token)
            {
                // With a stale cache, a blank codename returns a new empty list and leaves the
                // cached list untouched.
                if (string.IsNullOrWhiteSpace(contentCodename))
                {
                    return returnList;
                }

                // Only the first page of up to 100 entries is requested.
                var response = await this.belberelPlaylistApiService.GetPlaylistMediaContentsAsync(new GetPlaylistMediaContentsArgs()
                {
                    Page = 1,
                    Limit = 100,
                    PlaylistCodename = contentCodename
                });

                // No error callback is passed, so on failure returnList stays empty and the flag
                // stays false.
                await this.responseHandler.HandleAsync(response, () =>
                {
                    returnList = response.ApiResponse.MediaContents;
                    this.hasDownloadedBlockedChannels = true;
                    this.token = this.tokenManager.Token;
                });
                // The cache is replaced even after a failed fetch, so it becomes empty, but the
                // still-false flag makes the next call try again.
                this.BlockedChannels = returnList;
            }

            return this.BlockedChannels;
        }

        public async Task<bool> SetContentsListAsync(string playlistCodename, EntityIdentifier[] contentEntityIds, Action errorAction)
        {
            var returnValue = false;
            // A null id array or blank codename returns false without a request; an empty array is
            // still sent.
            if (contentEntityIds == null || string.IsNullOrWhiteSpace(playlistCodename))
            {
                return returnValue;
            }
            var response = await this.belberelPlaylistApiService.SetMediaContentsAsync(new SetMediaContentsArgs()
            {
                ContentEntityIds = contentEntityIds,
                PlaylistCodename = playlistCodename
            });

            // Unlike add and delete, the result is the response's own Success value, yet the cache
            // is invalidated whatever that value is.
            await this.responseHandler.HandleAsync(response, () =>
            {
                returnValue = response.ApiResponse.Result.Success;
                this.hasDownloadedBlockedChannels = false;
            }, errorAction);
            return returnValue;
        }
    }
}
