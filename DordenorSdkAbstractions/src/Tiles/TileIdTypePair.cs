/*
 * Names one tile to load: its id, type and the layout kind it is shown with.
 */
using Dordenor.Sdk.Abstractions.DataModels;

namespace Dordenor.Sdk.Abstractions.Tiles
{
    public class TileIdTypePair
    {
        public TileIdTypePair()
        {
        }

        public TileIdTypePair(BaseTileDataModel tile, string mobileLayoutKind = null)
            : this(tile.Id, tile.Type, mobileLayoutKind)
        {
        }

        public TileIdTypePair(string id, string type, string mobileLayoutKind = null)
        {
            this.Id = id;
            this.Type = type;
            this.MobileLayoutKind = mobileLayoutKind;
        }

        public string Id { get; set; }

        public string Type { get; set; }

        public string MobileLayoutKind { get; set; }
    }
}
