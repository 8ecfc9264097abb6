/*
 * Plain holder of a tile's watching status: permissions, recording state and timing.
 */
using System;
using Belberel.Sdk.Abstractions.Data;

namespace Belberel.Sdk.Abstractions.Models
{
    public class TileWatchingStatus : ITileWatchingStatus
    {
        public bool CanPlay { get; set; }

        public bool IsWatched { get; set; }

        public bool IsPlaySectionVisible { get; set; }

        public bool IsFreeAccess { get; set; }

        public bool IsPpvEnabled { get; set; }

        public bool IsNPvrEnabled { get; set; }

        public bool IsLPvrEnabled { get; set; }

        public bool IsCatchupEnabled { get; set; }

        public bool IsBlackouted { get; set; }

        public bool IsAllowedInPackage { get; set; }

        public bool IsAllowedInRegion { get; set; }

        public bool HasPlayableStream { get; set; }

        public bool IsRecorded { get; set; }

        public bool IsScheduled { get; set; }

        public bool CanRecord { get; set; }

        public RecordingType RecordingType { get; set; }

        public AssetType AssetType { get; set; }

        public bool IsCurrent => Start <= DateTimeOffset.Now && DateTimeOffset.Now < Stop;

        public double Progress { get; set; }

        public double WatchingProgress { get; set; }

        public DateTimeOffset Start { get; set; }

        public DateTimeOffset Stop { get; set; }
    }
}
