/*
 * Page keys the pages manager registers and the pages it builds or takes from the page cache.
 */
using System.Threading.Tasks;
using Dordenor.Sdk.XF.Pages;
using Dordenor.Sdk.XF.Services.Implementations;
using Jaldavel.Tests.XF.Pages;
using Xamarin.Forms;
using Xunit;

namespace Jaldavel.Tests.XF.Pages
{
    public class SettingsPage : ContentPage
    {
    }

    public class ChannelsPortraitPage : ContentPage
    {
    }

    public class ChannelsLandscapePage : ContentPage
    {
    }

    public class DetailPage : BaseContentPage
    {
        public DetailPage()
        {
        }

        public DetailPage(object parameter)
        {
        }
    }
}

namespace Jaldavel.Tests.XF
{
    public class NotAPage : ContentPage
    {
    }

    public class XFPagesManagerTests
    {
        [Fact]
        public void RegisterPages_KeysPagesByNameWithoutPageAndPhoneOrientation()
        {
            Device.SetIdiom(TargetIdiom.Phone);
            var pagesManager = new PagesManager(new PageCacheProvider());

            pagesManager.RegisterPages(typeof(SettingsPage).Assembly);

            Assert.Equal(typeof(SettingsPage), pagesManager.Pages["Settings"]);
            Assert.Equal(typeof(ChannelsPortraitPage), pagesManager.Pages["Channels"]);
            Assert.Equal(typeof(ChannelsLandscapePage), pagesManager.Pages["ChannelsLandscape"]);
            Assert.DoesNotContain(pagesManager.Pages, kv => kv.Value == typeof(NotAPage));
        }

        [Fact]
        public async Task GetInstanceAsync_GivesCachedPageForSameKeyAndParameter()
        {
            var pageCacheProvider = new PageCacheProvider();
            var pagesManager = new PagesManager(pageCacheProvider);
            pagesManager.RegisterPages(typeof(DetailPage).Assembly);

            var first = await pagesManager.GetInstanceAsync<DetailPage>(7);
            await pageCacheProvider.StoreAsync((ICacheablePage)first);

            var again = await pagesManager.GetInstanceAsync<DetailPage>(7);
            var other = await pagesManager.GetInstanceAsync<DetailPage>(8);

            Assert.Equal("Detail", ((ICacheablePage)first).PageKey);
            Assert.Same(first, again);
            Assert.NotSame(first, other);
            Assert.Equal(8, ((ICacheablePage)other).PageParameter);
        }
    }
}
