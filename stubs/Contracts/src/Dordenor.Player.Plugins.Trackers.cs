// Stand-in for the player plugins' trackers (Nurago, Youbora), outside analytics services that watch the player: each
// keeps what it is told (its own configuration, the metadata, the player and the player's events) and sends nothing.
using System.Collections.Generic;
using System.Linq;
using Dordenor.Player.Plugins.Abstractions.Data;
using Dordenor.Player.Plugins.Abstractions.Services;

namespace Dordenor.Player.Plugins.Trackers
{
    public abstract class TrackingService<TConfiguration> : ITrackingService where TConfiguration : ITrackerConfiguration
    {
        public TConfiguration Configuration { get; private set; }

        public TrackingMetadata Metadata { get; private set; }

        public object Player { get; set; }

        public bool IsFullscreen { get; private set; }

        public List<string> Events { get; } = new List<string>();

        public void Init(List<ITrackerConfiguration> configurations) => this.Configuration = configurations.OfType<TConfiguration>().LastOrDefault();

        public void SetMetadata(TrackingMetadata trackingMetadata) => this.Metadata = trackingMetadata;

        public void SetIsFullscreen(bool isFullscreen) => this.IsFullscreen = isFullscreen;

        public void HandlePlayerInitialized() => this.Events.Add("PlayerInitialized");

        public void HandlePlayerReleased() => this.Events.Add("PlayerReleased");

        public void HandleRestartPressed() => this.Events.Add("RestartPressed");

        public void HandleSeekToLivePressed() => this.Events.Add("SeekToLivePressed");
    }

    public class NuragoTrackingService : TrackingService<NuragoTrackerConfiguration>
    {
    }

    public class YouboraTrackingService : TrackingService<YouboraTrackerConfiguration>
    {
    }
}
