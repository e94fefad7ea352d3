// Stand-in for Android.Text (Formatter, InputTypes, TextChangedEventArgs), which no registry serves here.
using System;
using System.Collections.Generic;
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

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        TextFlagCapSentences = 0x4000
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(string text, int start, int beforeCount, int afterCount)
        {
            Text = text;
            Start = start;
            BeforeCount = beforeCount;
            AfterCount = afterCount;
        }

        public IEnumerable<char> Text { get; private set; }

        public int Start { get; private set; }

        public int BeforeCount { get; private set; }

        public int AfterCount { get; private set; }
    }
}
