using System;
using System.Net;
using System.Net.NetworkInformation;
using QuasaNor.Api;

namespace QuasaNor.Client.Network
{
    /// <summary>
    /// The phone's network is reachable while its Wi-Fi has an address. ConnectionChanged is
    /// raised when the system reports a change of addresses that changes that status.
    /// </summary>
    public class NetworkConnectivity : INetworkConnectivity
    {
        private readonly IDeviceContext _deviceContext;
        private NetworkConnectivityStatus _lastStatus;

        public NetworkConnectivity(IDeviceContext deviceContext)
        {
            _deviceContext = deviceContext;
            _lastStatus = GetNetworkConnectivityStatus();
            NetworkChange.NetworkAddressChanged += OnNetworkAddressChanged;
        }

        public event EventHandler ConnectionChanged;

        public NetworkConnectivityStatus GetNetworkConnectivityStatus()
        {
            var address = _deviceContext.GetCurrentIPAddress();
            return address == null || address.Equals(IPAddress.Any)
                ? NetworkConnectivityStatus.NotReachable
                : NetworkConnectivityStatus.ReachableViaWifiNetwork;
        }

        /// <summary>
        /// An address is available when it answers a ping within a second.
        /// </summary>
        public bool IsIPAddressAvailable(IPAddress address)
        {
            try
            {
                using (var ping = new Ping())
                {
                    return ping.Send(address, 1000).Status == IPStatus.Success;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void OnNetworkAddressChanged(object sender, EventArgs e)
        {
            var status = GetNetworkConnectivityStatus();
            if (status == _lastStatus) { return; }

            _lastStatus = status;
            var connectionChanged = ConnectionChanged;
            if (connectionChanged != null) { connectionChanged(this, EventArgs.Empty); }
        }
    }
}
