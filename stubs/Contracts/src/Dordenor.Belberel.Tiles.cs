// Stand-in for the backend's Dordenor.Belberel.Tiles contracts: data shapes with the members the SDKs use.
using System.Collections.Generic;

namespace Dordenor.Belberel.Tiles
{
    public class TileCacheConfig
    {
        public List<TileCacheSetting> TilesCache { get; set; }

        public int? DefaultCacheInSeconds { get; set; }
    }

    public class TileCacheSetting
    {
        public string TileType { get; set; }

        public int TileCacheInSeconds { get; set; }
    }
}
