/*
 * Swaps the device's real width and height to size a fullscreen player area with animation off,
 * then fits the "Stream" layer to a 16:9 box inside it and hides "FullscreenControls" during the
 * transform.
 */
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.Portable.Utils;
using System;
using System.Collections.Generic;

namespace Belberel.Sdk.Lib.Droid.PlayerStatesConfigurations
{
	/// <summary>
	/// Configuration of player states.
	/// </summary>
	public class PlayerFullscreenPhoneStateConfiguration : PlayerStateConfiguration
	{
		#region {Constructors}

		/// <summary>
		/// <see cref="PlayerFullscreenPhoneStateConfiguration"/> constructor.
		/// </summary>
		public PlayerFullscreenPhoneStateConfiguration(IPlayerMeasurementsProvider playerMeasurementsProvider)
		{
			var measurements = playerMeasurementsProvider.GetRealDeviceMeasurements();

			Animate = false;
			DeviceIndependentMeasurements = new PlayerMeasurements
			{
				Left = measurements.Left,
				Top = measurements.Top,
				Width = Math.Ceiling(measurements.Height),
				Height = Math.Ceiling(measurements.Width),
				DeviceHasNotch = measurements.DeviceHasNotch,
			};
			
			// In right-to-left layouts the swapped area moves left by height minus width; height
			// 800 and width 360 give Left -440.
			if (LayoutFlowDirection.IsRTL)
			{
				DeviceIndependentMeasurements.Left = -measurements.Height + measurements.Width;
			}

			double originalRatio = measurements.Height / measurements.Width;
			double sixteenToNineRatio = 16.0 / 9.0;

			var playerMeasurements = new PlayerMeasurements
			{
				Left = measurements.Left + 1,
				Top = measurements.Top,
				Width = measurements.Height,
				Height = measurements.Width,
				DeviceHasNotch = measurements.DeviceHasNotch,
			};

			// With height 800 and width 360 the ratio 2.22 exceeds 16/9, so width becomes 360 ×
			// 16/9 = 640 and height stays 360.
			if (originalRatio < sixteenToNineRatio)
				playerMeasurements.Height = playerMeasurements.Width / sixteenToNineRatio;
			else
				playerMeasurements.Width = playerMeasurements.Height * sixteenToNineRatio;

			// Trims two units off the width to go with the one-unit Left offset above, so 640
			// becomes 638.
			playerMeasurements.Width = playerMeasurements.Width - 2;
			playerMeasurements.Height = playerMeasurements.Height;

			PlayerLayersConfigurationsDictionary = new Dictionary<string, PlayerStateLayerConfiguration>
			{
				{ "Stream", new PlayerStateLayerConfiguration { DeviceIndependentMeasurements = playerMeasurements } },
				{ "FullscreenControls", new PlayerStateLayerConfiguration { HideOnTransform = true } },
			};
		}

		#endregion
	}
}
