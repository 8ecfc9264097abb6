/*
 * Maps four tile type codes to the API tile message type and the data model type used for each.
 * The serialization-type map and the tile layouts are returned empty, so this profile adds nothing
 * there.
 */
using System.Collections.Generic;
using System.Linq;
using Dordenor.Go.Messages;
using Dordenor.Belberel.Tiles.Messages;
using Dordenor.Sdk.Abstractions.AppStart;
using Dordenor.Sdk.Abstractions.Tiles;
using Belberel.Sdk.Abstractions.DataModels;

namespace Belberel.Sdk.Portable.AppStart
{
    public class BelberelSdkTilesProfile : ITilesConfiguration, Dordenor.Sdk.Abstractions.AppStart.ITilesMap
    {
        public IDictionary<string, string> LoadSerializationTypesMap()
        {
            return new Dictionary<string, string>();
        }

        public IEnumerable<TileDescription> LoadTilesDescription()
        {
            // The Type codes "prg", "chn", "col" and "ser" link each API tile type to its data
            // model. A fresh array of the four descriptions is returned on every call.
            var prgDescr = new TileDescription()
            {
                ApiModelType = typeof(DordenorGoProgramTile),
                DataModelType = typeof(ProgramDataModel),
                Type = "prg"
            };
            var chDescr = new TileDescription()
            {
                ApiModelType = typeof(DordenorGoChannelTile),
                DataModelType = typeof(ChannelDataModel),
                Type = "chn"
            };
            var colDescr = new TileDescription()
            {
                ApiModelType = typeof(CollectionTile),
                DataModelType = typeof(CollectionDataModel),
                Type = "col"
            };
            var seriesDescr = new TileDescription()
            {
                ApiModelType = typeof(SeriesTile),
                DataModelType = typeof(SeriesDataModel),
                Type = "ser"
            };

            return new[] { prgDescr, chDescr, colDescr, seriesDescr };            
        }

        public IEnumerable<TileLayoutDescription> LoadTilesLayouts()
        {
            return Enumerable.Empty<TileLayoutDescription>();
        }
    }
}
