/*
 * Asks the IP check service for the device's public address.
 */
using System.Threading.Tasks;
using Dordenor.Sdk.Abstractions.Data;

namespace Dordenor.Sdk.Abstractions.Services
{
    public interface ICheckMyIpService
    {
        bool IsInitializedCorrectly { get; }

        Task<CheckMyIpResult> GetMyIpAsync();

        void SetApiBaseUrl(string apiBaseUrl);
    }
}
