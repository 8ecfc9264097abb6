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

    public class AdvertEventData
    {
        public AdvertEventType EventType { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public int? AdPosition { get; set; }

        public int? TotalAds { get; set; }
    }

    public enum AdvertEventType
    {
        AdStarted,
        AdInfo,
        AdPaused,
        AdResumed,
        Progress,
        PlaybackStarted,
        PlaybackEnded,
        ContentPauseRequested,
        ContentResumeRequested
    }

    public class NuragoTrackerConfiguration : Services.ITrackerConfiguration
    {
        public string UserId { get; set; }

        public bool IsLoggingEnabled { get; set; }

        public string PlayerId { get; set; }

        public string ConfigUrl { get; set; }

        public string MediaId { get; set; }

        public string DeviceId { get; set; }

        public int StartTimeMinutesMargin { get; set; }

        public Dictionary<TrackingVideoType, string> ClipTypesMappings { get; set; }
    }

    public class YouboraTrackerConfiguration : Services.ITrackerConfiguration
    {
        public string UserId { get; set; }

        public bool IsLoggingEnabled { get; set; }

        public string AccountCode { get; set; }
    }
}
