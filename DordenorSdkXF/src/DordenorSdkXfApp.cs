/*
 * Deep links are held back until the app reports it has loaded, then handed to a navigation
 * service. A link is stored in DeepLinkManager; if the app is not loaded yet,
 * HandleDeepLinkNavigation subscribes to AppLoaded, which RaiseAppLoadedAsync fires once after
 * setting IsAppLoaded. The static semaphore makes the check-and-subscribe and the check-and-set
 * take turns, so every link either subscribes before the flag flips or sees it already set.
 * Derived apps must call RaiseAppLoadedAsync when ready and may override LoadResources, which runs
 * on every resume. The constructor hooks process-wide exception events for console logging and
 * crash reports.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;


namespace Dordenor.Sdk.XF
{
    using Autofac;
    using Dordenor.Sdk.Abstractions.Definitions;
    using Dordenor.Sdk.Abstractions.Services;
    using Dordenor.Sdk.Portable.Extensions;
    using Dordenor.Sdk.Portable.Infrastructure;
    using Dordenor.Sdk.Portable.Sentry.Data;
    using Dordenor.Sdk.XF.Services.Implementations;
    using Xamarin.Forms;

    public class DordenorSdkXfApp : Application, IDeepLinkHandler
    {
        /// <summary>
        /// Static, so one semaphore is shared by every instance and by subclasses; with a count of
        /// 1, only one caller holds it at a time.
        /// </summary>
        protected static SemaphoreSlim semaphore = new SemaphoreSlim(1, 1);
        private static readonly object isAppLoadedPadlock = new object();
        /// <summary>
        /// In the shown code this only changes from false to true, through RaiseAppLoadedAsync.
        /// </summary>
        private bool isAppLoaded = false;

        public DordenorSdkXfApp()
        {
            AppDomain.CurrentDomain.UnhandledException += HandleUnhandledException;
            TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;
        }

        public event EventHandler AppLoaded;

        public bool IsAppLoaded
        {
            get
            {
                var isAppLoadedField = false;

                lock (isAppLoadedPadlock) { isAppLoadedField = this.isAppLoaded; }

                return isAppLoadedField;
            }

            set
            {
                // Returning early on an unchanged value means PropertyChanged fires only on a real
                // change.
                if (this.isAppLoaded == value)
                {
                    return;
                }

                lock (isAppLoadedPadlock)
                {
                    this.isAppLoaded = value;
                    this.OnPropertyChanged(nameof(this.IsAppLoaded));
                }
            }
        }

        protected override async void OnAppLinkRequestReceived(Uri uri)
        {
            // The link is registered before waiting, so HandleDeepLinkNavigation finds it
            // whichever branch runs.
            DeepLinkManager.Instance.RegisterLink(uri);

            await semaphore.WaitAsync();

            if (this.IsAppLoaded)
            {
                // Released before navigating, so the semaphore is not held for the whole
                // navigation.
                semaphore.Release();
                this.HandleDeepLinkNavigation(this, EventArgs.Empty);
            }
            else
            {
                // Subscribing before the release means RaiseAppLoadedAsync cannot set the flag in
                // between, so the coming AppLoaded event picks up this link.
                this.AppLoaded += this.HandleDeepLinkNavigation;
                semaphore.Release();
            }
        }

        /// <summary>
        /// After the first call, later calls return early, so AppLoaded fires at most once per
        /// instance.
        /// </summary>
        protected virtual async Task RaiseAppLoadedAsync()
        {
            await semaphore.WaitAsync();

            //without this check HandleDeepLinkNavigation executed 2 times at iOS
            if (this.IsAppLoaded)
            {
                semaphore.Release();
                return;
            }
            this.IsAppLoaded = true;
            semaphore.Release();

            // Fired outside the semaphore; a link arriving now sees IsAppLoaded as true and
            // navigates directly.
            this.AppLoaded?.Invoke(this, EventArgs.Empty);
        }

        protected virtual async void HandleDeepLinkNavigation(object sender, EventArgs e)
        {
            // Unsubscribing first makes each subscription run once. Removing a handler that is not
            // attached does nothing, so the direct call path is unaffected.
            this.AppLoaded -= this.HandleDeepLinkNavigation;

            var deepLinkData = DeepLinkManager.Instance.GetDeepLink();

            if (deepLinkData != null)
            {
                // Each navigation gets its own lifetime scope, which is disposed after the await;
                // the service is resolved optionally.
                using (var scope = AppContainer.Container.BeginLifetimeScope())
                {
                    var deepLinkNavigationService = scope.ResolveOptional<IDeepLinkNavigationService>();
                    
                    if (deepLinkNavigationService != null)
                    {
                        await deepLinkNavigationService.NavigateToAsync(deepLinkData);
                    }
                }
            }
        }

        void IDeepLinkHandler.OnDeepLinkReceived(Uri uri)
        {
            // Only iOS forwards links here; on other platforms the call does nothing.
            if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                this.OnAppLinkRequestReceived(uri);
            }
        }

        protected override void OnResume()
        {
            //loaded at OnResume and not at OnAppLinkRequestReceived when the correct lang not yet loaded
            this.LoadResources();
            base.OnResume();
        }

        /// <summary>
        /// Empty by default; called from OnResume before base.OnResume.
        /// </summary>
        protected virtual void LoadResources()
        {
        }

        protected void LoadResourcesInternal(params ResourceDictionary[] resourceDictionaries)
        {
            // An empty array returns without touching Resources.
            if (!resourceDictionaries.Any()) return;

            foreach (var dictionary in resourceDictionaries)
            {
                foreach (var keyValuePair in dictionary)
                {
                    // Later dictionaries overwrite earlier ones and existing app resources with
                    // the same key; if two dictionaries both define "Primary", the last one passed
                    // wins.
                    Resources[keyValuePair.Key] = keyValuePair.Value;
                }
            }
        }

        protected virtual void HandleUnhandledException(object sender, UnhandledExceptionEventArgs args)
        {
            // ExceptionObject may not be an Exception; then the messages print blank and nothing
            // is sent.
            var exception = args.ExceptionObject as Exception;

            Console.WriteLine("=== Dordenor.Sdk.XF Exception: " + exception?.Message);
            Console.WriteLine("=== Dordenor.Sdk.XF StackTrace: " + exception?.StackTrace);

            exception?.SendToSentry(ErrorLevel.Fatal);
        }

        protected virtual void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            Console.WriteLine("=== Dordenor.Sdk.XF.Droid UnobservedTaskException: " + e.Exception?.Message);
            Console.WriteLine("=== Dordenor.Sdk.XF.Droid StackTrace: " + e.Exception?.StackTrace);

            // Unobserved task faults are reported at Error level, unlike the Fatal level used for
            // unhandled exceptions.
            e.Exception?.SendToSentry(ErrorLevel.Error);
        }
    }
}
