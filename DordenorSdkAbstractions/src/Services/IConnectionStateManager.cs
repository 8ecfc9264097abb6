/*
 * Tracks whether the device can reach the internet and tells the user when not.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Dordenor.Sdk.Abstractions.Services
{
    public interface IConnectionStateManager
    {
        bool IsConnectedToInternet { get; }

        IObservable<NetworkAccess> WhenConnectivityChanged { get; }

        NetworkAccess DesiredNetworkAccess { get; }

        Task InitializeAsync();

        Task CheckInternetConnectionAsync();

        Task CheckNetworkAlertVisibilityAsync();
    }
}
