/*
 * The page equality rule the page cache and the page stack rely on: same key and same parameter make one page.
 */
using System.Threading.Tasks;
using Dordenor.Sdk.XF.Pages;
using Dordenor.Sdk.XF.Services.Implementations;
using Xunit;

namespace Jaldavel.Tests.XF
{
    public class XFPageEqualityTests
    {
        private static BaseContentPage Page(string key, object parameter)
        {
            return new BaseContentPage { PageKey = key, PageParameter = parameter };
        }

        [Fact]
        public void CacheablePages_AreEqual_OnlyWithSameKeyAndParameter()
        {
            ICacheablePage page = Page("Detail", 7);

            Assert.True(page.Equals(Page("Detail", 7)));
            Assert.False(page.Equals(Page("Detail", 8)));
            Assert.False(page.Equals(Page("Vod", 7)));
            Assert.False(page.Equals(Page("Detail", "7")));
            Assert.True(Page("Home", null).Equals(Page("Home", null)));
        }

        [Fact]
        public async Task PageCacheProvider_FindsPageByKeyAndParameter_AndKeepsOneEntryPerPage()
        {
            var cache = new PageCacheProvider();
            var page = Page("Detail", 7);

            await cache.StoreAsync(page);
            await cache.StoreAsync(Page("Detail", 7));

            Assert.True(page.IsCached);
            Assert.Same(page, await cache.LoadAsync("Detail", 7));
            Assert.Null(await cache.LoadAsync("Detail", 8));

            await cache.RemoveAsync(Page("Detail", 7));

            Assert.False(page.IsCached);
            Assert.Null(await cache.LoadAsync("Detail", 7));
        }
    }
}
