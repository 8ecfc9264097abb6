/*
 * Builds the hidden player state that parks the half-size floating player just past the left edge
 * of the screen. It derives a 16:9 player from the container width, halves both sides, and uses
 * the same vertical placement as the floating state. It moves the player up by another 49 when the
 * bottom navigation bar setting is on.
 */
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.Portable.Data;

namespace Belberel.Sdk.Lib.Droid.PlayerStatesConfigurations
{
	/// <summary>
	/// Configuration of player states.
	/// </summary>
	public class PlayerFloatingHiddenLeftStateConfiguration : PlayerStateConfiguration
	{
		#region {Constructors}

		/// <summary>
		/// <see cref="PlayerFloatingHiddenLeftStateConfiguration"/> constructor.
		/// </summary>
		public PlayerFloatingHiddenLeftStateConfiguration(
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

			DeviceIndependentMeasurements = new PlayerMeasurements
			{
				Left = -playerMeasurements.Width * 0.5,
				Top = measurements.Height - playerMeasurements.Height * 0.5 - 10 - statusBarHeight,
				Width = playerMeasurements.Width * 0.5,
				Height = playerMeasurements.Height * 0.5,
			};

			if (configurationContainer.Configuration.AndroidBottomNavigationBarEnabled)
			{
				DeviceIndependentMeasurements.Top = DeviceIndependentMeasurements.Top - 49;
			}

			Hidden = true;
		}

		#endregion
	}
}
