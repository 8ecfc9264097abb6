/*
 * Sends content-acquisition requests to the player API. AcquireContentAsync stamps the caller's
 * args with the device platform codename and the current token, then posts them to the relative
 * path "Player/AcquireContent" through the HTTP client service inherited from the base class,
 * returning the wrapped response.
 */
using System;
using System.Threading.Tasks;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Services.Implementations;
using Dordenor.Video.Contracts;
using Belberel.Sdk.Abstractions.Services;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class PlayerApiService : DordenorApiService , IPlayerApiService
    {
        private readonly IDevicePlatform devicePlatform;
        private readonly ITokenManager tokenManager;
        public PlayerApiService(IHttpClientService httpClientService, AppSettings appSettings,IDevicePlatform devicePlatform,
            ITokenManager tokenManager) :base(httpClientService, appSettings)
        {
            this.devicePlatform = devicePlatform;
            this.tokenManager = tokenManager;
        }

        public async Task<ApiResponseWrapper<AcquireContentResponseV2>> AcquireContentAsync(AcquireContentV2Args args)
        {
            // The args object is changed in place, so any platform codename or token the caller
            // already set is overwritten before the post.
            args.PlatformCodename = devicePlatform.PlatformCodename;
            args.Token = tokenManager.Token;
            
            return await httpClientService.DoPostAsync<AcquireContentV2Args, AcquireContentResponseV2>(new ApiRequestData<AcquireContentV2Args>
            {
                ApiRequestArgs = args,
                TargetUrl = "Player/AcquireContent"
            });
        }
    }
}
