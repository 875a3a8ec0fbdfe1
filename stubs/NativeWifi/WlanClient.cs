// Stand-in for the Windows Native Wifi API wrapper (namespace TorveTor.Core.Common.NativeWifi: WlanClient over
// wlanapi.dll), which exists only on Windows. Only the members the program calls (FormEvents.GetRssi, and the
// unused fields of SocketClient's TransportClient/TransportClientFactory). There is no WLAN API here, so the
// client lists no wireless interfaces; Status tells whether any network connection is up.
using System.Net.NetworkInformation;

namespace TorveTor.Core.Common.NativeWifi
{
    public class WlanClient
    {
        /// <summary>The wireless interfaces: none without the Windows WLAN service.</summary>
        public WlanInterface[] Interfaces { get; } = new WlanInterface[0];

        /// <summary>True when some network connection is available.</summary>
        public bool Status => NetworkInterface.GetIsNetworkAvailable();

        public class WlanInterface
        {
            internal WlanInterface()
            {
            }

            public Wlan.WlanInterfaceState InterfaceState { get; internal set; }

            public Wlan.WlanConnectionAttributes CurrentConnection { get; internal set; }

            public int RSSI { get; internal set; }

            public Wlan.WlanAvailableNetwork[] GetAvailableNetworkList(int flags)
            {
                return new Wlan.WlanAvailableNetwork[0];
            }
        }
    }

    public static class Wlan
    {
        public enum WlanInterfaceState
        {
            NotReady,
            Connected
        }

        public struct WlanConnectionAttributes
        {
            public WlanInterfaceState isState;
            public string profileName;
        }

        public struct WlanAvailableNetwork
        {
        }
    }
}
