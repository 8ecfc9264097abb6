/*
 * A snapshot of what the player plays: asset, video type, progress and time-shift state.
 */
using System;

namespace Belberel.Sdk.Abstractions.Data
{
    public class PlaybackInfo
    {
        public PlaybackInfo(string channelCodename, string codename, VideoType videoType, bool isInTimeShiftMode,
            double progress, TimeSpan timeShiftOffset, TimeSpan? duration)
        {
            ChannelCodename = channelCodename;
            Codename = codename;
            VideoType = videoType;
            IsInTimeShiftMode = isInTimeShiftMode;
            Progress = progress;
            TimeShiftOffset = timeShiftOffset;
            Duration = duration;
        }

        public string ChannelCodename { get; }

        public string Codename { get; }

        public VideoType VideoType { get; }

        public bool IsInTimeShiftMode { get; }

        public double Progress { get; }

        public TimeSpan TimeShiftOffset { get; }

        public TimeSpan? Duration { get; }
    }
}
