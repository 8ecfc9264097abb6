/*
 * Tracks whether the device meets the desired network access and shows a "no internet" alert when
 * it does not. The constructor subscribes to platform connectivity changes, and each change
 * re-reads the connection state and tries to show the alert. InitializeAsync does the first check,
 * marks the manager initialized, and then starts a timer that retries the alert every
 * ShowAlertIntervalSeconds. Three flags gate the alert: it is not shown when connected, when one
 * is already on screen, or before initialization. Dispose tears down both subscriptions.
 */
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Extensions;
using Dordenor.Sdk.Portable.Sentry.Data;
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Dordenor.Sdk.Portable.Services.Implementations
{
    public class ConnectionStateManager : IConnectionStateManager, IDisposable
    {
        /// <summary>
        /// Read only when InitializeAsync subscribes to WhenAlertTimerElapsed, so changing it
        /// afterwards does not alter the running timer.
        /// </summary>
        public double ShowAlertIntervalSeconds { get; set; } = 7;

        protected readonly IDisposable connectivityChangedSubscription;
        protected IDisposable alertTimerElapsedSubscription;
        protected readonly IAlertService alertService;
        protected readonly IConnectivityService connectivityService;
        protected readonly IStringsService stringsService;
        protected readonly AppSettings appSettings;

        /// <summary>
        /// Stays true for as long as the alert is awaited, so timer ticks and connectivity events
        /// arriving meanwhile do not stack a second alert.
        /// </summary>
        protected bool isAlertVisible;

        public ConnectionStateManager(IAlertService alertService,
                                      IConnectivityService connectivityService,
                                      IStringsService stringsService,
                                      AppSettings appSettings)
        {
            this.alertService = alertService;
            this.connectivityService = connectivityService;
            this.stringsService = stringsService;
            this.appSettings = appSettings;

            // The handler ignores the NetworkAccess value carried by the event and re-reads the
            // state through connectivityService; alerts stay suppressed until InitializeAsync has
            // run.
            connectivityChangedSubscription = WhenConnectivityChanged
                .Subscribe(async x => await CheckInternetConnectionAsync());
        }

        private bool isDisposed;
        private bool isInitialized;

        public bool IsConnectedToInternet { get; private set; }

        /// <summary>
        /// Each access builds a new interval sequence; with the default of 7 the first tick comes 7
        /// seconds after subscription, then every 7 seconds.
        /// </summary>
        public IObservable<long> WhenAlertTimerElapsed => Observable.Interval(TimeSpan.FromSeconds(ShowAlertIntervalSeconds));

        /// <summary>
        /// Each subscription attaches its own handler to the static ConnectivityChanged event and
        /// removes it when the subscription is disposed.
        /// </summary>
        public IObservable<NetworkAccess> WhenConnectivityChanged =>
            Observable.FromEventPattern<EventHandler<ConnectivityChangedEventArgs>, ConnectivityChangedEventArgs>(
                                        h => Connectivity.ConnectivityChanged += h,
                                        h => Connectivity.ConnectivityChanged -= h).Select(x => x.EventArgs.NetworkAccess);

        public NetworkAccess DesiredNetworkAccess => connectivityService.DesiredNetworkAccess;

        public async Task InitializeAsync()
        {
            if (isInitialized) return;
            // This check runs before isInitialized is set, so it only records
            // IsConnectedToInternet; the alert call returns at its initialization guard, and the
            // first alert comes from a timer tick or a connectivity change.
            await CheckInternetConnectionAsync();
            isInitialized = true;

            alertTimerElapsedSubscription = WhenAlertTimerElapsed.Subscribe(
                async x => await CheckNetworkAlertVisibilityAsync());
        }

        public async Task CheckInternetConnectionAsync()
        {
            IsConnectedToInternet = connectivityService.IsNetworkConnected;
            if (!IsConnectedToInternet)
            {
                 await CheckNetworkAlertVisibilityAsync();
            }
        }

        public async Task CheckNetworkAlertVisibilityAsync()
        {
            if (IsConnectedToInternet) return;
            if (isAlertVisible) return;
            if (!isInitialized) return;

            if (!isAlertVisible)
            {
                isAlertVisible = true;
                // Awaits until the user dismisses the dialog, so the visibility flag covers the
                // whole time the alert is on screen.
                await alertService.DisplayAlertAsync(string.Empty, stringsService.Format("sdk.noInternetConnection"), stringsService.Format("sdk.tryAgain"));
                isAlertVisible = false;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // Repeated Dispose calls return here and do nothing.
            if (isDisposed) return;

            if (disposing)
            {
                // Null-conditional because the timer subscription exists only after
                // InitializeAsync.
                alertTimerElapsedSubscription?.Dispose();
                connectivityChangedSubscription.Dispose();
            }

            isDisposed = true;
        }
    }
}
