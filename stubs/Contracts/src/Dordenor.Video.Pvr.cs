// Stand-in for the backend's Dordenor.Video.Pvr contracts: data shapes with the members the SDKs use.
using System;
using System.Collections.Generic;

namespace Dordenor.Video.Pvr
{
    public class ScheduleSeriesRecordingArgs
    {
        public Dordenor.Common.ExternalEntityIdentifier EpisodeIdOfSeries { get; set; }

        public string Token { get; set; }

        public string PlatformCodename { get; set; }
    }
}
