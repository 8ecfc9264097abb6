/*
 * Pairs a tile type and its backend class with the data model it maps to.
 */
using System;

namespace Dordenor.Sdk.Abstractions.Tiles
{
    public class TileDescription
    {
        public string Type { get; set; }

        public Type ApiModelType { get; set; }

        public Type DataModelType { get; set; }
    }
}
