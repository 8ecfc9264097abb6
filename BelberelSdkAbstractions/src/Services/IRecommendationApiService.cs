/*
 * Declares one asynchronous recommendation-tiles request returning GetRecommendationTilesResponse
 * inside ApiResponseWrapper.
 */
using System.Threading.Tasks;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Belberel.Tiles.Messages;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IRecommendationApiService
    {
        Task<ApiResponseWrapper<GetRecommendationTilesResponse>> GetRecommendationTileIdsAsync(GetRecommendationTilesArgs args);
    }
}
