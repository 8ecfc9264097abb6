/*
 * Fetches the banners for a slot over HTTP. GetBannersAsync stamps the caller's args with the
 * current platform codename and token, then sends them as a GET through the inherited
 * httpClientService to the "/GetBanners" route under the service codename. The response is
 * deserialized into DordenorGoGetBannersResponse inside an ApiResponseWrapper.
 */
using System;
using System.Threading.Tasks;
using Dordenor.Go.Contracts.Messages;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Infrastructure;
using Dordenor.Sdk.Portable.Services.Implementations;
using Dordenor.Video.Banners.Contracts.Messages;
using Belberel.Sdk.Abstractions.Services;
using JetBrains.Annotations;
using Newtonsoft.Json;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    [UsedImplicitly]
    public class BannersApiService : DordenorApiService, IBannersApiService
    {
        private readonly IDevicePlatform devicePlatform;
        private readonly ITokenManager tokenManager;
        private readonly string serviceCodename = "DordenorGoBanners";

        public BannersApiService(IHttpClientService httpClientService, AppSettings appSettings,
            IDevicePlatform devicePlatform, ITokenManager tokenManager)
            : base(httpClientService, appSettings)
        {
            this.devicePlatform = devicePlatform;
            this.tokenManager = tokenManager;
        }

        public async Task<ApiResponseWrapper<DordenorGoGetBannersResponse>> GetBannersAsync(
            GetBannersArgs args)
        {
            // This writes into the caller's args instance, so after the call it carries the
            // platform and token, and any values the caller set in these two properties are
            // overwritten.
            args.PlatformCodename = devicePlatform.PlatformCodename;
            args.Token = this.tokenManager.Token;
            // TypeNameHandling.None stops Json.NET from reading or writing $type metadata for this
            // request.
            return await httpClientService
                .DoGetAsync<GetBannersArgs, DordenorGoGetBannersResponse>(
                    new ApiRequestData<GetBannersArgs>()
                    {
                        ApiRequestArgs = args,
                        JsonSerializerSettings = new StandardJsonSerializerSettings()
                        {
                            TypeNameHandling = TypeNameHandling.None
                        },
                        TargetUrl = serviceCodename + "/GetBanners"
                    });
        }
    }
}
