/*
 * Adds no members to CacheObject; it only gives its fields a separate type.
 */
namespace Dordenor.Sdk.Portable.Data
{
    public class TileCacheObject : CacheObject
    {
    }
}
