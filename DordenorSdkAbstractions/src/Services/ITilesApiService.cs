/*
 * The backend's Tile service.
 */
using System.Threading;
using System.Threading.Tasks;
using Dordenor.Belberel.Tiles.Messages;
using Dordenor.Sdk.Abstractions.Data;

namespace Dordenor.Sdk.Abstractions.Services
{
    public interface ITilesApiService
    {
        Task<ApiResponseWrapper<GetTileResponse>> GetTileAsync(GetTileByIdArgs args, CancellationToken? cancellationToken = null);

        Task<ApiResponseWrapper<GetTilesResponse>> GetTilesAsync(GetTilesArgs args, CancellationToken? cancellationToken = null);

        Task<ApiResponseWrapper<GetTilesResponse>> GetTilesByOriginEntityId(GetTilesByOriginEntityIdArgs args, CancellationToken? cancellationToken = null);

        Task<ApiResponseWrapper<GetCategoriesResponse>> GetCategoriesAsync(GetCategoriesArgs args, CancellationToken? cancellationToken = null);
    }
}
