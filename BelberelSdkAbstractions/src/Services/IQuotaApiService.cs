/*
 * Declares asynchronous quota get and set requests, each taking an args message and returning its
 * response inside ApiResponseWrapper.
 */
using System.Threading.Tasks;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Video.Pvr.Messages;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IQuotaApiService
    {
        Task<ApiResponseWrapper<GetQuotaResponse>> GetQuotaAsync(GetQuotaArgs args);
        Task<ApiResponseWrapper<SetQuotaResponse>> SetQuotaAsync(SetQuotaArgs args);
    }
}
