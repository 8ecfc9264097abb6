/*
 * Keeps tile descriptions, layouts and serialization types, and maps backend tiles to data models.
 */
using System;
using System.Collections.Generic;
using Dordenor.Belberel.Tiles.Denormalization;
using Dordenor.Sdk.Abstractions.DataModels;
using Dordenor.Sdk.Abstractions.Tiles;

namespace Dordenor.Sdk.Abstractions.Services
{
    public interface ITilesManager
    {
        IEnumerable<BaseTileDataModel> MapToDataModel(IEnumerable<BaseTile> tiles);

        BaseTileDataModel MapToDataModel(BaseTile tile);

        string GetSerializationType(string tileType);

        TileDescription GetTileDescription(string tileType, Type apiModelType);

        TileLayoutDescription GetTileLayout(string layoutKind);

        void RegisterSerializationTypesMap(IDictionary<string, string> serializationTypesMap);

        void RegisterTiles(IEnumerable<TileDescription> tilesDescriptions);

        void RegisterTilesLayouts(IEnumerable<TileLayoutDescription> tileLayouts);
    }
}
