/*
 * Reads and clears the user's query history through the "QueryHistory" API. Both calls write the
 * platform codename and the current token into the args. Clearing is a POST, and reading is a
 * paged GET.
 */
using System;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Services.Implementations;
using Belberel.Sdk.Abstractions.Services;
using System.Threading.Tasks;
using Dordenor.Belberel.Tiles.Messages;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class QueryHistoryApiService : DordenorApiService, IQueryHistoryApiService
    {
        public QueryHistoryApiService(IHttpClientService httpClientService, AppSettings appSettings, IDevicePlatform devicePlatform, ITokenManager tokenManager)
            : base(httpClientService, appSettings)
        {
            this.devicePlatform = devicePlatform;
            this.tokenManager = tokenManager;
        }

        /// <summary>
        /// Prefix for both target URLs.
        /// </summary>
        private readonly string serviceCodename = "QueryHistory";
        private readonly IDevicePlatform devicePlatform;
        private readonly ITokenManager tokenManager;

        public async Task<ApiResponseWrapper<ClearHistoryResponse>> ClearUserHistoryAsync(ClearUserHistoryArgs args)
        {
            args.PlatformCodename = devicePlatform.PlatformCodename;
            args.Token = tokenManager.Token;

            return await httpClientService.DoPostAsync<ClearUserHistoryArgs, ClearHistoryResponse>(new ApiRequestData<ClearUserHistoryArgs>
            {
                ApiRequestArgs = args,
                TargetUrl = $"{serviceCodename}/ClearUserHistory",
            });
        }

        public async Task<ApiResponseWrapper<GetUserHistoryResponse>> GetUserHistoryAsync(GetUserHistoryArgs args)
        {
            args.PlatformCodename = devicePlatform.PlatformCodename;
            args.Token = tokenManager.Token;
            // Paging values are raised to at least 1, so Limit 0 becomes 1 and Page -2 becomes 1,
            // while Page 4 is sent unchanged. The caller's args object keeps the raised values.
            args.Limit = Math.Max(1, args.Limit);
            args.Page = Math.Max(1, args.Page);
            
            return await httpClientService.DoGetAsync<GetUserHistoryArgs, GetUserHistoryResponse>(new ApiRequestData<GetUserHistoryArgs>
            {
                ApiRequestArgs = args,
                TargetUrl = $"{serviceCodename}/GetUserHistory",
            });
        }
    }
}
