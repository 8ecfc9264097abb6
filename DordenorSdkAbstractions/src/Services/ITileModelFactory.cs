/*
 * Builds tile models for tiles, loading their data.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Dordenor.Sdk.Abstractions.DataModels;
using Dordenor.Sdk.Abstractions.Models;
using Dordenor.Sdk.Abstractions.Tiles;

namespace Dordenor.Sdk.Abstractions.Services
{
    public interface ITileModelFactory
    {
        Task<IList<IBaseTileModel>> CreateTileModelsAsync(IEnumerable<TileIdTypePair> tilesInfo);

        Task<IList<IBaseTileModel>> CreateTileModelsAsync(IEnumerable<BaseTileDataModel> baseTileDataModels, string layoutKind);
    }
}
