using System;

namespace QuasaNor.Api.Network
{
    [Serializable]
    public class ServiceClientInfo
    {
        /// <summary>
        /// Values are set only here; private setters keep them fixed afterwards.
        /// </summary>
        public ServiceClientInfo(string iPAddress, int port)
        {
            IPAddress = iPAddress;
            Port = port;
        }

        /// <summary>
        /// The server's IP address.
        /// </summary>
        public string IPAddress { get; private set; }

        /// <summary>
        /// The server's port.
        /// </summary>
        public int Port { get; private set; }
    }
}
