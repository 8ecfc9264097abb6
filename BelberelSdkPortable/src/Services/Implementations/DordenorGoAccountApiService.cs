/*
 * Sends account requests to the DordenorGoAccount service. Each method writes values into the
 * caller's args object in place: the device platform code, plus the current token for the password
 * calls. It then posts the args through the inherited httpClientService to a relative path and
 * returns the wrapped response without inspecting it. The only shared state is read-only:
 * devicePlatform and tokenManager are read at the moment of each call. No method depends on
 * another having run first, but the password change and set calls carry whatever token
 * tokenManager holds when they start.
 */
using System.Threading.Tasks;
using Dordenor.Go.Contracts.Messages;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Services.Implementations;
using Dordenor.Video.Contracts.Messages;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class DordenorGoAccountApiService : DordenorApiService, IDordenorGoAccountApiService
    {
        private readonly IDevicePlatform devicePlatform;
        private readonly ITokenManager tokenManager;
        /// <summary>
        /// Prefix of every target path built below, so the login call goes to
        /// "DordenorGoAccount/Authenticate".
        /// </summary>
        private readonly string serviceCodename = "DordenorGoAccount";

        /// <summary>
        /// The base constructor keeps httpClientService for the posts; the platform and token
        /// sources are only read later, once per request.
        /// </summary>
        public DordenorGoAccountApiService(
            IHttpClientService httpClientService,
            AppSettings appSettings,
            IDevicePlatform devicePlatform,
            ITokenManager tokenManager)
            : base (httpClientService, appSettings)
        {
            this.devicePlatform = devicePlatform;
            this.tokenManager = tokenManager;
        }

        // Method used for Login
        public async Task<ApiResponseWrapper<AuthenticateResponse>> AuthenticateAsync(AuthenticateArgs args)
        {
            // The args object is changed in place, so the caller's instance keeps these values
            // after the call. LongExpiration is forced to true on every login, whatever the caller
            // set.
            args.PlatformCodename = this.devicePlatform.PlatformCodename;
            args.LongExpiration = true;

            return await this.httpClientService.DoPostAsync<AuthenticateArgs, AuthenticateResponse>(new ApiRequestData<AuthenticateArgs>()
            {
                ApiRequestArgs = args,
                TargetUrl = $"{this.serviceCodename}/Authenticate"
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// Posts args unchanged: neither a platform code nor a token is added here, so the caller
        /// must fill in whatever the logout needs.
        /// </summary>
        public async Task<ApiResponseWrapper<LogoutResponse>> LogoutAsync(LogoutArgs args)
        {
            return await this.httpClientService.DoPostAsync<LogoutArgs, LogoutResponse>(new ApiRequestData<LogoutArgs>()
            {
                ApiRequestArgs = args,
                TargetUrl = $"{this.serviceCodename}/Logout"
            }).ConfigureAwait(false);
        }

        // Register method.
        public async Task<ApiResponseWrapper<RegisterResponse>> RegisterAsync(RegisterArgs args)
        {
            // Only the platform code is stamped; a registration goes out without a token.
            args.PlatformCodename = this.devicePlatform.PlatformCodename;

            return await this.httpClientService.DoPostAsync<RegisterArgs, RegisterResponse>(new ApiRequestData<RegisterArgs>()
            {
                ApiRequestArgs = args,
                TargetUrl = $"{this.serviceCodename}/Register"
            }).ConfigureAwait(false);
        }

        // ChangeUserPassword method.
        public async Task<ApiResponseWrapper<LocalChangePasswordResult>> ChangeUserPasswordAsync(BelberelLocalChangePasswordArgs args)
        {
            // The token is copied from tokenManager at call time and overwrites any token the
            // caller put in args.
            args.PlatformCodename = this.devicePlatform.PlatformCodename;
            args.Token = tokenManager.Token;

            return await this.httpClientService.DoPostAsync<BelberelLocalChangePasswordArgs, LocalChangePasswordResult>(new ApiRequestData<BelberelLocalChangePasswordArgs>()
            {
                ApiRequestArgs = args,
                TargetUrl = $"{this.serviceCodename}/ChangePassword"
            }).ConfigureAwait(false);
        }

        // SetUserPassword method.
        public async Task<ApiResponseWrapper<SetLocalPasswordResult>> SetUserPasswordAsync(BelberelSetLocalPasswordArgs args)
        {
            args.PlatformCodename = this.devicePlatform.PlatformCodename;
            // As in the change call, the platform code and current token overwrite the caller's
            // values before posting to SetPassword.
            args.Token = tokenManager.Token;

            return await this.httpClientService.DoPostAsync<BelberelSetLocalPasswordArgs, SetLocalPasswordResult>(new ApiRequestData<BelberelSetLocalPasswordArgs>()
            {
                ApiRequestArgs = args,
                TargetUrl = $"{this.serviceCodename}/SetPassword"
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// Unlike the two password calls above, no token is attached here, only the platform code.
        /// </summary>
        public async Task<ApiResponseWrapper<RequestLocalPasswordResetResult>> RequestPasswordReset(RequestLocalPasswordResetArgs args)
        {
            args.PlatformCodename = this.devicePlatform.PlatformCodename;

            return await this.httpClientService.DoPostAsync<RequestLocalPasswordResetArgs, RequestLocalPasswordResetResult>(new ApiRequestData<RequestLocalPasswordResetArgs>()
            {
                ApiRequestArgs = args,
                TargetUrl = $"{this.serviceCodename}/RequestPasswordReset"
            }).ConfigureAwait(false);
        }

    }
}
