/*
 * Declares a search from a query string returning SearchResultDataModel, with an optional nullable
 * cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using Belberel.Sdk.Abstractions.DataModels;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface ISearchService
    {
        Task<SearchResultDataModel> SearchAsync(string query, CancellationToken? cancellationToken = null);
    }
}
