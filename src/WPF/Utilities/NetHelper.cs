using System.Linq;
using System.Net.NetworkInformation;

namespace Utilities
{
    public static class NetHelper
    {
        /// <summary>
        /// True when a network is up. The advanced check also wants an active interface, other than
        /// loopback or a tunnel, that has a gateway to route beyond the local network.
        /// </summary>
        public static bool IsConnectedToInternet(bool advancedCheck)
        {
            if (!NetworkInterface.GetIsNetworkAvailable())
                return false;
            if (!advancedCheck)
                return true;

            return NetworkInterface.GetAllNetworkInterfaces().Any(n =>
                n.OperationalStatus == OperationalStatus.Up
                && n.NetworkInterfaceType != NetworkInterfaceType.Loopback
                && n.NetworkInterfaceType != NetworkInterfaceType.Tunnel
                && n.GetIPProperties().GatewayAddresses.Count > 0);
        }
    }
}
