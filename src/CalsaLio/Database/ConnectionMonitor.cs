using System.Net.NetworkInformation;

namespace CalsaLio.Database
{
    public static class ConnectionMonitor
    {
        /// <summary>
        /// Whether any network interface is up; it does not test that a server can be reached.
        /// </summary>
        public static bool IsConnected => NetworkInterface.GetIsNetworkAvailable();
    }
}
