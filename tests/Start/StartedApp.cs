/*
 * The one start of the app that the tests share: the backend stand-in and the app started as the host program
 * starts it (stubs/Host AndroidSystem) on a fresh install (no files folder left from an earlier run), waited for until
 * it reports loaded. Tests that use it join the AppStart collection, so they run one at a time, and leave the app as
 * they found it.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Backend;
using Dordenor.Sdk.Portable.Infrastructure;
using Dordenor.Sdk.XF;
using Host;
using Jaldavel.Mobile.Droid;
using Xamarin.Forms;
using Xunit;

namespace Jaldavel.Tests.Start
{
    [CollectionDefinition("AppStart", DisableParallelization = true)]
    public class AppStartCollection
    {
    }

    public sealed class StartedApp
    {
        private static readonly Lazy<Task<StartedApp>> Started = new Lazy<Task<StartedApp>>(StartAsync);

        private StartedApp(BackendServer backend)
        {
            this.Backend = backend;
        }

        public static Task<StartedApp> Current => Started.Value;

        public BackendServer Backend { get; }

        public MainActivity Activity { get; private set; }

        public DordenorSdkXfApp App => (DordenorSdkXfApp)Xamarin.Forms.Application.Current;

        public IContainer Container => AppContainer.Container;

        // The page in front, as the user sees it.
        public Page FrontPage => this.Activity.PagesShown.LastOrDefault();

        private static async Task<StartedApp> StartAsync()
        {
            var files = Path.Combine(AppContext.BaseDirectory, "files");
            if (Directory.Exists(files))
            {
                Directory.Delete(files, true);
            }

            var started = new StartedApp(AndroidSystem.StartBackend());
            await started.RestartAsync();
            return started;
        }

        // Starts the app again on the files that it keeps, as a user does after closing it, and waits until it is loaded.
        public async Task RestartAsync()
        {
            this.Activity = AndroidSystem.Launch();
            for (var i = 0; i < 300 && !this.App.IsAppLoaded; i++)
            {
                await Task.Delay(100);
            }
        }
    }
}
