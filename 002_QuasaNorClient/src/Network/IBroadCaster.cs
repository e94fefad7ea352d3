/*
 * A server broadcast built from ServiceClientInfo, plus an awaitable per-IP broadcast that reports
 * a ServiceInfo or an Exception through callbacks, with timeout defaulting to 3000.
 */
using QuasaNor.Api.Network;
using System;
using System.Net;
using System.Threading.Tasks;

namespace QuasaNor.Client.Network
{
    public interface IBroadCaster
    {
        bool SendServerBroadcast(ServiceClientInfo clientInfo);
        Task SendBroadcastToIP(IPAddress ipAddress, Action<IPAddress, ServiceInfo> success, Action<IPAddress, Exception> exception, int timeout = 3000, bool pingIP = true);
    }
}
