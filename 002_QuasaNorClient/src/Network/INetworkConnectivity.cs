/*
 * A connectivity status query, a ConnectionChanged event and an IP availability check; the status
 * values are distinct powers of two.
 */
using System;
using System.Net;

namespace QuasaNor.Client.Network
{
    public interface INetworkConnectivity
    {
        NetworkConnectivityStatus GetNetworkConnectivityStatus();
        event EventHandler ConnectionChanged;
        bool IsIPAddressAvailable(IPAddress address);
    }

    public enum NetworkConnectivityStatus
    {
        NotReachable = 1,
        ReachableViaCarrierDataNetwork = 2,
        ReachableViaWifiNetwork = 4
    }
}
