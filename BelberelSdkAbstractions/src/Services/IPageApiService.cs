/*
 * Declares page API calls that fetch a whole page's content or one section's content, each wrapped
 * in an ApiResponseWrapper.
 */
using Dordenor.Go.Contracts.Messages;
using Dordenor.Sdk.Abstractions.Data;
using System.Threading.Tasks;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IPageApiService
    {
        Task<ApiResponseWrapper<GetPageContentResponse>> GetPageContentAsync(GetPageContentArgs args);

        Task<ApiResponseWrapper<GetSectionContentResponse>> GetSectionContentAsync(GetSectionContentArgs args);
    }
}
