/*
 * Converts device-independent measurements to native pixels by multiplying Top, Left, Width and
 * Height by the system display density. For example, at density 2.0 a width of 180 becomes 360.
 */
using Android.Content.Res;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Services;

namespace Belberel.Sdk.Lib.Droid.Services.Implementations
{
	public class PlayerMeasurementsCalculator : IPlayerMeasurementsCalculator
	{
		#region {Methods}

		public PlayerMeasurements GetNativeMeasurements(PlayerMeasurements deviceIndependentMeasurements)
		{
			return new PlayerMeasurements()
			{
				Top = deviceIndependentMeasurements.Top * Resources.System.DisplayMetrics.Density,
				Left = deviceIndependentMeasurements.Left * Resources.System.DisplayMetrics.Density,
				Width = deviceIndependentMeasurements.Width * Resources.System.DisplayMetrics.Density,
				Height = deviceIndependentMeasurements.Height * Resources.System.DisplayMetrics.Density,
			};
		}

		#endregion
	}
}
