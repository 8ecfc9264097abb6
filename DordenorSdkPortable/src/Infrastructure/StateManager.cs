/*
 * Tracks app sleep and resume state for the whole app through static members. InitStateManager
 * resolves an optional platform state manager and a connection state manager from the container;
 * if the container is null, both stay null and the lifecycle methods skip them. OnSleep and
 * OnResumeAsync update a lock-guarded flag, log a breadcrumb, notify the platform manager, and
 * raise AppPaused or AppResumed last. On resume, the code first waits for enough network access
 * and then runs one-shot resume callbacks.
 */
using Autofac;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Sentry.Data;
using Dordenor.Sdk.Portable.Sentry.Utilities;
using Dordenor.Sdk.Portable.Services;
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Dordenor.Sdk.Portable.Infrastructure
{
    public static class StateManager
    {
        private static IStatePlatformManager statePlatformManager;
        private static IConnectionStateManager connectionStateManager;
        private static bool isSleeping = false;
        private static readonly object locker = new object();

        public static event Action AppResumed;
        public static event Action AppPaused;

        public static Func<Task> OnResumeActionAsync { get; set; }

        public static Action OnResumeAction { get; set; }

        /// <summary>
        /// This initialization method should only be called inside the platform main application initialization
        /// For example: Forms.Init
        /// WRONG, don't call: { Dordenor.Sdk.Demo.iOS.AppDelegate : FinishedLaunching }
        /// CORRECT: { Dordenor.Sdk.Demo.iOS.AppDelegate : LaunchApp }
        /// </summary>
        public static void InitStateManager()
        {
            if (AppContainer.Container != null)
            {
                using (var scope = AppContainer.Container.BeginLifetimeScope())
                {
                    statePlatformManager = scope.ResolveOptional<IStatePlatformManager>();
                    // Unlike ResolveOptional above, Resolve throws when no connection state
                    // manager is registered.
                    connectionStateManager = scope.Resolve<IConnectionStateManager>();
                }
            }
        }

        public static bool IsSleeping
        {
            get
            {
                lock (locker)
                {
                    return isSleeping;
                }
            }

            set
            {
                lock (locker)
                {
                    isSleeping = value;
                }
            }
        }

        public static void OnSleep()
        {
            IsSleeping = true;
            BreadcrumbUtil.LogBreadcrumb(new Breadcrumb("app.sleep"));
            statePlatformManager?.OnSleep();
            AppPaused?.Invoke();
        }

        public static async Task OnResumeAsync()
        {
            IsSleeping = false;
            BreadcrumbUtil.LogBreadcrumb(new Breadcrumb("app.resume"));
            if (connectionStateManager != null)
            {
                await connectionStateManager.CheckInternetConnectionAsync();
                // StartWith emits the current access first, so this completes at once when the
                // device already has enough access. Otherwise it waits for the first change that
                // reaches DesiredNetworkAccess, comparing NetworkAccess values by enum order.
                await
                    connectionStateManager
                        .WhenConnectivityChanged
                        .StartWith(Connectivity.NetworkAccess)
                        .FirstOrDefaultAsync(x => x >= connectionStateManager.DesiredNetworkAccess);
            }
            if (OnResumeActionAsync != null)
            {
                await OnResumeActionAsync();
                // The callback is cleared only after it finishes, so each assignment runs once. If
                // it throws, it stays set and the steps below are skipped.
                OnResumeActionAsync = null;
            }
            if (OnResumeAction != null)
            {
                OnResumeAction.Invoke();
                // The sync callback runs after the async one and is likewise cleared, so it also
                // fires only once per assignment.
                OnResumeAction = null;
            }
            statePlatformManager?.OnResume();
            AppResumed?.Invoke();
        }
    }
}
