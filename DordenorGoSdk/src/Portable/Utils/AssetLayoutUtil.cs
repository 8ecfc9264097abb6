/*
 * Turns an asset layout name into the tile layout kind that shows it; names without a tile layout get the plain VOD layout.
 */
using System.Linq;

namespace DordenorGo.Sdk.Portable.Utils
{
    public static class AssetLayoutUtil
    {
        public const string VodAsset = "vod-asset";

        public const string RecommendedVodAsset = "recommended-vod-asset";

        private static readonly string[] layoutKinds = { VodAsset, RecommendedVodAsset };

        public static string GetLayoutKind(string assetLayout)
        {
            return layoutKinds.Contains(assetLayout) ? assetLayout : VodAsset;
        }
    }
}
