// Stand-in for Android.Net (Uri, Wifi), which no registry serves here.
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

namespace Android.Net
{
    /// <summary>
    /// An immutable URI reference: file://, content://, http(s)://, mailto:, tel: and the like.
    /// </summary>
    public class Uri : Java.Lang.Object, Android.OS.IParcelable
    {
        private readonly string _text;

        private Uri(string text)
        {
            _text = text;
        }

        public static Uri Parse(string uriString)
        {
            return new Uri(uriString);
        }

        public static Uri FromFile(Java.IO.File file)
        {
            return new Uri("file://" + System.Uri.EscapeUriString(file.AbsolutePath));
        }

        public static Uri FromParts(string scheme, string ssp, string fragment)
        {
            // A null ssp becomes empty here, whereas Android's Uri.fromParts throws a
            // NullPointerException for a null scheme or ssp.
            return new Uri(scheme + ":" + System.Uri.EscapeDataString(ssp ?? "") + (fragment == null ? "" : "#" + System.Uri.EscapeDataString(fragment)));
        }

        public string Scheme
        {
            get
            {
                var colon = _text.IndexOf(':');
                return colon > 0 ? _text.Substring(0, colon) : null;
            }
        }

        /// <summary>
        /// The part after "scheme:" and before any fragment, decoded.
        /// </summary>
        public string SchemeSpecificPart
        {
            get
            {
                var rest = Scheme == null ? _text : _text.Substring(Scheme.Length + 1);
                var hash = rest.IndexOf('#');
                return System.Uri.UnescapeDataString(hash < 0 ? rest : rest.Substring(0, hash));
            }
        }

        public string Authority
        {
            get
            {
                var ssp = SchemeSpecificPart;
                if (!ssp.StartsWith("//"))
                    return null;
                var slash = ssp.IndexOf('/', 2);
                return slash < 0 ? ssp.Substring(2) : ssp.Substring(2, slash - 2);
            }
        }

        /// <summary>
        /// The decoded path (without query or fragment).
        /// </summary>
        public string Path
        {
            get
            {
                var ssp = SchemeSpecificPart;
                if (ssp.StartsWith("//"))
                {
                    var slash = ssp.IndexOf('/', 2);
                    ssp = slash < 0 ? "" : ssp.Substring(slash);
                }
                else if (Scheme != null)
                    return null;
                var query = ssp.IndexOf('?');
                return query < 0 ? ssp : ssp.Substring(0, query);
            }
        }

        public string LastPathSegment
        {
            get
            {
                var path = Path;
                return string.IsNullOrEmpty(path) ? null : System.IO.Path.GetFileName(path.TrimEnd('/'));
            }
        }

        public override string ToString()
        {
            return _text;
        }

        public override bool Equals(object obj)
        {
            return obj is Uri other && other._text == _text;
        }

        public override int GetHashCode()
        {
            return _text.GetHashCode();
        }
    }
}
