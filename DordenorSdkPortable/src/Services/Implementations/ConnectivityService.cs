/*
 * Reports the device as connected when the current network access reaches the desired level, which
 * defaults to full internet.
 */
using Dordenor.Sdk.Abstractions.Services;
using Xamarin.Essentials;

namespace Dordenor.Sdk.Portable.Services.Implementations
{
    public class ConnectivityService : IConnectivityService
    {
        /// <summary>
        /// Compares the enum's numeric values, so with the default Internet target a
        /// ConstrainedInternet or Local state counts as not connected.
        /// </summary>
        public bool IsNetworkConnected => (int)Connectivity.NetworkAccess >= (int)DesiredNetworkAccess;

        public NetworkAccess DesiredNetworkAccess { get; } = NetworkAccess.Internet;
    }
}
