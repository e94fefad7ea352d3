using System;
using QuasaNor.Api.Network;

namespace QuasaNor.Client.Network
{
    /// <summary>
    /// Carries the service info that a device sent back to a discovery broadcast.
    /// </summary>
    public class PingBackReceivedEventArgs : EventArgs
    {
        public PingBackReceivedEventArgs(ServiceInfo serviceInfo)
        {
            ServiceInfo = serviceInfo;
        }

        public ServiceInfo ServiceInfo { get; private set; }
    }
}
