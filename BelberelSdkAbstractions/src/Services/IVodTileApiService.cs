/*
 * Declares one asynchronous VOD tile filter request returning GetVodTilesResponse inside
 * ApiResponseWrapper.
 */
using System.Threading.Tasks;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Belberel.Vod.Tiles.Messages;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IVodTileApiService
    {
        Task<ApiResponseWrapper<GetVodTilesResponse>> FilterVodTilesAsync(FilterVodTilesArgs args);
    }
}
