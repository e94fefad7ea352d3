/*
 * Discovery listening runs in three steps. StartListening drops any earlier listener, binds a UDP
 * socket to the given address and port, starts a one-shot timer and begins an asynchronous
 * receive. Each received datagram re-arms the receive before it is parsed, so listening goes on
 * until the socket is closed. The timer closes the socket through StopListening and then raises
 * TimedOut. The socket and timer fields are shared between the caller's thread, the receive
 * callbacks and the timer thread, and _lock guards every change to them.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Timers;
using QuasaNor.Api;
using QuasaNor.Api.Network;

namespace QuasaNor.Client.Network
{
    /// <summary>
    /// Listens over UDP on the address and port that a discovery broadcast told the devices to
    /// answer to, and raises PingbackReceived for each service info that arrives until it stops
    /// or times out.
    /// </summary>
    public class PingBackMonitor : IPingBackMonitor
    {
        /// <summary>
        /// Guards the swap and clearing of _udpClient and _timer, because StopListening can run
        /// from a caller and from the timer's thread pool callback at the same moment.
        /// </summary>
        private readonly object _lock = new object();
        private UdpClient _udpClient;
        private Timer _timer;

        public event EventHandler PingbackReceived;
        public event EventHandler TimedOut;

        public void StartListening(ServiceClientInfo serviceClientInfo, double timeoutMilliseconds = 4000)
        {
            // Called before taking the lock, so a second StartListening first closes the earlier
            // socket and timer rather than leaving two listeners bound.
            StopListening();

            lock (_lock)
            {
                var endpoint = new IPEndPoint(IPAddress.Parse(serviceClientInfo.IPAddress), serviceClientInfo.Port);
                _udpClient = new UdpClient();
                // Lets the bind succeed while an earlier socket on the same address and port has
                // not yet released it.
                _udpClient.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                _udpClient.Client.Bind(endpoint);

                // AutoReset false makes the timer fire once. The window runs from the start of
                // listening, not from the last pingback, so with the default every answer must
                // come within 4000 ms.
                _timer = new Timer(timeoutMilliseconds) { AutoReset = false };
                _timer.Elapsed += OnTimedOut;
                _timer.Start();

                // The state carries this client, so later callbacks keep working on the socket
                // they were started on even after _udpClient is replaced or cleared.
                _udpClient.BeginReceive(OnReceived, new UdpState(endpoint, _udpClient));
            }
        }

        public void StopListening()
        {
            lock (_lock)
            {
                if (_timer != null)
                {
                    _timer.Elapsed -= OnTimedOut;
                    _timer.Dispose();
                    _timer = null;
                }

                if (_udpClient != null)
                {
                    _udpClient.Dispose();
                    _udpClient = null;
                }
            }
        }

        private void OnReceived(IAsyncResult result)
        {
            var state = (UdpState)result.AsyncState;
            byte[] data;

            try
            {
                var remoteEndpoint = state.Endpoint;
                data = state.Client.EndReceive(result, ref remoteEndpoint);
                // The next receive is armed before this datagram is parsed, so a payload that
                // fails to deserialize does not end listening.
                state.Client.BeginReceive(OnReceived, state);
            }
            catch (ObjectDisposedException)
            {
                // Listening was stopped.
                return;
            }
            catch (SocketException ex)
            {
                Console.WriteLine("Pingback listening ended: " + ex.Message);
                return;
            }

            ServiceInfo serviceInfo;
            try
            {
                serviceInfo = Helpers.DeserializeObject(data, typeof(ServiceInfo)) as ServiceInfo;
            }
            catch (Exception ex)
            {
                Console.WriteLine("A pingback that isn't a service info was ignored: " + ex.Message);
                return;
            }

            var pingbackReceived = PingbackReceived;
            // The payload is dropped when it deserializes to something other than a ServiceInfo.
            if (serviceInfo != null && pingbackReceived != null) { pingbackReceived(this, new PingBackReceivedEventArgs(serviceInfo)); }
        }

        private void OnTimedOut(object sender, ElapsedEventArgs e)
        {
            // Closing the socket makes the pending receive end with ObjectDisposedException, which
            // stops the receive loop.
            StopListening();

            var timedOut = TimedOut;
            if (timedOut != null) { timedOut(this, EventArgs.Empty); }
        }
    }
}
