/*
 * Declares one asynchronous search request; the nullable cancellation token defaults to null, so
 * callers may omit it.
 */
using System.Threading;
using System.Threading.Tasks;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Belberel.Tiles.Messages;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface ISearchApiService
    {
        Task<ApiResponseWrapper<SearchResponse>> SearchAsync(SearchArgs args, CancellationToken? cancellationToken = null);
    }
}
