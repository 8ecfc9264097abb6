// Stands in for Xamarin.Essentials' Connectivity: reports this machine's network through System.Net.NetworkInformation.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;

namespace Xamarin.Essentials
{
    public enum NetworkAccess
    {
        Unknown,
        None,
        Local,
        ConstrainedInternet,
        Internet
    }

    public enum ConnectionProfile
    {
        Unknown,
        Bluetooth,
        Cellular,
        Ethernet,
        WiFi
    }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public ConnectivityChangedEventArgs(NetworkAccess access, IEnumerable<ConnectionProfile> connectionProfiles)
        {
            this.NetworkAccess = access;
            this.ConnectionProfiles = connectionProfiles;
        }

        public NetworkAccess NetworkAccess { get; }

        public IEnumerable<ConnectionProfile> ConnectionProfiles { get; }
    }

    public static class Connectivity
    {
        private static event EventHandler<ConnectivityChangedEventArgs> connectivityChanged;

        public static NetworkAccess NetworkAccess
        {
            get
            {
                var interfaces = ActiveInterfaces().ToList();
                if (interfaces.Any(i => i.NetworkInterfaceType != NetworkInterfaceType.Loopback))
                {
                    return NetworkAccess.Internet;
                }

                return interfaces.Any() ? NetworkAccess.Local : NetworkAccess.None;
            }
        }

        public static IEnumerable<ConnectionProfile> ConnectionProfiles =>
            ActiveInterfaces().Where(i => i.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                              .Select(i => i.NetworkInterfaceType == NetworkInterfaceType.Wireless80211 ? ConnectionProfile.WiFi
                                         : i.NetworkInterfaceType == NetworkInterfaceType.Ethernet ? ConnectionProfile.Ethernet
                                         : ConnectionProfile.Unknown)
                              .Distinct()
                              .ToList();

        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged
        {
            add
            {
                if (connectivityChanged == null)
                {
                    NetworkChange.NetworkAddressChanged += OnNetworkAddressChanged;
                }

                connectivityChanged += value;
            }

            remove
            {
                connectivityChanged -= value;
                if (connectivityChanged == null)
                {
                    NetworkChange.NetworkAddressChanged -= OnNetworkAddressChanged;
                }
            }
        }

        private static IEnumerable<NetworkInterface> ActiveInterfaces()
        {
            try
            {
                return NetworkInterface.GetAllNetworkInterfaces().Where(i => i.OperationalStatus == OperationalStatus.Up).ToList();
            }
            catch (NetworkInformationException)
            {
                return Enumerable.Empty<NetworkInterface>();
            }
        }

        private static void OnNetworkAddressChanged(object sender, EventArgs e)
        {
            connectivityChanged?.Invoke(null, new ConnectivityChangedEventArgs(NetworkAccess, ConnectionProfiles));
        }
    }
}
