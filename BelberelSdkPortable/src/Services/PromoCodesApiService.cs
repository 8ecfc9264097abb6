using System.Collections.Generic;
using System.Threading.Tasks;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Services.Implementations;
using Dordenor.Video.PromoCodes.Contracts.Messages;
using Belberel.Sdk.Abstractions.Services;

namespace Belberel.Sdk.Portable.Services
{
    public class PromoCodesApiService : DordenorApiService, IPromoCodesApiService
    {
        private readonly IDevicePlatform devicePlatform;
        private readonly ITokenManager tokenManager;

        private readonly string serviceCodename = "PromoCodes";

        public PromoCodesApiService(AppSettings appSettings, IDevicePlatform devicePlatform, IHttpClientService httpClientService, ITokenManager tokenManager) : base(httpClientService, appSettings)
        {
            this.devicePlatform = devicePlatform;
            this.tokenManager = tokenManager;
        }

        public async Task<ApiResponseWrapper<UseFreeCodeResult>> UseFreePromoCodeAsync(UseFreeCodeArgs args)
        {
            args.PlatformCodename = devicePlatform.PlatformCodename;
            args.Token = tokenManager.Token;

            return await httpClientService.DoPostAsync<UseFreeCodeArgs, UseFreeCodeResult>(
                new ApiRequestData<UseFreeCodeArgs>
                {
                    ApiRequestArgs = args,
                    TargetUrl = $"{serviceCodename}/UseFreeCode"
                });
        }

        public async Task<ApiResponseWrapper<GetPromoCodeDetailsResponse>> GetPromoCodeDetailsAsync(GetPromoCodeDetailsArgs args)
        {
            args.PlatformCodename = devicePlatform.PlatformCodename;
            args.UserToken = tokenManager.Token;

            var propertyMap = new Dictionary<string, string>
            {
                [nameof(args.PromoCode)] = "code",
                [nameof(args.UserToken)] = "token"
            };

            return await httpClientService.DoGetAsync<GetPromoCodeDetailsArgs, GetPromoCodeDetailsResponse>(
                new ApiRequestData<GetPromoCodeDetailsArgs>
                {
                    ApiRequestArgs = args,
                    TargetUrl = $"{serviceCodename}/GetPromoCodeDetails",
                    PropertiesMap = propertyMap
                });
        }
    }
}
