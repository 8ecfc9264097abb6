/*
 * Wraps a cacheable page and its key in a CachedPageItem; the overload without a key passes
 * string.Empty.
 */
using Dordenor.Sdk.XF.Pages;

namespace Dordenor.Sdk.XF.Extensions
{
    public static class CacheablePageExtensions
    {
        public static CachedPageItem ToCacheItem(this ICacheablePage page, string key)
        {
            return new CachedPageItem(key, page);
        }

        public static CachedPageItem ToCacheItem(this ICacheablePage page)
        {
            return page.ToCacheItem(string.Empty);
        }
    }
}
