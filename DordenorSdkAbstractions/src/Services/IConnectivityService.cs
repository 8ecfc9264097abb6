/*
 * Reads the device's network access against the access the app needs.
 */
using Xamarin.Essentials;

namespace Dordenor.Sdk.Abstractions.Services
{
    public interface IConnectivityService
    {
        bool IsNetworkConnected { get; }

        NetworkAccess DesiredNetworkAccess { get; }
    }
}
