/*
 * Reads the device's Wi-Fi connection info from Android's WifiManager and returns its IP address
 * as an IPAddress.
 */
using System.Diagnostics;
using System.Net;
using Android.App;
using Android.Content;
using Android.Net;
using Android.Net.Wifi;
using Android.Text;
using Android.Text.Format;
using Noodle;

namespace QuasaNor.Api
{
    public class DeviceContext : IDeviceContext
    {
        [DebuggerStepThrough]
        public IPAddress GetCurrentIPAddress()
        {
            var context = Application.Context.ApplicationContext;
            var wifiManager = (WifiManager) context.GetSystemService(Context.WifiService);

            // FormatIpAddress turns the packed integer address into dotted text; a null result
            // makes the method return null instead of parsing.
            var address = Formatter.FormatIpAddress(wifiManager.ConnectionInfo.IpAddress);

            return address != null ? IPAddress.Parse(address) : null;
        }
    }
}
