/*
 * Keeps the regions that the current IP address belongs to in app data, keyed by codename, and
 * uses them to decide whether region-restricted tiles are allowed. After Init subscribes to IP
 * changes, each new address triggers a region lookup. The response handler then runs a callback
 * that replaces the stored regions and publishes them through WhenRegionChanged, but only when the
 * set of codenames differs. Dispose ends the IP subscription and completes the observable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;

using Dordenor.IpRestriction.Contract.Messages;
using Dordenor.Belberel.Tiles.Denormalization;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;

using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.Portable.Data;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class RegionManager : IRegionManager, IDisposable
    {
        private readonly IAppDataContainer<BelberelSdkAppData> appDataContainer;
        private readonly IIpAddressMonitorService ipAddressMonitorService;
        private readonly IIpRegionApiService ipRegionApiService;
        private readonly IResponseHandler responseHandler;
        /// <summary>
        /// Subscribers receive only region changes published after they subscribe. No current value
        /// is replayed.
        /// </summary>
        private readonly Subject<Dictionary<string, RegionResult>> whenRegionChanged = new Subject<Dictionary<string, RegionResult>>();
        private bool isDisposed = false;
        private IDisposable ipChangedSubscription;

        public RegionManager(IIpRegionApiService ipRegionApiService,
                             IIpAddressMonitorService ipAddressMonitorService,
                             IResponseHandler responseHandler,
                             IAppDataContainer<BelberelSdkAppData> appDataContainer)
        {
            this.ipRegionApiService = ipRegionApiService;
            this.ipAddressMonitorService = ipAddressMonitorService;
            this.responseHandler = responseHandler;
            this.appDataContainer = appDataContainer;
        }

        public void Init()
        {
            // Dropping the previous subscription first means calling Init again does not attach a
            // second handler.
            ipChangedSubscription?.Dispose();
            ipChangedSubscription = ipAddressMonitorService.WhenIpChanged.Subscribe(WhenIpChanged);
        }

        public IObservable<Dictionary<string, RegionResult>> WhenRegionChanged => whenRegionChanged;

        public void ClearRegions()
        {
            // Empties the stored dictionary in place, so anyone holding that instance sees it
            // become empty.
            appDataContainer.Data.Regions.Clear();
        }

        public void UpdateRegions(List<RegionResult> regions)
        {
            if (regions == null)
            {
                return;
            }

            // Replaces the stored dictionary with a new instance. A null list leaves the old
            // regions untouched. ToDictionary throws if two regions share a codename.
            appDataContainer.Data.Regions = regions.ToDictionary(r => r.Codename, r => r);
        }

        public bool IsRegionAllowed(List<TileRegionRestriction> tileRestrictions)
        {
            // Allowed when at least one restriction's codename is a stored region. For example,
            // restrictions [A, B] with stored {B} give true. An empty restriction list gives
            // false.
            return tileRestrictions.Any(t => appDataContainer.Data.Regions.ContainsKey(t.Codename));
        }

        /// <summary>
        /// Runs for each IP change: it looks up the regions for the new address, then lets the
        /// response handler decide whether the update callback runs.
        /// </summary>
        private async void WhenIpChanged(IpChangedData changedData)
        {
            var result = await ipRegionApiService.GetRegionsForIpAddressAsync(new GetRegionsForIpAddressArgs() { IpAddress = changedData.NewIp });
            await responseHandler.HandleAsync(result, () =>
            {
                var newRegions = result.ApiResponse.Regions;
                var oldRegions = appDataContainer.Data.Regions;
                // Same count and every new codename already stored means the same set, so nothing
                // is published. For example, old {A, B} and new [B, A] is skipped, while new [A,
                // C] triggers an update.
                if (newRegions.Count == oldRegions.Count && newRegions.All(n => oldRegions.ContainsKey(n.Codename)))
                {
                    return;
                }

                UpdateRegions(newRegions);
                // Publishes the dictionary UpdateRegions just stored, not the raw response list.
                whenRegionChanged.OnNext(appDataContainer.Data.Regions);
            });
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The isDisposed flag makes repeated Dispose calls no-ops. Subscribers get OnCompleted
        /// before the subject is disposed.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (isDisposed)
            {
                return;
            }

            if (disposing)
            {
                ipChangedSubscription?.Dispose();
                whenRegionChanged.OnCompleted();
                whenRegionChanged.Dispose();
            }

            isDisposed = true;
        }
    }
}
