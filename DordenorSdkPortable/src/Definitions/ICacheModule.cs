/*
 * Contract for types that hand out a CacheObject through GetCacheObject.
 */
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Portable.Data;
namespace Dordenor.Sdk.Portable.Definitions
{
    public interface ICacheModule
    {
        CacheObject GetCacheObject();
    }
}
