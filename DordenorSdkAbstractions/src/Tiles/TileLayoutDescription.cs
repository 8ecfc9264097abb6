/*
 * Pairs a mobile layout kind with the tile model class that shows it.
 */
using System;

namespace Dordenor.Sdk.Abstractions.Tiles
{
    public class TileLayoutDescription
    {
        public string MobileLayoutKind { get; set; }

        public Type TileType { get; set; }

        public Type ViewCellType { get; set; }

        public string ImageRole { get; set; }

        public string TileWidthResourceKey { get; set; }

        public double TileWidth { get; set; }
    }
}
