/*
 * VOD tiles filtered by categories, collections, purchase and product, page by page.
 */
using System.Threading.Tasks;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Services.Implementations;
using Dordenor.Belberel.Vod.Tiles.Messages;
using Belberel.Sdk.Abstractions.Services;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class VodTileApiService : DordenorApiService, IVodTileApiService
    {
        private readonly IDevicePlatform devicePlatform;
        private readonly ITokenManager tokenManager;

        public VodTileApiService(
            IHttpClientService httpClientService,
            AppSettings appSettings,
            IDevicePlatform devicePlatform,
            ITokenManager tokenManager)
            : base(httpClientService, appSettings)
        {
            this.devicePlatform = devicePlatform;
            this.tokenManager = tokenManager;
        }

        public async Task<ApiResponseWrapper<GetVodTilesResponse>> FilterVodTilesAsync(FilterVodTilesArgs args)
        {
            args.PlatformCodename = this.devicePlatform.PlatformCodename;
            args.Token = tokenManager.Token;

            return await this.httpClientService.DoPostAsync<FilterVodTilesArgs, GetVodTilesResponse>(new ApiRequestData<FilterVodTilesArgs>()
            {
                ApiRequestArgs = args,
                TargetUrl = $"VodTile/FilterVodTiles"
            });
        }
    }
}
