// Stand-in for the backend's Dordenor.Belberel.Tiles.Denormalization contracts: data shapes with the members the SDKs use.
using System;
using System.Collections.Generic;

namespace Dordenor.Belberel.Tiles.Denormalization
{
    public class CatchupInfo
    {
    }

    public class TileAnalytics
    {
    }

    public class TileMediaTrack
    {
    }

    public class TilePurchaseOption
    {
    }

    public class TileQualityLevel
    {
    }

    public class TileRegionRestriction
    {
    }

    public class BaseTile
    {
        public string Id { get; set; }

        public string Type { get; set; }
    }

    public class TileCategory
    {
    }
}
