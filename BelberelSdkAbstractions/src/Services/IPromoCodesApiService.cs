/*
 * Declares two asynchronous promo-code requests, one using a free code and one fetching code
 * details. Each takes its own args message and returns its response inside ApiResponseWrapper.
 */
using System.Threading.Tasks;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Belberel.Tiles.Messages;
using Dordenor.Video.PromoCodes.Contracts.Messages;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IPromoCodesApiService
    {
        Task<ApiResponseWrapper<UseFreeCodeResult>> UseFreePromoCodeAsync(UseFreeCodeArgs args);
        Task<ApiResponseWrapper<GetPromoCodeDetailsResponse>> GetPromoCodeDetailsAsync(GetPromoCodeDetailsArgs args);
    }
}
