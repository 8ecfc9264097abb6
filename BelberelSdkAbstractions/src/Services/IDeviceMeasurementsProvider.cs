using Belberel.Sdk.Abstractions.Data;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IDeviceMeasurementsProvider
    {
        /// <summary>
        /// Returns player measurements respecting forced measurements returned by Global Configurations.
        /// </summary>
        /// <returns></returns>
        PlayerMeasurements GetDeviceMeasurements();

        /// <summary>
        /// Returns real player measurements of the device.
        /// </summary>
        /// <returns></returns>
        PlayerMeasurements GetRealDeviceMeasurements();
    }
}
