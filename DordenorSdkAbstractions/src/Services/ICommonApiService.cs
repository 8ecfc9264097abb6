/*
 * Backend calls shared by every app: the configuration download.
 */
using System.Threading.Tasks;
using Dordenor.Common.Messages;
using Dordenor.Sdk.Abstractions.Data;

namespace Dordenor.Sdk.Abstractions.Services
{
    public interface ICommonApiService
    {
        Task<ApiResponseWrapper<GetSettingsResponse>> GetConfigurationAsync(GetSettingsArgs args);
    }
}
