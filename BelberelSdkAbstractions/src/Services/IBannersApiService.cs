/*
 * Fetches banners over the API and wraps the response in an ApiResponseWrapper.
 */
using System.Threading.Tasks;
using Dordenor.Go.Contracts.Messages;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Video.Banners.Contracts.Messages;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IBannersApiService
    {
        Task<ApiResponseWrapper<DordenorGoGetBannersResponse>> GetBannersAsync(GetBannersArgs args);
    }
}
