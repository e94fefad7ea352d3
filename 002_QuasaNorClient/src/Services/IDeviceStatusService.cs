/*
 * An awaitable status query by IP address string, reporting a ServiceInfo or an Exception through
 * callbacks.
 */
using Noodle;
using System;
using System.Threading.Tasks;
using QuasaNor.Api;
using QuasaNor.Api.Network;

namespace QuasaNor.Client.Services
{
    public interface IDeviceStatusService
    {
        Task GetStatus(string ipAddress, Action<ServiceInfo> success, Action<Exception> exception);
    }
}
