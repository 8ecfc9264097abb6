/*
 * Keeps three registries filled by the Register methods: tile descriptions keyed by tile type
 * string plus exact API model class, layout descriptions keyed by mobile layout kind, and a map
 * from tile type to serialization type. MapToDataModel looks up the description for each incoming
 * tile and asks IMapper to convert it from the description's ApiModelType to its DataModelType.
 * Registration must happen before mapping, because a tile with no matching description fails the
 * Contract.Requires check. Registering a key again replaces the earlier entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac;
using Dordenor.Belberel.Tiles.Denormalization;
using Dordenor.Sdk.Abstractions.DataModels;
using Dordenor.Sdk.Abstractions.Mapper;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Abstractions.Tiles;
using Dordenor.Sdk.Portable.Logging;

namespace Dordenor.Sdk.Portable.Services.Implementations
{
    public class TilesManager : ITilesManager
    {
        private readonly IMapper mapper;
        /// <summary>
        /// The key uses the tile's runtime class, so a tile whose class only derives from a
        /// registered ApiModelType does not match it.
        /// </summary>
        private readonly IDictionary<(string type, Type apiType), TileDescription> tilesDescriptions = new Dictionary<(string type, Type apiType), TileDescription>();
        private readonly IDictionary<string, TileLayoutDescription> tilesLayoutDescriptions = new Dictionary<string, TileLayoutDescription>();
        private readonly IDictionary<string, string> serializationTypesMap = new Dictionary<string, string>();

        public TilesManager(ILifetimeScope scope, IMapper mapper)
        {
            this.mapper = mapper;
        }

        public IEnumerable<BaseTileDataModel> MapToDataModel(IEnumerable<BaseTile> tiles)
        {
            var result = new List<BaseTileDataModel>();
            // Grouping looks each description up once per kind, but it also reorders the output.
            // Input A1, B1, A2 comes back as A1, A2, B1, because groups follow the first
            // appearance of each key.
            foreach (var tilesGroup in tiles.GroupBy(t=>(type:t.Type, apiModelType: t.GetType())))
            {
                var (type, apiModelType) = tilesGroup.Key;
                var tileDescription = this.GetTileDescription(type, apiModelType);
                Contract.Requires<ArgumentNullException>(tileDescription != null, $"{nameof(TilesManager)}:{nameof(MapToDataModel)} - could not find TileDescription for Type: {type} and ApiModelType: {apiModelType}.");

                foreach (var tile in tilesGroup)
                {
                    var tileDataModel = this.MapToDataModel(tile, tileDescription);
                    // Tiles the mapper turns into null, or into something that is not a
                    // BaseTileDataModel, are dropped here. The single-tile overload returns that
                    // null instead.
                    if (tileDataModel != null)
                    {
                        result.Add(tileDataModel);
                    }
                }
            }
            return result;
        }

        public BaseTileDataModel MapToDataModel(BaseTile tile)
        {
            var tileDescription = this.GetTileDescription(tile.Type, tile.GetType());
            Contract.Requires<ArgumentNullException>(tileDescription != null, $"{nameof(TilesManager)}:{nameof(MapToDataModel)} - could not find TileDescription for Type: {tile.Type} and ApiModelType: {tile.GetType()}.");

            return this.MapToDataModel(tile, tileDescription);
        }

        private BaseTileDataModel MapToDataModel(BaseTile tile, TileDescription tileDescription)
        {            
            return this.mapper.Map(tileDescription.ApiModelType, tileDescription.DataModelType, tile, true) as BaseTileDataModel;
        }


        public string GetSerializationType(string tileType)
        {
            // Scans the pairs one by one. A missing tile type yields the default pair, whose Value
            // is null.
            return this.serializationTypesMap.FirstOrDefault(p => p.Key == tileType).Value;
        }

        public TileDescription GetTileDescription(string tileType, Type apiModelType)
        {
            // TryGetValue leaves description null when the pair is unregistered, so callers must
            // test for null.
            this.tilesDescriptions.TryGetValue((type: tileType, apiType: apiModelType), out TileDescription description);
            return description;
        }

        public TileLayoutDescription GetTileLayout(string layoutKind)
        {
            this.tilesLayoutDescriptions.TryGetValue(layoutKind, out TileLayoutDescription result);
            return result;
        }

        public void RegisterSerializationTypesMap(IDictionary<string, string> serializationTypesMap)
        {
            foreach (var map in serializationTypesMap)
            {
                this.serializationTypesMap[map.Key] = map.Value;
            }
        }
        public void RegisterTiles(IEnumerable<TileDescription> tilesDescriptions)
        {
            foreach (var tileDescription in tilesDescriptions)
            {
                this.tilesDescriptions[(type: tileDescription.Type, apiType: tileDescription.ApiModelType)] = tileDescription;
            }
        }

        public void RegisterTilesLayouts(IEnumerable<TileLayoutDescription> tileLayouts)
        {
            foreach (var tileLayout in tileLayouts)
            {
                this.tilesLayoutDescriptions[tileLayout.MobileLayoutKind] = tileLayout;
            }
        }
    }
}
