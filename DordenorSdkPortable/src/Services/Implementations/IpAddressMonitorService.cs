/*
 * Watches the device's public IP and publishes old and new values when it changes. Init does
 * nothing unless ICheckMyIpService is initialised correctly. Otherwise it starts three triggers
 * for CheckIpChangeAsync: a recurring timer skipped while the app is sleeping, every connectivity
 * change, and one check scheduled 20 seconds later. The check stores the latest address in
 * CurrentIp under a lock and raises WhenIpChanged only when a known address is replaced. Dispose
 * ends both subscriptions and completes the stream.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Infrastructure;

namespace Dordenor.Sdk.Portable.Services.Implementations
{
    public class IpAddressMonitorService : IIpAddressMonitorService, IDisposable
    {
        /// <summary>
        /// Fallback interval in seconds passed to GetSetting; 600 seconds is ten minutes.
        /// </summary>
        private const int DefaultIpChechkFrequency = 600;
        private readonly ISettingsManager settingsManager;
        private readonly ICheckMyIpService checkMyIpService;
        private readonly IConnectionStateManager connectionStateManager;
        private readonly ITaskManager taskManager;
        private IObservable<long> ipCheckTimerElapsed;
        protected IDisposable ipChecktimerElapsedSubscription;
        private IDisposable connectivityChangedSubscription;
        private bool isDisposed;

        private readonly object locker = new object();

        private readonly Subject<IpChangedData> whenIpChanged = new Subject<IpChangedData>();

        public IpAddressMonitorService(ISettingsManager settingsManager, ICheckMyIpService checkMyIpService, IConnectionStateManager connectionStateManager, ITaskManager taskManager)
        {
            this.settingsManager = settingsManager;
            this.checkMyIpService = checkMyIpService;
            this.connectionStateManager = connectionStateManager;
            this.taskManager = taskManager;
        }

        public IObservable<IpChangedData> WhenIpChanged => this.whenIpChanged;

        public string CurrentIp { get; set; }

        public void Init()
        {
            if (!this.checkMyIpService.IsInitializedCorrectly)
            {
                return;
            }

            // Observable.Interval starts ticking only when subscribed below, and its first tick
            // comes one full interval after that.
            this.ipCheckTimerElapsed = Observable.Interval(TimeSpan.FromSeconds(this.settingsManager.GetSetting<int>("Belberel.IpRestriction.Common.Config.IpCheckFrequency", DefaultIpChechkFrequency)));

            this.connectivityChangedSubscription = this.connectionStateManager.WhenConnectivityChanged.Subscribe(
                async x =>
                {
                    await this.CheckIpChangeAsync().ConfigureAwait(false);
                });

            // Ticks that arrive while StateManager.IsSleeping is true are dropped, not delayed, so
            // the next check waits for the following tick.
            this.ipChecktimerElapsedSubscription = this.ipCheckTimerElapsed.Where(x => !StateManager.IsSleeping).Subscribe(
                async x =>
                {
                    await this.CheckIpChangeAsync().ConfigureAwait(false);
                });

            // wait for 20 seconds for ip restriction message before first ip check
            this.taskManager.Schedule(DateTimeOffset.Now.AddSeconds(20), this.CheckIpChangeAsync);
        }

        private async Task CheckIpChangeAsync()
        {
            // The service call runs outside the lock, and only the comparison and update are
            // serialized. Two overlapping checks that get the same new address therefore raise a
            // single event.
            CheckMyIpResult ipResult = await this.checkMyIpService.GetMyIpAsync();

            lock (locker)
            {
                // Example: with CurrentIp null and result A, CurrentIp becomes A and no event
                // fires, because there is no old address. A later result B sets CurrentIp to B and
                // sends Old A, New B. A null result or a blank address leaves CurrentIp unchanged.
                if (!string.IsNullOrWhiteSpace(ipResult?.IpAddress) && this.CurrentIp != ipResult.IpAddress)
                {
                    string oldIp = this.CurrentIp;
                    this.CurrentIp = ipResult.IpAddress;
                    if (!string.IsNullOrWhiteSpace(oldIp))
                    {
                        this.whenIpChanged.OnNext(new IpChangedData {OldIp = oldIp, NewIp = this.CurrentIp});
                    }
                }
            }
        }

        #region IDisposable implementation
        
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
	        if (this.isDisposed)
	        {
		        return;
	        }
			
            if (disposing)
            {
                this.ipChecktimerElapsedSubscription?.Dispose();
                this.connectivityChangedSubscription?.Dispose();

                // Completing before disposing lets subscribers receive OnCompleted.
                this.whenIpChanged.OnCompleted();
                this.whenIpChanged.Dispose();
            }

            this.isDisposed = true;
        }
        #endregion
    }
}
