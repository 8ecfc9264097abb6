/*
 * The previous and the new public IP address of the device.
 */
namespace Dordenor.Sdk.Abstractions.Data
{
    public class IpChangedData
    {
        public string OldIp { get; set; }

        public string NewIp { get; set; }
    }
}
