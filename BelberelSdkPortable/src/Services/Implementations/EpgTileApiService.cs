/*
 * Sends tile queries to the EpgTile endpoints and returns each wrapped response as is, with errors
 * left to the caller through the wrapper's status. Every method writes the device platform code
 * into the caller's args, and the channel and now-on-TV queries also add the current token from
 * tokenManager. Three queries go out as POST and the now-on-TV query as GET, all through the
 * inherited httpClientService. No state is kept between calls beyond the two injected sources.
 */
using System.Threading.Tasks;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Services.Implementations;
using Dordenor.Video.Epg.Messages;
using Belberel.Sdk.Abstractions.Services;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class EpgTileApiService : DordenorApiService, IEpgTileApiService
    {
        private readonly IDevicePlatform devicePlatform;
        private readonly ITokenManager tokenManager;

        /// <summary>
        /// The base constructor keeps httpClientService; devicePlatform and tokenManager are read
        /// per request, never cached here.
        /// </summary>
        public EpgTileApiService(
            IHttpClientService httpClientService,
            AppSettings appSettings,
            IDevicePlatform devicePlatform,
            ITokenManager tokenManager)
            : base(httpClientService, appSettings)
        {
            this.devicePlatform = devicePlatform;
            this.tokenManager = tokenManager;
        }

        /// <summary>
        /// Posts to the relative path EpgTile/FilterChannelTiles. Args are mutated in place, so
        /// reusing one args instance carries the stamped values into later calls.
        /// </summary>
        public async Task<ApiResponseWrapper<FilterChannelTilesResponse>> FilterChannelTilesAsync(FilterChannelTilesArgs args)
        {
            args.PlatformCodename = this.devicePlatform.PlatformCodename;
            // The token is read at call time and overwrites the caller's value.
            args.Token = tokenManager.Token;

            return await this.httpClientService.DoPostAsync<FilterChannelTilesArgs, FilterChannelTilesResponse>(new ApiRequestData<FilterChannelTilesArgs>()
            {
                ApiRequestArgs = args,
                TargetUrl = $"EpgTile/FilterChannelTiles"
            });
        }

        public async Task<ApiResponseWrapper<FilterProgramTilesResponse>> FilterProgramTilesAsync(FilterProgramTilesArgs args)
        {
            // Only the platform code is stamped; program tile queries go out without a token, as
            // does GetAvailableDays below.
            args.PlatformCodename = this.devicePlatform.PlatformCodename;

            return await this.httpClientService.DoPostAsync<FilterProgramTilesArgs, FilterProgramTilesResponse>(new ApiRequestData<FilterProgramTilesArgs>()
            {
                ApiRequestArgs = args,
                TargetUrl = $"EpgTile/FilterProgramTiles"
            });
        }

        /// <summary>
        /// Asks which days have tiles; the response is handed back unchanged.
        /// </summary>
        public async Task<ApiResponseWrapper<GetTilesAvailableDaysResponse>> GetAvailableDaysAsync(GetTilesAvailableDaysArgs args)
        {
            args.PlatformCodename = this.devicePlatform.PlatformCodename;

            return await this.httpClientService.DoPostAsync<GetTilesAvailableDaysArgs, GetTilesAvailableDaysResponse>(new ApiRequestData<GetTilesAvailableDaysArgs>()
            {
                ApiRequestArgs = args,
                TargetUrl = $"EpgTile/GetAvailableDays"
            });
        }

        public async Task<ApiResponseWrapper<FilterNowOnTvTilesResponse>> FilterNowOnTvTilesAsync(FilterNowOnTvTilesArgs args)
        {
            args.PlatformCodename = this.devicePlatform.PlatformCodename;
            // The token is refreshed from tokenManager on every call, as in
            // FilterChannelTilesAsync.
            args.Token = tokenManager.Token;

            // This is the only GET in the class; how the args are carried on a GET is decided by
            // httpClientService.
            return await this.httpClientService.DoGetAsync<FilterNowOnTvTilesArgs, FilterNowOnTvTilesResponse>(new ApiRequestData<FilterNowOnTvTilesArgs>()
            {
                ApiRequestArgs = args,
                TargetUrl = $"EpgTile/FilterNowOnTvTiles"
            });
        }
    }
}
