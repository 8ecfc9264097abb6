using Belberel.Sdk.Abstractions.Data;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IPlayerMeasurementsCalculator
    {
        /// <summary>
        /// Calculates device dependent size and position (positives pixels) values basing on operating system independent measurements.
        /// </summary>
        PlayerMeasurements GetNativeMeasurements(PlayerMeasurements deviceIndependentMeasurements);
    }
}
