using System.Net.NetworkInformation;

namespace RenneBex.Services
{
    /// <summary>
    /// Settings the projects module reads under the name Config.
    /// </summary>
    public static class Config
    {
        /// <summary>
        /// True when a network connection is up. Only the local network interfaces are asked; no
        /// address is contacted.
        /// </summary>
        public static bool CheckForInternetConnection()
        {
            return NetworkInterface.GetIsNetworkAvailable();
        }
    }
}
