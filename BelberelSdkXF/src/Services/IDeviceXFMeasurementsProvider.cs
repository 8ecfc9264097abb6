/*
 * Extends device measurements with a call that computes player measurements from a given
 * Xamarin.Forms view container.
 */
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Services;
using Xamarin.Forms;

namespace Belberel.Sdk.XF.Services
{
    public interface IDeviceXFMeasurementsProvider : IDeviceMeasurementsProvider
    {
        PlayerMeasurements GetContainerMeasurements(View container);
    }
}
