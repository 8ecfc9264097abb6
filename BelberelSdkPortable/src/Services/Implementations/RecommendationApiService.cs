/*
 * Requests recommendation tiles from the "Tile" API. The single method writes only the platform
 * codename into the args, with no user token, and sends a GET to "Tile/GetRecommendationTiles".
 */
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Services.Implementations;
using System.Threading.Tasks;
using Dordenor.Belberel.Tiles.Messages;
using Belberel.Sdk.Abstractions.Services;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class RecommendationApiService : DordenorApiService, IRecommendationApiService
    {
        public RecommendationApiService(IHttpClientService httpClientService, AppSettings appSettings, IDevicePlatform devicePlatform)
            : base(httpClientService, appSettings)
        {
            this.devicePlatform = devicePlatform;
        }

        /// <summary>
        /// The URL prefix is "Tile", not a name matching the class, so requests go to the tile
        /// endpoints.
        /// </summary>
        private readonly string serviceCodename = "Tile";
        private readonly IDevicePlatform devicePlatform;

        public async Task<ApiResponseWrapper<GetRecommendationTilesResponse>> GetRecommendationTileIdsAsync(GetRecommendationTilesArgs args)
        {
            args.PlatformCodename = this.devicePlatform.PlatformCodename;
            return await httpClientService.DoGetAsync<GetRecommendationTilesArgs, GetRecommendationTilesResponse>(new ApiRequestData<GetRecommendationTilesArgs>
            {
                ApiRequestArgs = args,
                TargetUrl = $"{this.serviceCodename}/GetRecommendationTiles",
            });
        }
    }
}
