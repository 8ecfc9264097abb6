/*
 * Declares tracker hooks for initialisation, the player being initialised and released, restart
 * and seek-to-live presses, orientation and fullscreen changes, and tracking metadata.
 */
using Dordenor.Player.Plugins.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Tiles;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface ITrackersManager
    {
        void InitializeTrackers();
        void HandlePlayerInitialized();
        void HandlePlayerReleased();
        void HandleRestartPressed();
        void HandleSeekToLivePressed();
        /// <summary>
        /// Player is write-only and typed as object, so any instance can be assigned.
        /// </summary>
        object Player { set; }
        void OnOrientationChange(PageOrientation orientation);
        void SetMetadata(TrackingMetadata trackingMetadata);

        void SetIsFullscreen(bool isFullscreen);
    }
}
