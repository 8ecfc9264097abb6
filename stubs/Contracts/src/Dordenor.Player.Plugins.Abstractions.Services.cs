// Stand-in for the player plugins' Dordenor.Player.Plugins.Abstractions.Services: trackers and the ads service as the SDK calls them.
using System;
using System.Collections.Generic;
using Dordenor.Player.Plugins.Abstractions.Data;

namespace Dordenor.Player.Plugins.Abstractions.Services
{
    public interface ITrackingService
    {
        object Player { set; }

        void Init(List<ITrackerConfiguration> configurations);

        void SetMetadata(TrackingMetadata trackingMetadata);

        void SetIsFullscreen(bool isFullscreen);

        void HandlePlayerInitialized();

        void HandlePlayerReleased();

        void HandleRestartPressed();

        void HandleSeekToLivePressed();
    }

    public interface ITrackerConfiguration
    {
        string UserId { get; set; }

        bool IsLoggingEnabled { get; set; }
    }

    public enum TrackerType
    {
        Nurago,
        Youbora
    }

    public interface IBaseAdsService
    {
        IObservable<AdvertEventData> OnAdvertEvent { get; }

        AdPlaybackInfo GetAdPlaybackInfo();
    }
}
