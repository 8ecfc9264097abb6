using Dordenor.Video.Devices.Messages;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface ILocalPvrDevicesManager
    {
        /// <summary>
        /// Returns all devices (or force reloading)
        /// </summary>
        /// <returns></returns>
        Task<IList<DeviceResult>> GetLocalPvrDevicesAsync(bool forceReload);

        /// <summary>
        /// Force clear cached local Pvr devices
        /// </summary>
        void ClearLocalPvrDevices();
    }
}
