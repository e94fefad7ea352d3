// Stand-in for Android.Net, which no registry serves here.
using System;
using System.Net;

namespace Android.Net.Wifi
{
    public class WifiManager : Java.Lang.Object
    {
        public WifiInfo ConnectionInfo
        {
            get { return new WifiInfo(); }
        }
    }

    public class WifiInfo : Java.Lang.Object
    {
        /// <summary>
        /// The phone's address, as Android gives it (first byte lowest): the PHONE_IP setting of the
        /// environment, 127.0.0.1 when unset.
        /// </summary>
        public int IpAddress
        {
            get
            {
                var address = IPAddress.Parse(Environment.GetEnvironmentVariable("PHONE_IP") ?? "127.0.0.1");
                return BitConverter.ToInt32(address.GetAddressBytes(), 0);
            }
        }
    }
}
