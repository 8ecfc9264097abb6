/*
 * Configures the windowed player state. It sizes the state from the "Container" measurements at a
 * 16:9 ratio, links a swipe to the "Floating" state and to a named event, and describes the stream
 * and window controls layers. The stream layer is derived from the state's own measurements, so
 * those must be assigned before the layers.
 */
using System.Collections.Generic;

using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Services;

namespace Belberel.Sdk.Portable.PlayerStatesConfigurations
{
    public class PlayerWindowStateConfiguration : PlayerStateConfiguration
    {
        public PlayerWindowStateConfiguration(IPlayerMeasurementsProvider playerMeasurementsProvider)
        {
            var windowMeasurements = playerMeasurementsProvider.GetContainerMeasurements("Container");

            DeviceIndependentMeasurements = new PlayerMeasurements()
            {
                Left = windowMeasurements.Left,
                Top = windowMeasurements.Top,
                Width = windowMeasurements.Width,
                Height = windowMeasurements.Width * 9 / 16
            };

            // The state names used here must match the keys in EventsDictionary, which maps a
            // target state to the event raised on the transition.
            NextStatesDictionary = new Dictionary<PlayerTouchType, string>
            {
                {PlayerTouchType.Swipe, "Floating"},
            };

            EventsDictionary = new Dictionary<string, string>
            {
                {"Floating", "SwipeToFloating"},
            };


            // Reads DeviceIndependentMeasurements assigned above, so moving this block earlier
            // would read unset values.
            PlayerLayersConfigurationsDictionary = new Dictionary<string, PlayerStateLayerConfiguration>
            {
                {
                    "Stream", new PlayerStateLayerConfiguration()
                    {
                        DeviceIndependentMeasurements = new PlayerMeasurements()
                        {
                            Left = DeviceIndependentMeasurements.Left + 1,
                            Top = DeviceIndependentMeasurements.Top,
                            Width = DeviceIndependentMeasurements.Width - 1,
                            Height = DeviceIndependentMeasurements.Height,
                        },
                    }
                },
                {
                    "WindowControls", new PlayerStateLayerConfiguration()
                    {
                        HideOnTransform = true,
                    }
                },
            };

        }
    }
}
