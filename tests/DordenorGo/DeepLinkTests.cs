/*
 * Links opened while the app runs, as Android hands them to the running activity: a title's link opens that title's
 * asset page, which plays it; a link naming a page type of the page configuration opens that page with its parameter;
 * a link naming nothing known leaves the page in front.
 */
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Autofac;
using Autofac.Features.Indexed;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.XF.Services;
using Dordenor.Sdk.XF.Services;
using DordenorGo.Sdk.Abstractions.Infrastructure;
using DordenorGo.Sdk.XF.Pages;
using Jaldavel.Tests.Start;
using Xamarin.Forms;
using Xunit;

namespace Jaldavel.Tests.DordenorGo
{
    [Collection("AppStart")]
    public class DeepLinkTests
    {
        [Fact]
        public async Task LinkOpensItsPageAndUnknownLinkLeavesThePage()
        {
            var started = await StartedApp.Current;
            var front = started.FrontPage;

            OpenLink(started, "pl.dordenor.trwamtv://nowhere?id=104");
            Assert.Same(front, started.FrontPage);

            OpenLink(started, "pl.dordenor.trwamtv://vod?id=104");
            try
            {
                Assert.True(await Eventually.Holds(() => started.FrontPage is AssetPage page && page.Title == "Little Fox"));
                var player = started.Container.Resolve<IPlayerManagerServiceXf>();
                Assert.True(await Eventually.Holds(() => player.PlayerScopeIsLife && player.Resolve<IPlayerLogic>().IsPlaying));
            }
            finally
            {
                await PlaybackTests.LeaveAsync(started);
            }

            var pagesConfig = started.Container.Resolve<IIndex<string, IPagesConfig>>()["Guest"];
            pagesConfig.PageTypesMap["Linked"] = (typeof(LinkedPage), "configured");
            try
            {
                OpenLink(started, "pl.dordenor.trwamtv://linked?id=7");
                Assert.True(await Eventually.Holds(() => started.FrontPage is LinkedPage));
                Assert.Equal("configured", ((LinkedPage)started.FrontPage).Parameter);
            }
            finally
            {
                pagesConfig.PageTypesMap.Remove("Linked");
                using (var scope = started.Container.BeginLifetimeScope())
                {
                    await scope.Resolve<INavigationService>().GoBackAsync();
                }
            }

            Assert.Same(front, started.FrontPage);
        }

        private static void OpenLink(StartedApp started, string link) =>
            new Instrumentation().CallActivityOnNewIntent(started.Activity, new Intent(Intent.ActionView, Android.Net.Uri.Parse(link)));

        public class LinkedPage : ContentPage
        {
            public LinkedPage(object parameter)
            {
                this.Parameter = parameter;
            }

            public object Parameter { get; }
        }
    }
}
