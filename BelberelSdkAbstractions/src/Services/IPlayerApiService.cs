/*
 * Declares one asynchronous content-acquire request whose response comes wrapped in
 * ApiResponseWrapper rather than as a bare response.
 */
using System.Threading.Tasks;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Video.Contracts;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IPlayerApiService
    {
        Task<ApiResponseWrapper<AcquireContentResponseV2>> AcquireContentAsync(AcquireContentV2Args args);
    }
}
