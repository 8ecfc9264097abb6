/*
 * Asset timing and kind; Live is an alias that shares EpgLive's value, 1.
 */
namespace Belberel.Sdk.Abstractions.Data
{
    public enum AssetType
    {
        EpgPast,
        EpgLive,
        EpgFuture,
        Vod,
        Live = EpgLive
    }
}
