/*
 * What an acquire-content answer gives the player: DRM license data, the items to play and, for vod-to-live playlists, the default item and refresh time.
 */
using System;
using System.Collections.Generic;
using Dordenor.Video.Contracts;

namespace Belberel.Sdk.Abstractions.Data
{
    public class PlaybackData
    {
        public PlaybackData(DrmSystemType licenseType, string licenseUrl, string customData, bool isPlaylistModeEnabled,
            List<PlaybackItem> playbackItems, PlaybackItem defaultPlaybackItem, DateTimeOffset refreshTime, DateTimeOffset serverTime)
            : this(licenseType, licenseUrl, customData, isPlaylistModeEnabled, playbackItems, (string)null)
        {
            DefaultPlaybackItem = defaultPlaybackItem;
            RefreshTime = refreshTime == default ? (DateTimeOffset?)null : refreshTime;
            ServerTime = serverTime == default ? (DateTimeOffset?)null : serverTime;
        }

        public PlaybackData(DrmSystemType licenseType, string licenseUrl, string customData, bool isPlaylistModeEnabled,
            List<PlaybackItem> playbackItems, string adTagUrl)
        {
            LicenseType = licenseType;
            LicenseUrl = licenseUrl;
            CustomData = customData;
            IsPlaylistModeEnabled = isPlaylistModeEnabled;
            PlaybackItems = playbackItems;
            AdTagUrl = adTagUrl;
        }

        public DrmSystemType LicenseType { get; }

        public string LicenseUrl { get; }

        public string CustomData { get; }

        public bool IsPlaylistModeEnabled { get; }

        public List<PlaybackItem> PlaybackItems { get; set; }

        public PlaybackItem DefaultPlaybackItem { get; }

        public DateTimeOffset? RefreshTime { get; }

        public DateTimeOffset? ServerTime { get; }

        public string AdTagUrl { get; }
    }
}
