/*
 * Configures the fullscreen player state for tablets. The state itself uses the real device
 * measurements. The stream layer is inset by one unit on each side and given a 16:9 height from
 * the inset width, and the fullscreen controls layer is hidden while transforming.
 */
using System.Collections.Generic;

using Belberel.Sdk.Abstractions.Data;

namespace Belberel.Sdk.Portable.PlayerStatesConfigurations
{
    public class PlayerFullscreenTabletStateConfiguration : PlayerStateConfiguration
    {
        public PlayerFullscreenTabletStateConfiguration(Abstractions.Services.IPlayerMeasurementsProvider playerMeasurementsProvider)
        {
            var realDeviceMeasurements = playerMeasurementsProvider.GetRealDeviceMeasurements();
            DeviceIndependentMeasurements = realDeviceMeasurements;

            PlayerLayersConfigurationsDictionary = new Dictionary<string, PlayerStateLayerConfiguration>()
            {
                {"Stream", new PlayerStateLayerConfiguration()
                {
                    DeviceIndependentMeasurements = new PlayerMeasurements()
                    {
                        Left = realDeviceMeasurements.Left + 1,
                        Top = realDeviceMeasurements.Top,
                        Width = realDeviceMeasurements.Width - 2,
                        Height = (realDeviceMeasurements.Width - 2)*9/16,
                    },
                } },


                {"FullscreenControls", new PlayerStateLayerConfiguration()
                {
                    HideOnTransform = true,
                } },
            };
        }
    }
}
