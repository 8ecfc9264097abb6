/*
 * Holds a layout ratio plus a maximum tile width and tile margin, which default to 600 and 32
 * unless the three-argument constructor sets both.
 */
namespace Belberel.Sdk.Portable.Data
{
    public class BannerLayoutData
    {
        public double Ratio { get; }

        public int BannerMaxTileWidth { get; } = 600;
        public int BannerTileMargin { get; } = 32;

        public BannerLayoutData(double ratio)
        {
            this.Ratio = ratio;
        }

        public BannerLayoutData(double ratio, int bannerMaxTileWidth, int bannerTileMargin) : this(ratio)
        {
            this.BannerMaxTileWidth = bannerMaxTileWidth;
            this.BannerTileMargin = bannerTileMargin;
        }
    }
}
