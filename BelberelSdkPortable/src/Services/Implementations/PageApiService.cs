/*
 * Fetches page and section content from the DordenorGoPage remote service. Each public method
 * first stamps the caller's args with the current session token and the device's platform
 * codename. It then passes them to the httpClientService inherited from DordenorApiService as a
 * GET to a relative route built from the service codename.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Dordenor.Go.Contracts.Messages;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Services.Implementations;
using Belberel.Sdk.Abstractions.Services;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class PageApiService : DordenorApiService, IPageApiService
    {
        private readonly IDevicePlatform devicePlatform;

        private readonly ITokenManager tokenManager;
        /// <summary>
        /// Prefix for every route this class calls, e.g. DordenorGoPage/GetPageContent.
        /// </summary>
        private readonly string serviceCodename = "DordenorGoPage";

        public PageApiService(IHttpClientService httpClientService, AppSettings appSettings, IDevicePlatform devicePlatform, ITokenManager tokenManager) : base(httpClientService, appSettings)
        {
            this.devicePlatform = devicePlatform;
            this.tokenManager = tokenManager;
        }

        public async Task<ApiResponseWrapper<GetPageContentResponse>> GetPageContentAsync(GetPageContentArgs args)
        {
            // Writes into the caller's args object and overwrites any Token or PlatformCodename it
            // already held. The token is read at call time, so a token that changes between calls
            // is picked up.
            args.Token = tokenManager.Token;
            args.PlatformCodename = devicePlatform.PlatformCodename;
            return await httpClientService.DoGetAsync<GetPageContentArgs, GetPageContentResponse>(new ApiRequestData<GetPageContentArgs>
            {
                ApiRequestArgs = args,
                TargetUrl = serviceCodename + "/GetPageContent"
            });
        }

        public async Task<ApiResponseWrapper<GetSectionContentResponse>> GetSectionContentAsync(GetSectionContentArgs args)
        {
            args.Token = tokenManager.Token;
            args.PlatformCodename = devicePlatform.PlatformCodename;
            return await httpClientService.DoGetAsync<GetSectionContentArgs, GetSectionContentResponse>(new ApiRequestData<GetSectionContentArgs>
            {
                ApiRequestArgs = args,
                TargetUrl = serviceCodename + "/GetSectionContent"
            });
        }
    }
}
