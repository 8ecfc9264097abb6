/*
 * EPG cache lifetimes, time shift and how many future programmes to fetch; catch-up days are kept shorter for today than for past days.
 */
using System;

namespace Belberel.Sdk.Abstractions.Data
{
    public class EpgSettings
    {
        public TimeSpan AuditionsCacheTimeout { get; set; }

        public TimeSpan ChannelsCacheTimeout { get; set; }

        public TimeSpan AvailableDaysCacheTimeout { get; set; }

        public TimeSpan CatchupShortCacheTimeout { get; set; } = TimeSpan.FromMinutes(5);

        public TimeSpan CatchupLongCacheTimeout { get; set; } = TimeSpan.FromSeconds(3599);

        public TimeSpan DefaultTimeShift { get; set; }

        public int FutureAuditionsCount { get; set; }

        public int FutureAuditionsBuffer { get; set; }
    }
}
