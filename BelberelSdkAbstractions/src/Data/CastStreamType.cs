/*
 * Cast stream kinds: None 0, Buffered 1, Live 2.
 */
namespace Belberel.Sdk.Abstractions.Data
{
    public enum CastStreamType
    {
        None,
        Buffered,
        Live
    }
}
