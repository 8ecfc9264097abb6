// Stand-in for the backend's Dordenor.Player.Plugins.Abstractions.Data contracts: data shapes with the members the SDKs use.
using System;
using System.Collections.Generic;

namespace Dordenor.Player.Plugins.Abstractions.Data
{
    public class AdPlaybackInfo
    {
        public double Duration { get; set; }

        public double Progress { get; set; }
    }

    public class TrackingMetadata
    {
        public string Codename { get; set; }

        public string Title { get; set; }

        public string ChannelName { get; set; }

        public string Genre { get; set; }

        public string MainGenre { get; set; }

        public string ContentUrl { get; set; }

        public int DurationSeconds { get; set; }

        public DateTimeOffset Start { get; set; }

        public DateTimeOffset Stop { get; set; }

        public bool IsNuragoEnabled { get; set; }

        public TrackingVideoType VideoType { get; set; }
    }

    public enum TrackingVideoType
    {
        ChannelLive,
        ChannelCatchup,
        ChannelCatchupStartOver,
        ZappingThumbnail,
        Vod,
        Tv = ChannelLive,
        VoD = Vod,
        Timeshifted = ChannelCatchup
    }
}
