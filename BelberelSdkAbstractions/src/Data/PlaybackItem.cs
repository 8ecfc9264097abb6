/*
 * One stream to play: its url, DRM system, tracks, role and, in playlist mode, its time slot.
 */
using System;
using Dordenor.Video.Contracts;
using Dordenor.Video.Contracts.Messages;

namespace Belberel.Sdk.Abstractions.Data
{
    public class PlaybackItem
    {
        public DrmSystemType DrmSystemType { get; set; }

        public string StreamUrl { get; set; }

        public MediaTrackResult[] MediaTracks { get; set; }

        public string RoleCodename { get; set; }

        public DateTimeOffset Start { get; set; }

        public DateTimeOffset Stop { get; set; }
    }
}
