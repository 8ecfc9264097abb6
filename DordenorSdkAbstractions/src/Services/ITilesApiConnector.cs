/*
 * Loads tiles from the cache or the backend, and tile categories.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Dordenor.Belberel.Tiles.Denormalization;
using Dordenor.Sdk.Abstractions.DataModels;
using Dordenor.Sdk.Abstractions.Tiles;
using Dordenor.Video.Contracts.Messages;

namespace Dordenor.Sdk.Abstractions.Services
{
    public interface ITilesApiConnector
    {
        Task<IEnumerable<BaseTileDataModel>> GetTilesFromCacheAsync(IEnumerable<TileIdTypePair> tilesInfo);

        Task<IEnumerable<BaseTileDataModel>> GetTilesAsync(IEnumerable<TileIdTypePair> tilesInfo, CancellationToken? cancellationToken = null);

        Task<BaseTileDataModel> GetTileAsync(TileIdTypePair tileInfo);

        Task<IEnumerable<TileCategory>> GetCategoriesAsync(IEnumerable<string> tilesTypes, IEnumerable<string> orCollectionCodenames = null, IEnumerable<string> categoriesTypes = null, IEnumerable<string> andCategoriesCodenames = null, string productCodename = null, ProductType? productType = null, bool isPurchased = false);
    }
}
