/*
 * Declares account API calls for authentication, logout, registration and local password change,
 * set and reset request, each returning its response in an ApiResponseWrapper.
 */
using Dordenor.Go.Contracts.Messages;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Video.Contracts.Messages;
using Belberel.Sdk.Abstractions.Data;
using System.Threading.Tasks;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IDordenorGoAccountApiService
    {
        Task<ApiResponseWrapper<AuthenticateResponse>> AuthenticateAsync(AuthenticateArgs args);

        Task<ApiResponseWrapper<LogoutResponse>> LogoutAsync(LogoutArgs args);

        Task<ApiResponseWrapper<RegisterResponse>> RegisterAsync(RegisterArgs args);

        Task<ApiResponseWrapper<LocalChangePasswordResult>> ChangeUserPasswordAsync(BelberelLocalChangePasswordArgs args);

        Task<ApiResponseWrapper<SetLocalPasswordResult>> SetUserPasswordAsync(BelberelSetLocalPasswordArgs args);

        /// <summary>
        /// Unlike its siblings, this method has no Async suffix, though it still returns a Task.
        /// </summary>
        Task<ApiResponseWrapper<RequestLocalPasswordResetResult>> RequestPasswordReset(RequestLocalPasswordResetArgs args);
    }
}
