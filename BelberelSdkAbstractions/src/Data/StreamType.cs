/*
 * Stream kinds: Live 0, Vod 1, Unknown 2, so default(StreamType) is Live, not Unknown.
 */
namespace Belberel.Sdk.Abstractions.Data
{
    public enum StreamType
    {
        Live,
        Vod,
        Unknown
    }
}
