/*
 * Plain result of a device registration: success, whether the device is new, response code and an
 * optional message codename.
 */
using Dordenor.Sdk.Abstractions.Data;
using JetBrains.Annotations;

namespace Belberel.Sdk.Abstractions.Models
{
    public class RegisterDeviceDataModel
    {
        public bool Success { get; set; }
        public bool IsNew { get; set; }
        public ResponseCode ResponseCode { get; set; }
        [CanBeNull] public string MessageCodename { get; set; }
    }
}
