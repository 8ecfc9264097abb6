/*
 * Exposes a read-only layer configuration and two operations, setting visibility and measuring
 * layers, both keyed by a player state string.
 */
using Belberel.Sdk.Abstractions.Infrastructure;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IPlayerLayerConfigurationFactory
    {
        IPlayerLayerConfiguration PlayerLayerConfiguration { get; }
        void SetLayerVisibility(string playerState);
        void MeasurePlayerLayers(string playerState);
    }
}
