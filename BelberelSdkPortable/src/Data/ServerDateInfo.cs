/*
 * Server time seen at bootstrap, the local time then, and how far the device clock is ahead.
 */
using System;

namespace Belberel.Sdk.Portable.Data
{
    public class ServerDateInfo
    {
        public DateTimeOffset? ServerTime { get; set; }

        public DateTimeOffset? LocalTime { get; set; }

        public TimeSpan? Delta { get; set; }
    }
}
