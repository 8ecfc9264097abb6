/*
 * Builds the visible floating player state, a half-size 16:9 player placed near the bottom corner
 * of the screen. It first computes the size and position from device and container measurements,
 * with adjustments for right-to-left layout and the bottom navigation bar. It then fills three
 * tables: the state reached for each touch type, the event tied to each target state, and the
 * layers shown.
 */
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using System.Collections.Generic;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.Portable.Data;
using Belberel.Sdk.Portable.Utils;

namespace Belberel.Sdk.Lib.Droid.PlayerStatesConfigurations
{
	/// <summary>
	/// Configuration of player states.
	/// </summary>
	public class PlayerFloatingStateConfiguration : PlayerStateConfiguration
	{
		#region {Constructors}

		/// <summary>
		/// <see cref="PlayerFloatingStateConfiguration"/> constructor.
		/// </summary>
		public PlayerFloatingStateConfiguration(
			IConfigurationContainer<BelberelSdkConfiguration> configurationContainer,
			IPlayerMeasurementsProvider playerMeasurementsProvider,
			IStatusBarService statusBarService)
		{
			var measurements = playerMeasurementsProvider.GetDeviceMeasurements();
			var containerMeasurements = playerMeasurementsProvider.GetContainerMeasurements("Container");
			var statusBarHeight = statusBarService.GetStatusBarHeightInDIu();

			var playerMeasurements = new PlayerMeasurements
			{
				Left = containerMeasurements.Left,
				Top = containerMeasurements.Top,
				Width = containerMeasurements.Width,
				Height = (containerMeasurements.Width * 9) / 16,
			};

			// On a device 360 × 640 with a container 360 wide and a status bar of 24, the player
			// is 180 × 101.25. It sits at Left 360 − 180 − 10 = 170 and Top 640 − 101.25 − 10 − 24
			// = 504.75, i.e. 10 in from the right and bottom edges.
			DeviceIndependentMeasurements = new PlayerMeasurements
			{
				Left = measurements.Width - playerMeasurements.Width * 0.5 - 10,
				Top = measurements.Height - playerMeasurements.Height * 0.5 - 10 - statusBarHeight,
				Width = playerMeasurements.Width * 0.5,
				Height = playerMeasurements.Height * 0.5,
			};

			// In right-to-left layouts the player is mirrored to 10 in from the left edge instead.
			if (LayoutFlowDirection.IsRTL)
			{
				DeviceIndependentMeasurements.Left = 10;
			}

			if (configurationContainer.Configuration.AndroidBottomNavigationBarEnabled)
			{
				DeviceIndependentMeasurements.Top = DeviceIndependentMeasurements.Top - 49;
			}

			// Left and Right touches lead to the two hidden states, which the other configurations
			// place off-screen at this same height.
			NextStatesDictionary = new Dictionary<PlayerTouchType, string>
			{
				{ PlayerTouchType.None, "OnFloatingPlayerClick" },
				{ PlayerTouchType.Window, "Window" },
				{ PlayerTouchType.Left, "FloatingHiddenLeft" },
				{ PlayerTouchType.Right, "FloatingHiddenRight" },
			};

			// Keys are target state names; moving to either hidden state maps to
			// DestroyPlayerScope.
			EventsDictionary = new Dictionary<string, string>
			{
				{ "FloatingHiddenLeft", "DestroyPlayerScope" },
				{ "FloatingHiddenRight", "DestroyPlayerScope" },
				{ "Window", "OnFloatingPlayerClick" },
			};

			// Only the Stream and FloatingControls layers are listed, each with a default layer
			// configuration.
			PlayerLayersConfigurationsDictionary = new Dictionary<string, PlayerStateLayerConfiguration>
			{
				{ "Stream", new PlayerStateLayerConfiguration() },
				{ "FloatingControls", new PlayerStateLayerConfiguration() },
			};
		}

		#endregion
	}
}
