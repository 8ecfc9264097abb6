/*
 * A playback failure as parsed from the native player: code, message and whether playback should be set up again.
 */
using System;

namespace Belberel.Sdk.Abstractions.Data
{
    public class PlaybackError
    {
        public int Code { get; set; }

        public string Message { get; set; }

        public Exception Exception { get; set; }

        public bool ShouldReinitializePlayback { get; set; }
    }
}
