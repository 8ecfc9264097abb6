/*
 * The DordenorGo tiles: the backend's VOD tile with its data model, and the plain and recommended VOD layouts.
 */
using System.Collections.Generic;
using Dordenor.Go.Contracts.Messages;
using Dordenor.Sdk.Abstractions.AppStart;
using Dordenor.Sdk.Abstractions.Tiles;
using DordenorGo.Sdk.Portable.DataModels;
using DordenorGo.Sdk.Portable.Models;
using DordenorGo.Sdk.Portable.Utils;
using DordenorGo.Sdk.XF.Tiles.Models;
using DordenorGo.Sdk.XF.Tiles.Views;

namespace DordenorGo.Sdk.XF.AppStart
{
    public class IgoTilesProfile : ITilesConfiguration, ITilesMap
    {
        public IDictionary<string, string> LoadSerializationTypesMap()
        {
            var vodTileType = typeof(DordenorGoVodTile);
            return new Dictionary<string, string> { ["vod"] = $"{vodTileType.FullName}, {vodTileType.Assembly.GetName().Name}" };
        }

        public IEnumerable<TileDescription> LoadTilesDescription()
        {
            return new[]
            {
                new TileDescription { Type = "vod", ApiModelType = typeof(DordenorGoVodTile), DataModelType = typeof(IgoVodDataModel) }
            };
        }

        public IEnumerable<TileLayoutDescription> LoadTilesLayouts()
        {
            return new[]
            {
                new TileLayoutDescription
                {
                    MobileLayoutKind = AssetLayoutUtil.VodAsset,
                    TileType = typeof(IgoListTileModel),
                    ViewCellType = typeof(VodTileView),
                    ImageRole = "poster"
                },
                new TileLayoutDescription
                {
                    MobileLayoutKind = AssetLayoutUtil.RecommendedVodAsset,
                    TileType = typeof(RecommendationTileModel),
                    ViewCellType = typeof(VodTileView),
                    ImageRole = "poster"
                }
            };
        }
    }
}
