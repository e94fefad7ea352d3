/*
 * Abstracts how the current device's IP address is obtained.
 */
using System.Net;

namespace QuasaNor.Api
{
    public interface IDeviceContext
    {
        IPAddress GetCurrentIPAddress();
    }
}
