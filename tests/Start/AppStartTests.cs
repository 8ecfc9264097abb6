/*
 * The app's start the way the Android host runs it, against the backend stand-in: the loading page gives way to the
 * collection page with the backend's VODs, and what the bootstrap call learnt reaches the SDK's shared app data.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Runtime;
using Autofac;
using Backend;
using Belberel.Sdk.Portable.Data;
using Dordenor.Go.Contracts.Messages;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Infrastructure;
using Dordenor.Sdk.Portable.Services.Implementations;
using Dordenor.Sdk.XF;
using DordenorGo.Sdk.XF.Pages;
using Jaldavel.Mobile.Droid;
using Jaldavel.Mobile.Pages;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xunit;

namespace Jaldavel.Tests.Start
{
    [CollectionDefinition("AppStart", DisableParallelization = true)]
    public class AppStartCollection
    {
    }

    [Collection("AppStart")]
    public class AppStartTests
    {
        private static readonly Lazy<Task<(Page FirstPage, DordenorSdkXfApp App)>> Started =
            new Lazy<Task<(Page, DordenorSdkXfApp)>>(StartAsync);

        [Fact]
        public async Task LoadingPageGivesWayToCollectionOfBackendVods()
        {
            var (firstPage, app) = await Started.Value;

            Assert.IsType<LoadingAndroidPage>(firstPage);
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
            await Started.Value;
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

        private static async Task<(Page, DordenorSdkXfApp)> StartAsync()
        {
            var backend = BackendServer.Start(0);
            Environment.SetEnvironmentVariable("JALDAVEL_API_HOST", backend.BaseUrl);
            var instrumentation = new Instrumentation();
            instrumentation.CallApplicationOnCreate(new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer));
            var activity = new MainActivity();
            instrumentation.CallActivityOnCreate(activity, null);
            var app = (DordenorSdkXfApp)Xamarin.Forms.Application.Current;
            var firstPage = app.MainPage;
            instrumentation.CallActivityOnStart(activity);
            instrumentation.CallActivityOnResume(activity);

            for (var i = 0; i < 300 && !app.IsAppLoaded; i++)
            {
                await Task.Delay(100);
            }

            return (firstPage, app);
        }
    }
}
