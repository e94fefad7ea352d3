// Stand-in for Android.Text, which no registry serves here.
using System;
using System.Net;

namespace Android.Text.Format
{
    public static class Formatter
    {
        /// <summary>
        /// Writes an address given as Android gives it (first byte lowest) in dotted form.
        /// </summary>
        public static string FormatIpAddress(int ipv4Address)
        {
            return new IPAddress(BitConverter.GetBytes(ipv4Address)).ToString();
        }
    }
}
