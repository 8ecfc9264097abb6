/*
 * The app: shows the loading page, starts the SDK with every module (the app's own last) and the start actions,
 * reports it has loaded, and hands sleep and resume to the state manager.
 */
using System;
using Autofac;
using Belberel.Sdk.Portable.AppStart;
using Belberel.Sdk.XF.AppStart;
using Dordenor.Sdk.Abstractions.AppStart;
using Dordenor.Sdk.Portable.AppStart;
using Dordenor.Sdk.Portable.Infrastructure;
using Dordenor.Sdk.XF;
using Dordenor.Sdk.XF.AppStart;
using Dordenor.Sdk.XF.Utils;
using DordenorGo.Sdk.XF.AppStart;
using Jaldavel.Mobile.AppStart;
using Jaldavel.Mobile.Pages;
using Xamarin.Forms;

namespace Jaldavel.Mobile
{
    public class JaldavelApp : DordenorSdkXfApp
    {
        public JaldavelApp()
        {
            this.MainPage = Device.RuntimePlatform == Device.Android ? (Page)new LoadingAndroidPage() : new LoadingIosPage();
        }

        protected override async void OnStart()
        {
            base.OnStart();

            var appSettings = new JaldavelAppSettings();
            appSettings.UpdateApiHost(Environment.GetEnvironmentVariable("JALDAVEL_API_HOST"));
            appSettings.Dsn = Environment.GetEnvironmentVariable("JALDAVEL_SENTRY_DSN") ?? appSettings.Dsn;
            appSettings.OneSignalAppId = Environment.GetEnvironmentVariable("JALDAVEL_ONESIGNAL_APP_ID") ?? appSettings.OneSignalAppId;
            appSettings.CapSecretKey = Environment.GetEnvironmentVariable("JALDAVEL_CAP_SECRET_KEY") ?? appSettings.CapSecretKey;
            DirectionUtil.AppSettings = appSettings;

            var bootstrap = new BootstrapXF();
            await bootstrap.ConfigureEngineAsync(
                appSettings,
                new DordenorSdkPortableModule(),
                new DordenorSdkXfModule(),
                new BelberelSdkPortableModule(),
                new BelberelSdkXfModule(),
                new IgoSdkModule(),
                new JaldavelModule());
            bootstrap.ConfigureTiles(new BelberelSdkTilesProfile());

            using (var scope = AppContainer.Container.BeginLifetimeScope())
            {
                await scope.Resolve<IStartActions>().SetupAsync(bootstrap);
            }

            await this.RaiseAppLoadedAsync();
        }

        protected override void OnSleep()
        {
            StateManager.OnSleep();
            base.OnSleep();
        }

        protected override async void OnResume()
        {
            base.OnResume();
            await StateManager.OnResumeAsync();
        }
    }
}
