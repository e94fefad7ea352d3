using System.Net;
using System.Net.Sockets;

namespace QuasaNor.Api.Network
{
    /// <summary>
    /// The UDP state object
    /// </summary>
    public class UdpState
    {
        /// <summary>
        /// Creates a new instance of <see cref="UdpState"/>
        /// </summary>
        /// <param name="endpoint">The endpoint.</param>
        /// <param name="client">The client.</param>
        public UdpState(IPEndPoint endpoint, UdpClient client)
        {
            // Endpoint and client are set only here; private setters keep the pair fixed for
            // whoever holds this state.
            Endpoint = endpoint; 
            Client = client;
        } 

        /// <summary>
        /// Gets the endpoint.
        /// </summary>
        /// <value>
        /// The endpoint.
        /// </value>
        public IPEndPoint Endpoint { get; private set; }

        /// <summary>
        /// Gets the client.
        /// </summary>
        /// <value>
        /// The client.
        /// </value>
        public UdpClient Client { get; private set; }
    }
}
