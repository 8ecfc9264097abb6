/*
 * Explicitly numbered banner content kinds: EpgAsset is 0 and VodAsset is 1.
 */
namespace Belberel.Sdk.Abstractions.Data
{
    public enum BannerContentType
    {
        EpgAsset = 0,
        VodAsset = 1
    }
}
