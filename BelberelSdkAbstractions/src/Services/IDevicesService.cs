using Belberel.Sdk.Abstractions.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Belberel.Sdk.Abstractions.Services
{
    /// <summary>
    /// Service for devices management, handling registering, removing of device etc.
    /// </summary>
    public interface IDevicesService
    {
        /// <summary>
        /// Gets device identifier of currently used device.
        /// </summary>
        string DeviceId { get; }

        /// <summary>
        /// Returns a list of devices added to account.
        /// </summary>
        Task<IEnumerable<DeviceDataModel>> GetDevicesAsync();

        /// <summary>
        /// Gets number of devices registered on the account.
        /// </summary>
        int DevicesCount { get; }

        /// <summary>
        /// Gets information about account devices limits.
        /// </summary>
        string GetDevicesInfoDescription();

        /// <summary>
        /// Maximum number of devices per user. 
        /// </summary>
        int MaxUserDeviceCount { get; set; }

        /// <summary>
        /// Maximum number of new device created in defined time period. 
        /// </summary>
        int MaxNewDevicesInTimeWindowCount { get; set; }

        /// <summary>
        /// Defined time period in seconds. 
        /// </summary>
        int MaxNewDevicesInTimeWindowSeconds { get; set; }

        /// <summary>
        /// Registes currently used device on the account.
        /// </summary>
        Task<bool> RegisterDeviceAsync();

        /// <summary>
        /// Either sets new device key to the selected
        /// device entry or create a new one bound to the account.
        /// </summary>
        Task<bool> ReplaceDeviceAsync(string deviceToReplaceKey); 

        /// <summary>
        /// Unregisters device.
        /// </summary>
        Task<bool> RemoveDeviceAsync(string deviceKey);

        /// <summary>
        /// Fetching limits settings from server
        /// </summary>
        void GetSettingsForDevicesLimits();
    }
}
