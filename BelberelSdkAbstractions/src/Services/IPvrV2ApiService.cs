/*
 * Declares one asynchronous V2 recordings query returning GetRecordingsV2Response inside
 * ApiResponseWrapper.
 */
using System.Threading.Tasks;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Video.Pvr.Messages;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IPvrV2ApiService
    {
        Task<ApiResponseWrapper<GetRecordingsV2Response>> GetRecordingsAsync(GetRecordingsV2Args args);
    }
}
