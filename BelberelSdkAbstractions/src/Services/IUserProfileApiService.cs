/*
 * Declares one asynchronous profile request returning GetProfileResponse inside
 * ApiResponseWrapper.
 */
using System.Threading.Tasks;
using Dordenor.Go.Contracts.Messages;
using Dordenor.Sdk.Abstractions.Data;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IUserProfileApiService
    {
        Task<ApiResponseWrapper<GetProfileResponse>> GetUserProfileAsync(GetProfileArgs args);
    }
}
