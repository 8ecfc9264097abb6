/*
 * Bootstrap calls: the main bootstrap response and a fallback that returns a mobile management
 * response.
 */
using System.Threading.Tasks;
using Dordenor.Go.Contracts.Messages;
using Dordenor.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Data;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IBootstrapApiService
    {
        Task<ApiResponseWrapper<BootstrapResponse>> BootstrapAsync();

        Task<ApiResponseWrapper<MobileManagementResponse>> BootstrapFallbackAsync();
    }
}
