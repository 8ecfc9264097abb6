/*
 * Sends search requests to the Tile service's Search endpoint. Before posting, it stamps each
 * request with the device platform codename and the current token. The request goes out through
 * the HTTP client inherited from the base API service.
 */
using System;
using System.Threading.Tasks;

using Dordenor.Belberel.Tiles.Denormalization;
using Dordenor.Belberel.Tiles.Messages;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Services.Implementations;
using Belberel.Sdk.Abstractions.Services;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class SearchApiService : DordenorApiService, ISearchApiService
    {
        private readonly IDevicePlatform devicePlatform;
        private readonly ITokenManager tokenManager;

        /// <summary>
        /// Used as the URL prefix, so requests target "Tile/Search".
        /// </summary>
        private readonly string serviceCodename = "Tile";

        public SearchApiService(IHttpClientService httpClientService,
                                AppSettings appSettings,
                                IDevicePlatform devicePlatform,
                                ITokenManager tokenManager) : base(httpClientService, appSettings)
        {
            this.devicePlatform = devicePlatform;
            this.tokenManager = tokenManager;
        }

        public async Task<ApiResponseWrapper<SearchResponse>> SearchAsync(SearchArgs args, System.Threading.CancellationToken? cancellationToken = default)
        {
            // Cancellation is checked before the arguments are modified. A null token skips the
            // check.
            cancellationToken?.ThrowIfCancellationRequested();

            // These assignments change the caller's args object itself, overwriting any platform
            // or token already set on it.
            args.PlatformCodename = devicePlatform.PlatformCodename;
            args.TokenValue = tokenManager.Token;

            // ConfigureAwait(false) lets the continuation run without returning to the caller's
            // synchronization context.
            return await httpClientService.DoPostAsync<SearchArgs, SearchResponse>
                        (new ApiRequestData<SearchArgs>
                        {
                            CancellationToken = cancellationToken,
                            ApiRequestArgs = args,
                            TargetUrl = String.Concat(serviceCodename, "/Search")
                        }).ConfigureAwait(false);
        }
    }
}
