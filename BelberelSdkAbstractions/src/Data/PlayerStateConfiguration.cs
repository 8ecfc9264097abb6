/*
 * Base of the player state configurations: animated and shown unless a state says otherwise, with empty maps to fill.
 */
using System.Collections.Generic;

namespace Belberel.Sdk.Abstractions.Data
{
    public class PlayerStateConfiguration : IPlayerStateConfiguration
    {
        public bool Animate { get; set; } = true;

        public bool Hidden { get; set; }

        public PlayerMeasurements DeviceIndependentMeasurements { get; set; }

        public PlayerMeasurements NativeMeasurements { get; set; }

        public IDictionary<string, PlayerStateLayerConfiguration> PlayerLayersConfigurationsDictionary { get; set; } = new Dictionary<string, PlayerStateLayerConfiguration>();

        public IDictionary<PlayerTouchType, string> NextStatesDictionary { get; set; } = new Dictionary<PlayerTouchType, string>();

        public IDictionary<string, string> EventsDictionary { get; set; } = new Dictionary<string, string>();
    }
}
