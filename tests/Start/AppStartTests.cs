/*
 * The app's start the way the Android host runs it, against the backend stand-in: the loading page gives way to the
 * collection page with the backend's VODs, and what the bootstrap call learnt reaches the SDK's shared app data.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Belberel.Sdk.Portable.Data;
using Dordenor.Go.Contracts.Messages;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Infrastructure;
using Dordenor.Sdk.Portable.Services.Implementations;
using Dordenor.Sdk.XF;
using DordenorGo.Sdk.XF.Pages;
using Jaldavel.Mobile.Pages;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xunit;

namespace Jaldavel.Tests.Start
{
    [Collection("AppStart")]
    public class AppStartTests
    {
        [Fact]
        public async Task LoadingPageGivesWayToCollectionOfBackendVods()
        {
            var started = await StartedApp.Current;
            var app = started.App;

            Assert.IsType<LoadingAndroidPage>(started.Activity.PagesShown.First());
            Assert.True(app.IsAppLoaded);
            var page = Assert.IsType<CollectionPage>(((NavigationPage)app.MainPage).CurrentPage);
            await page.Loading;
            Assert.Equal(
                Data("vods.json")["Vods"].Select(v => (string)v["Codename"]).OrderBy(c => c),
                page.Tiles.Select(t => t.Codename).OrderBy(c => c));
        }

        [Fact]
        public async Task BootstrapSentryLevelReachesSdkAppData()
        {
            await StartedApp.Current;
            var setting = (string)Data("settings.json")["Dordenor.Go.Mobile.SentryLevel"];
            var expected = Enum.TryParse(setting, out SentryLevelLogging level) ? level : new DordenorSdkAppData().SentryLevelLogging;

            using (var scope = AppContainer.Container.BeginLifetimeScope())
            {
                var dordenorData = scope.Resolve<IAppDataContainer<DordenorSdkAppData>>().Data;

                Assert.Same(scope.Resolve<IAppDataContainer<BelberelSdkAppData>>().Data, dordenorData);
                Assert.Equal(expected, dordenorData.SentryLevelLogging);
            }
        }

        private static JObject Data(string file) => JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", file)));
    }
}
