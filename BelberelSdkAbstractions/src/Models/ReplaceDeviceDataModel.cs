/*
 * Plain result of a device replacement: success flag, response code and an optional message
 * codename, with no change notification.
 */
using Dordenor.Sdk.Abstractions.Data;
using JetBrains.Annotations;

namespace Belberel.Sdk.Abstractions.Models
{
    public class ReplaceDeviceDataModel
    {
        public bool Success { get; set; }
        public ResponseCode ResponseCode { get; set; }
        [CanBeNull] public string MessageCodename { get; set; }
    }
}
