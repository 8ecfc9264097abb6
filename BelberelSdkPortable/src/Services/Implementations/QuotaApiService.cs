/*
 * Reads and sets the user's quota through the "Quota" API. Each method writes the platform
 * codename and the current token into the args before sending.
 */
using System.Threading.Tasks;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Services.Implementations;
using Dordenor.Video.Pvr.Messages;
using Belberel.Sdk.Abstractions.Services;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class QuotaApiService : DordenorApiService, IQuotaApiService
    {
        public QuotaApiService(IHttpClientService httpClientService, AppSettings appSettings, IDevicePlatform devicePlatform, ITokenManager tokenManager)
            : base(httpClientService, appSettings)
        {
            this.devicePlatform = devicePlatform;
            this.tokenManager = tokenManager;
        }

        private readonly string serviceCodename = "Quota";
        private readonly IDevicePlatform devicePlatform;
        private readonly ITokenManager tokenManager;

        /// <summary>
        /// The token is read at call time, so a token renewed by the token manager between calls is
        /// used.
        /// </summary>
        public async Task<ApiResponseWrapper<GetQuotaResponse>> GetQuotaAsync(GetQuotaArgs args) {
            args.PlatformCodename = this.devicePlatform.PlatformCodename;
            args.Token = tokenManager.Token;
            return await httpClientService.DoGetAsync<GetQuotaArgs, GetQuotaResponse>(new ApiRequestData<GetQuotaArgs>
            {
                ApiRequestArgs = args,
                TargetUrl = $"{this.serviceCodename}/GetQuota",
            });
        }

        /// <summary>
        /// Setting the quota is sent with DoGetAsync, the same GET helper the read uses, not
        /// DoPostAsync.
        /// </summary>
        public async Task<ApiResponseWrapper<SetQuotaResponse>> SetQuotaAsync(SetQuotaArgs args) {
            args.PlatformCodename = this.devicePlatform.PlatformCodename;
            args.Token = tokenManager.Token;
            return await httpClientService.DoGetAsync<SetQuotaArgs, SetQuotaResponse>(new ApiRequestData<SetQuotaArgs>
            {
                ApiRequestArgs = args,
                TargetUrl = $"{this.serviceCodename}/SetQuota",
            });
        }
    }
}
