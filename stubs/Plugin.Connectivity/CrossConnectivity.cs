// Stand-in for the Xam.Plugin.Connectivity package: CrossConnectivity.Current answers from the
// machine's network interfaces (System.Net.NetworkInformation). It is connected when any interface
// is up; the loopback interface counts, since the shop stand-in runs on 127.0.0.1. The host drops
// the network with the static switch CrossConnectivity.IsSwitchedOff = true (not connected, no
// connection types) and brings it back with false. Wireless80211 maps to WiFi, the Ethernet kinds to
// Desktop, everything else to Other.
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        private static readonly IConnectivity Implementation = new ConnectivityImplementation();

        /// <summary>Set by the host to play a phone whose network is off.</summary>
        public static bool IsSwitchedOff { get; set; }

        public static IConnectivity Current
        {
            get { return Implementation; }
        }

        private class ConnectivityImplementation : IConnectivity
        {
            public bool IsConnected
            {
                get { return !IsSwitchedOff && UpInterfaces().Any(); }
            }

            public IEnumerable<ConnectionType> ConnectionTypes
            {
                get
                {
                    if (IsSwitchedOff)
                    {
                        return Enumerable.Empty<ConnectionType>();
                    }
                    return UpInterfaces().Select(i => ToConnectionType(i.NetworkInterfaceType)).Distinct().ToList();
                }
            }

            private static IEnumerable<NetworkInterface> UpInterfaces()
            {
                // Linux reports the loopback interface's state as Unknown though it works.
                return NetworkInterface.GetAllNetworkInterfaces().Where(i =>
                    i.OperationalStatus == OperationalStatus.Up
                    || (i.NetworkInterfaceType == NetworkInterfaceType.Loopback && i.OperationalStatus == OperationalStatus.Unknown));
            }

            private static ConnectionType ToConnectionType(NetworkInterfaceType type)
            {
                switch (type)
                {
                    case NetworkInterfaceType.Wireless80211:
                        return ConnectionType.WiFi;
                    case NetworkInterfaceType.Ethernet:
                    case NetworkInterfaceType.Ethernet3Megabit:
                    case NetworkInterfaceType.FastEthernetT:
                    case NetworkInterfaceType.FastEthernetFx:
                    case NetworkInterfaceType.GigabitEthernet:
                        return ConnectionType.Desktop;
                    default:
                        return ConnectionType.Other;
                }
            }
        }
    }
}
