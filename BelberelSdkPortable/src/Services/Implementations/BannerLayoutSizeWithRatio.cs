/*
 * Sizes banner tiles from the screen width and layout data, keeping a fixed width-to-height ratio.
 * GetBannerSize computes the width first and derives the height from it, and the image size reuses
 * the same result.
 */
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.Portable.Data;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Video.Banners.Contracts.Messages;
using System;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class BannerLayoutSizeWithRatio : IBannerLayoutSizeService
    {
        protected readonly IConfigurationContainer<BelberelSdkConfiguration> configurationContainer;
        private readonly IScreenDimensionsManager screenDimensionsManager;
        private readonly BannerLayoutData bannerLayoutData;

        public BannerLayoutSizeWithRatio(IConfigurationContainer<BelberelSdkConfiguration> configurationContainer, IScreenDimensionsManager screenDimensionsManager, BannerLayoutData bannerLayoutData)
        {
            this.configurationContainer = configurationContainer;
            this.screenDimensionsManager = screenDimensionsManager;
            this.bannerLayoutData = bannerLayoutData;
        }

        public Size GetBannerSize(SlotResult slotResult, int bannersCount)
        {
            var bannerWidth = CalculateBannerWidth(bannersCount);
            var bannerHeight = CalculateBannerHeight(bannerWidth);

            return new Size(bannerWidth, bannerHeight);
        }

        public Size GetBannerImageSize(SlotResult slotResult, int bannersCount)
        {
            return GetBannerSize(slotResult, bannersCount);
        }

        protected double CalculateBannerWidth(int bannersCount)
        {
            // Width is the smaller of the maximum tile width and ScreenWidthDIu.
            var bannerWidth = Math.Min(bannerLayoutData.BannerMaxTileWidth, screenDimensionsManager.ScreenWidthDIu);

            // With more than one banner and margins enabled, the margin is taken off both limits.
            // For example, max 400, screen 360 and margin 16 give 344, while a single banner gets
            // 360.
            if (bannersCount > 1 && configurationContainer.Configuration.IsBannersMarginEnabled)
            {
                bannerWidth = Math.Min(bannerLayoutData.BannerMaxTileWidth - bannerLayoutData.BannerTileMargin, screenDimensionsManager.ScreenWidthDIu - bannerLayoutData.BannerTileMargin);
            }
            return bannerWidth;
        }

        protected double CalculateBannerHeight(double bannerWidth)
        {
            // Ratio is width over height, so a width of 344 with a ratio of 2 gives a height of
            // 172.
            return bannerWidth / bannerLayoutData.Ratio;
        }
    }
}
