/*
 * Declares CMS page-content calls that fetch one content, a list of contents, or only contents
 * info; the last two share the GetContentsArgs request type.
 */
using Dordenor.Go.Contracts.Messages;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Video.Contracts.Messages;
using System.Threading.Tasks;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IDordenorGoCmsApiService
    {
        Task<ApiResponseWrapper<GetPageContentsInfoResult>> GetContentsInfoAsync(GetContentsArgs args);

        Task<ApiResponseWrapper<GetPageContentResult>> GetContentAsync(GetContentArgs args);

        Task<ApiResponseWrapper<GetPageContentsResult>> GetContentsAsync(GetContentsArgs args);
    }
}
