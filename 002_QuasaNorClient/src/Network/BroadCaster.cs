using System;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using QuasaNor.Api;
using QuasaNor.Api.Network;

namespace QuasaNor.Client.Network
{
    /// <summary>
    /// Asks the devices for their service info: all of them by a UDP broadcast that tells them
    /// where to answer, or one of them directly over TCP.
    /// </summary>
    public class BroadCaster : IBroadCaster
    {
        /// <summary>
        /// Sends the client info to the broadcast address of the client's /24 network, where the
        /// devices listen; they answer to the client's address and port.
        /// </summary>
        public bool SendServerBroadcast(ServiceClientInfo clientInfo)
        {
            try
            {
                var addressBytes = IPAddress.Parse(clientInfo.IPAddress).GetAddressBytes();
                addressBytes[3] = 255;
                var data = Helpers.SerializeObject(clientInfo, typeof(ServiceClientInfo));

                using (var udpClient = new UdpClient())
                {
                    udpClient.EnableBroadcast = true;
                    udpClient.Send(data, data.Length, new IPEndPoint(new IPAddress(addressBytes), Helpers.BroadcastUdpPort));
                }

                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Sending the server broadcast failed: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// The device answers a connection on its direct broadcast port with its service info.
        /// Every failure, the timeout included, goes to the exception callback.
        /// </summary>
        public Task SendBroadcastToIP(IPAddress ipAddress, Action<IPAddress, ServiceInfo> success, Action<IPAddress, Exception> exception, int timeout = 3000, bool pingIP = true)
        {
            return Task.Factory.StartNew(() =>
            {
                ServiceInfo serviceInfo;

                try
                {
                    if (pingIP)
                    {
                        using (var ping = new Ping())
                        {
                            var reply = ping.Send(ipAddress, timeout);
                            if (reply.Status != IPStatus.Success) { throw new Exception("The device didn't answer the ping: " + reply.Status); }
                        }
                    }

                    using (var tcpClient = new TcpClient())
                    {
                        if (!tcpClient.ConnectAsync(ipAddress, Helpers.DirectBroadcastTcpPort).Wait(timeout)) { throw new TimeoutException("The device didn't accept the connection in time."); }
                        tcpClient.ReceiveTimeout = timeout;

                        using (var reader = new JsonTextReader(new StreamReader(tcpClient.GetStream(), Encoding.UTF8)))
                        {
                            serviceInfo = Newtonsoft.Json.JsonSerializer.CreateDefault().Deserialize<ServiceInfo>(reader);
                        }
                    }

                    if (serviceInfo == null) { throw new Exception("The device sent no service info."); }
                }
                catch (Exception ex)
                {
                    if (exception != null) { exception(ipAddress, ex); }
                    return;
                }

                if (success != null) { success(ipAddress, serviceInfo); }
            });
        }
    }
}
