/*
 * Declares two asynchronous history requests, one clearing and one reading a user's history. Each
 * has its own args type and returns its response inside ApiResponseWrapper.
 */
using System.Threading.Tasks;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Belberel.Tiles.Messages;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IQueryHistoryApiService
    {
        Task<ApiResponseWrapper<ClearHistoryResponse>> ClearUserHistoryAsync(ClearUserHistoryArgs args);
        Task<ApiResponseWrapper<GetUserHistoryResponse>> GetUserHistoryAsync(GetUserHistoryArgs args);
    }
}
