/*
 * Cache entry type under which the EPG data (days, channels, programmes) is stored.
 */
using Dordenor.Sdk.Portable.Data;

namespace Belberel.Sdk.Portable.Data
{
    public class EpgCacheObject : CacheObject
    {
    }
}
