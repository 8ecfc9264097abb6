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
        public string PlatformCodename { get; set; }

        public List<string> Products { get; set; }

        public FreeAccessType FreeAccessType { get; set; }
    }

    public class TileQualityLevel
    {
    }

    public class TileRegionRestriction
    {
        public string Codename { get; set; }
    }

    public class BaseTile
    {
        public string Id { get; set; }

        public string Type { get; set; }
    }

    public class TileCategory
    {
    }

    public enum FreeAccessType
    {
        FREE
    }
}
