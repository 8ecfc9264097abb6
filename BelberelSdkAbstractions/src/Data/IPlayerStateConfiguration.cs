/*
 * Settings for one named player state: visibility, animation, two measurement sets, per-layer
 * settings, and touch and event maps.
 */
using System.Collections.Generic;

namespace Belberel.Sdk.Abstractions.Data
{
    public interface IPlayerStateConfiguration
    {
        bool Animate { get; set; }

        bool Hidden { get; set; }

        PlayerMeasurements DeviceIndependentMeasurements { get; set; }

        PlayerMeasurements NativeMeasurements { get; set; }

        IDictionary<string, PlayerStateLayerConfiguration> PlayerLayersConfigurationsDictionary { get; set; }

        /// <summary>
        /// Touch-type aliases share values, so Top, Window, Swipe and Vertically are the same key
        /// as SwipeVertical.
        /// </summary>
        IDictionary<PlayerTouchType, string> NextStatesDictionary { get; set; }

        IDictionary<string, string> EventsDictionary { get; set; }
    }
}
