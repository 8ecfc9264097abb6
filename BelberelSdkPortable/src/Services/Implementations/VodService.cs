/*
 * Builds tile models for VOD listings through a shared tile model factory, either from a filtered
 * API query or from the user's favourites. Both sources are turned into id, type and layout pairs,
 * which the factory converts into models, and layoutKind is passed unchanged into every pair.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dordenor.Belberel.Tiles.Messages;
using Dordenor.Belberel.Vod.Tiles.Messages;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Models;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Abstractions.Tiles;
using Dordenor.Video.Contracts.Messages;
using Belberel.Sdk.Abstractions.Services;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class VodService : IVodService
    {
        private readonly IFavoritesContentManager favoritesContentManager;
        private readonly IResponseHandler responseHandler;
        private readonly ITileModelFactory tileModelFactory;
        private readonly IVodTileApiService vodTileApiService;

        public VodService(
            IFavoritesContentManager favoritesContentManager,
            IResponseHandler responseHandler,
            ITileModelFactory tileModelFactory,
            IVodTileApiService vodTileApiService)
        {
            this.favoritesContentManager = favoritesContentManager;
            this.responseHandler = responseHandler;
            this.tileModelFactory = tileModelFactory;
            this.vodTileApiService = vodTileApiService;
        }

        public async Task<List<IBaseTileModel>> GetVodsAsync(
            string layoutKind,
            int page,
            int limit,
            bool isPurchased = false,
            ProductType? productType = null,
            List<SortInfo> sortInfo = null,
            List<string> orCategoryCodenames = null,
            List<string> andCategoryCodenames = null,
            List<string> orCollectionCodenames = null,
            string productCodename = null)
        {
            // Returned empty when the handler does not run the callback.
            var vods = new List<IBaseTileModel>();

            // Null filter lists and sort are passed on as null; page and limit go through
            // unchanged.
            var args = new FilterVodTilesArgs
            {
                AndCategoryCodenames = andCategoryCodenames,
                IsPurchased = isPurchased,
                Limit = limit,
                OrCategoryCodenames = orCategoryCodenames,
                OrCollectionCodenames = orCollectionCodenames,
                Page = page,
                ProductType = productType,
                Sort = sortInfo,
                ProductCodename = productCodename
            };

            var response = await vodTileApiService.FilterVodTilesAsync(args);

            await this.responseHandler.HandleAsync(
                response,
                async () =>
                {
                    var responseTiles = response.ApiResponse.Tiles;

                    // tilePairs is lazy, so the Select runs when the factory enumerates it.
                    var tilePairs = responseTiles.Select(t => new TileIdTypePair(t.Id, t.Type, layoutKind));

                    // ConfigureAwait(false) lets the rest of the lambda continue without the
                    // captured context.
                    var models = await tileModelFactory.CreateTileModelsAsync(tilePairs).ConfigureAwait(false);

                    vods = models.ToList();
                });

            return vods;
        }

        public async Task<List<IBaseTileModel>> GetFavoriteVodsAsync(string layoutKind)
        {
            // Favourites are requested for the "vod" content type, and every pair below is tagged
            // with that same type.
            var favoriteVods = await favoritesContentManager.GetContentListAsync("vod", true);

            // When favoriteVods is null, tilePairs is null too when it is handed to the factory.
            var tilePairs = favoriteVods?.Select(t =>
                new TileIdTypePair(t.TileId, "vod", layoutKind));

            var models = await tileModelFactory.CreateTileModelsAsync(tilePairs).ConfigureAwait(false);

            // Unlike GetVodsAsync, no response handler is involved here, so the factory's models
            // are returned directly.
            return models.ToList();
        }
    }
}
