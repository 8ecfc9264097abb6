/*
 * The answer of the IP check service.
 */
namespace Dordenor.Sdk.Abstractions.Data
{
    public class CheckMyIpResult
    {
        public string IpAddress { get; set; }
    }
}
