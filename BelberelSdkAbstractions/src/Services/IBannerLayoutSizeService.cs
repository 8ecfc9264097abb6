/*
 * Computes banner and banner image sizes from a slot result and the number of banners.
 */
using Dordenor.Video.Banners.Contracts.Messages;
using Belberel.Sdk.Abstractions.Data;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IBannerLayoutSizeService
    {
        Size GetBannerSize(SlotResult slotResult, int bannersCount);

        Size GetBannerImageSize(SlotResult slotResult, int bannersCount);
    }
}
