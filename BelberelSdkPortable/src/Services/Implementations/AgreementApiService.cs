/*
 * Calls the agreement endpoints through the base class's HTTP client, addressing each by a
 * relative target made of Agreement and the operation name. Reads go out as GET and writes as
 * POST. The three user-specific calls copy the token manager's current token into the caller's
 * args before sending. The args object is therefore modified and the token is read at call time,
 * while GetAgreementsAsync sends its args unchanged.
 */
using Belberel.Sdk.Abstractions.Services;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Services.Implementations;
using Dordenor.Video.Agreements.Messages;
using System.Threading.Tasks;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class AgreementApiService : DordenorApiService, IAgreementApiService
    {
        private readonly ITokenManager tokenManager;
        /// <summary>
        /// Prefix of every target path, giving for example Agreement/GetUserAgreements.
        /// </summary>
        private readonly string serviceCodename = "Agreement";

        public AgreementApiService(IHttpClientService httpClientService, AppSettings appSettings, ITokenManager tokenManager)
            : base(httpClientService, appSettings)
        {
            this.tokenManager = tokenManager;
        }

        public async Task<ApiResponseWrapper<GetAgreementsResponse>> GetAgreementsAsync(GetAgreementsArgs args)
        {
            return await httpClientService.DoGetAsync<GetAgreementsArgs, GetAgreementsResponse>(
                new ApiRequestData<GetAgreementsArgs>
                {
                    ApiRequestArgs = args,
                    TargetUrl = serviceCodename + "/GetAgreements"
                });
        }

        public async Task<ApiResponseWrapper<GetUserAgreementsResponse>> GetUserAgreementsAsync(GetUserAgreementsArgs args)
        {
            // Overwrites any UserToken the caller already set on the args.
            args.UserToken = tokenManager.Token;

            return await httpClientService.DoGetAsync<GetUserAgreementsArgs, GetUserAgreementsResponse>(
                new ApiRequestData<GetUserAgreementsArgs>
                {
                    ApiRequestArgs = args,
                    TargetUrl = serviceCodename + "/GetUserAgreements"
                });
        }

        public async Task<ApiResponseWrapper<SetUserAgreementResponse>> SetUserAgreementAsync(SetUserAgreementArgs args)
        {
            args.UserToken = tokenManager.Token;

            // Writes use POST, unlike the two reads above.
            return await httpClientService.DoPostAsync<SetUserAgreementArgs, SetUserAgreementResponse>(
                new ApiRequestData<SetUserAgreementArgs>
                {
                    ApiRequestArgs = args,
                    TargetUrl = serviceCodename + "/SetUserAgreement"
                });
        }

        public async Task<ApiResponseWrapper<SetUserAgreementsResponse>> SetUserAgreementsAsync(SetUserAgreementsArgs args)
        {
            args.UserToken = tokenManager.Token;

            return await httpClientService.DoPostAsync<SetUserAgreementsArgs, SetUserAgreementsResponse>(
                new ApiRequestData<SetUserAgreementsArgs>
                {
                    ApiRequestArgs = args,
                    TargetUrl = serviceCodename + "/SetUserAgreements"
                });
        }
    }
}
