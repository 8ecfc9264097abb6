/*
 * Declares IP-restriction API calls that look up regions for an IP address or for contents, and
 * check an IP address against contents, each returning a wrapped response.
 */
using Dordenor.IpRestriction.Contract.Messages;
using Dordenor.Sdk.Abstractions.Data;
using System.Threading.Tasks;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IIpRegionApiService
    {
        Task<ApiResponseWrapper<GetRegionsForIpAddressResponse>> GetRegionsForIpAddressAsync(GetRegionsForIpAddressArgs args);

        Task<ApiResponseWrapper<GetRegionsForContentsResponse>> GetRegionsForContentsAsync(GetRegionsForContentsArgs args);

        Task<ApiResponseWrapper<CheckIpAddressForContentsResponse>> CheckIpAddressForContentsAsync(CheckIpAddressForContentsArgs args);
    }
}
