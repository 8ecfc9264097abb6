using Belberel.Sdk.Abstractions.Data;

namespace Belberel.Sdk.Abstractions.Services
{
    /// <summary>
    /// Provides size and position measurements in pixels of specified player containers.
    /// </summary>
    public interface IPlayerMeasurementsProvider
    {
        /// <summary>
        /// Calculates (if needed) and provides measurements for display
        /// </summary>
        PlayerMeasurements GetDeviceMeasurements();

        /// <summary>
        /// True value of display measurements provides independently of app reference resolution 
        /// and intended only for targeting of safe areas
        /// </summary>
        PlayerMeasurements GetRealDeviceMeasurements();

        /// <summary>
        /// Provides measurements basing on setup made by SDK user.
        /// Returns zero dimensions when actual measurements are not placed in cache.
        /// </summary>
        PlayerMeasurements GetContainerMeasurements(string containerName);

        /// <summary>
        /// Provides measurements adjusted by scaling factors basing on setup made by SDK user.
        /// Returns zero dimensions when actual measurements are not placed in cache.
        /// </summary>
        PlayerMeasurements GetScaledContainerMeasurements(string containerName);

        /// <summary>
        /// Places actual measurements in cache representing values of a specified container
        /// </summary>
        void SetContainerMeasurements(string containerName, PlayerMeasurements measurements);

        /// <summary>
        /// Removes actual measurements of a specified container from cache
        /// </summary>
        void ResetContainerMeasurements(string containerName);
    }
}
