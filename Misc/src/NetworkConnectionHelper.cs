using System;
using System.Net.NetworkInformation;

namespace Misc
{
    /// <summary>
    /// Network state of the machine: on when any interface other than loopback is up.
    /// </summary>
    public class NetworkConnectionHelper : INetworkConnectionHelper
    {
        private static readonly NetworkConnectionHelper _instance = new NetworkConnectionHelper();
        public static NetworkConnectionHelper Instance
        {
            get { return _instance; }
        }

        private NetworkConnectionHelper()
        {
            NetworkChange.NetworkAvailabilityChanged += (sender, args) => InternetConnectionStatusChanged(args.IsAvailable);
        }

        public bool InternetConnectionIsOn
        {
            get { return NetworkInterface.GetIsNetworkAvailable(); }
        }

        public event Action<bool> InternetConnectionStatusChanged = isOn => { };
    }
}
