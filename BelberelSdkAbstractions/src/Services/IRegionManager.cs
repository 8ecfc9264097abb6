/*
 * Declares region tracking: initialising, clearing and replacing the region list, an observable of
 * regions keyed by string, and a check of a tile's region restrictions.
 */
using System;
using System.Collections.Generic;
using Dordenor.Belberel.Tiles.Denormalization;
using Dordenor.IpRestriction.Contract.Messages;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IRegionManager
    {
        void Init();
        IObservable<Dictionary<string, RegionResult>> WhenRegionChanged { get; }
        void ClearRegions();
        void UpdateRegions(List<RegionResult> regions);
        bool IsRegionAllowed(List<TileRegionRestriction> tileRestrictions);
    }
}
