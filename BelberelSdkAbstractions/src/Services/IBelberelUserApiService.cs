using Dordenor.Belberel.User.Contracts.Messages;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Video.Contracts.Messages;
using System.Threading.Tasks;

namespace Belberel.Sdk.Abstractions.Services
{
    /// <summary>
    /// Interface for all Belberel API requests encapsulation.
    /// </summary>
    public interface IBelberelUserApiService
    {
        /// <summary>
        /// Requests Belberel API for user attributes for specified user and scope.
        /// </summary>
        /// <param name="args">A necessary request data object</param>
        Task<ApiResponseWrapper<GetUserAttributesResponse>> GetUserAttributesAsync(GetUserAttributesArgs args);

        /// <summary>
        /// Requests Belberel API for all user messages which meets specified filtering criteria.
        /// </summary>
        /// <param name="args">A necessary request data object</param>
        Task<ApiResponseWrapper<GetUserMessagesResponse>> GetUserMessagesAsync(GetUserMessagesArgs args);

        /// <summary>
        /// Requests Belberel API to mark user message as read.
        /// </summary>
        /// <param name="args">A necessary request data object</param>
        Task<ApiResponseWrapper<MarkAsReadResponse>> MarkAsReadAsync(MarkAsReadArgs args);

        /// <summary>
        /// Requests Belberel API to set (overwrite) user attribute.
        /// </summary>
        /// <param name="args">A necessary request data object</param>
        Task<ApiResponseWrapper<SetUserAttributesResponse>> SetUserAttributesAsync(SetUserAttributesArgs args);

        /// <summary>
        /// Requests Belberel API to set user PIN code.
        /// </summary>
        /// <param name="args">A necessary request data object</param>
        Task<ApiResponseWrapper<SetUserPinCodeResponse>> SetUserPinCodeAsync(SetUserPinCodeArgs args);

        /// <summary>
        /// Requests Belberel API to update user PIN code.
        /// </summary>
        /// <param name="args">A necessary request data object</param>
        Task<ApiResponseWrapper<UpdateUserPinCodeResponse>> UpdateUserPinCodeAsync(UpdateUserPinCodeArgs args);

        /// <summary>
        /// Requests Belberel API to validate user PIN code.
        /// </summary>
        /// <param name="args">A necessary request data object</param>
        Task<ApiResponseWrapper<ValidateUserPinCodeResponse>> ValidateUserPinCodeAsync(ValidateUserPinCodeArgs args);
    }
}
