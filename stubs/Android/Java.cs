// Stand-in for the Java.* and Javax.* bindings of Xamarin.Android, which no registry serves here:
// Java objects are plain .NET objects, files are the app's files on this machine.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Java.Lang
{
    public interface ICharSequence : Android.Runtime.IJavaObject
    {
    }

    public class Object : Android.Runtime.IJavaObject, System.IDisposable
    {
        private static long _lastHandle;

        public Object()
        {
            // Handle here is only a process-wide counter value, not a JNI reference as in
            // Xamarin.Android.
            Handle = new IntPtr(Interlocked.Increment(ref _lastHandle));
        }

        /// <summary>
        /// Both arguments are ignored and a new counter handle is made, where Xamarin.Android wraps
        /// the given JNI handle.
        /// </summary>
        public Object(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : this()
        {
        }

        /// <summary>
        /// Non-zero until the object is disposed, as the Java peer's handle is.
        /// </summary>
        public IntPtr Handle { get; private set; }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only clears Handle, where Xamarin.Android also releases the reference to the Java
            // peer.
            Handle = IntPtr.Zero;
        }

        public static implicit operator Object(string value)
        {
            return value == null ? null : new String(value);
        }

        public static implicit operator Object(int value)
        {
            return new Boxed(value);
        }

        public static implicit operator Object(long value)
        {
            return new Boxed(value);
        }

        public static implicit operator Object(bool value)
        {
            return new Boxed(value);
        }

        public static explicit operator string(Object value)
        {
            return value?.ToString();
        }

        private sealed class Boxed : Object
        {
            private readonly object _value;

            public Boxed(object value)
            {
                _value = value;
            }

            public override string ToString()
            {
                return _value.ToString();
            }

            public override bool Equals(object obj)
            {
                return obj is Boxed other && Equals(_value, other._value);
            }

            public override int GetHashCode()
            {
                return _value.GetHashCode();
            }
        }
    }

    public sealed class String : Object, ICharSequence
    {
        private readonly string _value;

        public String(string value)
        {
            _value = value ?? "";
        }

        public override string ToString()
        {
            return _value;
        }

        public override bool Equals(object obj)
        {
            return obj is String other && other._value == _value;
        }

        public override int GetHashCode()
        {
            return _value.GetHashCode();
        }
    }

    public class Throwable : System.Exception
    {
        public Throwable()
        {
        }

        public Throwable(string message) : base(message)
        {
        }
    }

    public class Exception : Throwable
    {
        public Exception()
        {
        }

        public Exception(string message) : base(message)
        {
        }
    }

    public class RuntimeException : Exception
    {
        public RuntimeException(string message) : base(message)
        {
        }
    }

    public class NullPointerException : RuntimeException
    {
        public NullPointerException(string message) : base(message)
        {
        }
    }

    public class IllegalStateException : RuntimeException
    {
        public IllegalStateException(string message) : base(message)
        {
        }
    }
}

namespace Java.IO
{
    public class IOException : Java.Lang.Exception
    {
        public IOException(string message) : base(message)
        {
        }
    }

    public class FileNotFoundException : IOException
    {
        public FileNotFoundException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// A path on the app's file system, as java.io.File names it.
    /// </summary>
    public class File : Java.Lang.Object
    {
        public File(string path)
        {
            Path = path;
        }

        public File(File parent, string child) : this(parent.Path, child)
        {
        }

        /// <summary>
        /// As Java does, the child is joined under the parent even when it starts with a slash.
        /// </summary>
        public File(string parent, string child) : this(parent.TrimEnd('/') + "/" + child.TrimStart('/'))
        {
        }

        public string Path { get; private set; }

        public string AbsolutePath
        {
            // GetFullPath also resolves "." and "..", which Java's getAbsolutePath leaves in the
            // path.
            get { return System.IO.Path.GetFullPath(Path); }
        }

        public string Name
        {
            get { return System.IO.Path.GetFileName(Path); }
        }

        public string Parent
        {
            get { return System.IO.Path.GetDirectoryName(Path); }
        }

        public bool IsDirectory
        {
            get { return System.IO.Directory.Exists(Path); }
        }

        public bool Exists()
        {
            return System.IO.File.Exists(Path) || System.IO.Directory.Exists(Path);
        }

        public long Length()
        {
            return System.IO.File.Exists(Path) ? new System.IO.FileInfo(Path).Length : 0;
        }

        public bool Mkdirs()
        {
            if (Exists())
                return false;
            System.IO.Directory.CreateDirectory(Path);
            return true;
        }

        public bool Delete()
        {
            // A non-empty directory makes .NET's Directory.Delete throw IOException, where
            // java.io.File.delete returns false.
            if (System.IO.File.Exists(Path))
                System.IO.File.Delete(Path);
            else if (System.IO.Directory.Exists(Path))
                System.IO.Directory.Delete(Path);
            else
                return false;
            return true;
        }

        public override string ToString()
        {
            return Path;
        }
    }
}

namespace Java.Net
{
    public class SocketException : Java.IO.IOException
    {
        public SocketException(string message) : base(message)
        {
        }
    }

    public class ConnectException : SocketException
    {
        public ConnectException(string message) : base(message)
        {
        }
    }
}

namespace Java.Security
{
    public class SecureRandom : Java.Lang.Object
    {
    }

    public class KeyStore : Java.Lang.Object
    {
    }
}

namespace Java.Security.Cert
{
    public class X509Certificate : Java.Lang.Object
    {
    }
}

namespace Javax.Net.Ssl
{
    public interface IKeyManager : Android.Runtime.IJavaObject
    {
    }

    public interface ITrustManager : Android.Runtime.IJavaObject
    {
    }

    public interface IX509TrustManager : ITrustManager
    {
        void CheckClientTrusted(Java.Security.Cert.X509Certificate[] chain, string authType);

        void CheckServerTrusted(Java.Security.Cert.X509Certificate[] chain, string authType);

        Java.Security.Cert.X509Certificate[] GetAcceptedIssuers();
    }

    public interface ISSLSession : Android.Runtime.IJavaObject
    {
    }

    public interface IHostnameVerifier : Android.Runtime.IJavaObject
    {
        bool Verify(string hostname, ISSLSession session);
    }

    public class SSLSocketFactory : Java.Lang.Object
    {
    }

    /// <summary>
    /// The stand-in makes no TLS connections of its own; a context only carries its settings.
    /// </summary>
    public class SSLContext : Java.Lang.Object
    {
        private SSLContext(string protocol)
        {
            Protocol = protocol;
        }

        public string Protocol { get; private set; }

        public SSLSocketFactory SocketFactory { get; private set; }

        /// <summary>
        /// Any protocol name is accepted, where Java throws NoSuchAlgorithmException for an
        /// unsupported one.
        /// </summary>
        public static SSLContext GetInstance(string protocol)
        {
            return new SSLContext(protocol);
        }

        public void Init(IKeyManager[] km, ITrustManager[] tm, Java.Security.SecureRandom random)
        {
            // The key managers, trust managers and random source are ignored.
            SocketFactory = new SSLSocketFactory();
        }
    }

    public class TrustManagerFactory : Java.Lang.Object
    {
        public static string DefaultAlgorithm
        {
            get { return "PKIX"; }
        }

        public static TrustManagerFactory GetInstance(string algorithm)
        {
            return new TrustManagerFactory();
        }

        public void Init(Java.Security.KeyStore keyStore)
        {
        }

        public ITrustManager[] GetTrustManagers()
        {
            return new ITrustManager[] { new PlatformTrustManager() };
        }

        /// <summary>
        /// The platform's trust manager: a chain is trusted when one is given.
        /// </summary>
        private sealed class PlatformTrustManager : Java.Lang.Object, IX509TrustManager
        {
            public void CheckClientTrusted(Java.Security.Cert.X509Certificate[] chain, string authType)
            {
                // Any non-empty chain passes without being validated, unlike a PKIX trust manager,
                // which checks it against trusted certificates and throws CertificateException.
                if (chain == null || chain.Length == 0)
                    throw new ArgumentException("null or zero-length certificate chain");
            }

            public void CheckServerTrusted(Java.Security.Cert.X509Certificate[] chain, string authType)
            {
                CheckClientTrusted(chain, authType);
            }

            public Java.Security.Cert.X509Certificate[] GetAcceptedIssuers()
            {
                return new Java.Security.Cert.X509Certificate[0];
            }
        }
    }

    public static class HttpsURLConnection
    {
        /// <summary>
        /// The default verifier: the name must match the session's peer, and the stand-in has no
        /// sessions, so it accepts a name only when a session is given.
        /// </summary>
        public static IHostnameVerifier DefaultHostnameVerifier { get; } = new DefaultVerifier();

        private sealed class DefaultVerifier : Java.Lang.Object, IHostnameVerifier
        {
            public bool Verify(string hostname, ISSLSession session)
            {
                // Any non-empty name passes when a session is given, where Android's default
                // verifier checks the name against the peer's certificate.
                return session != null && !string.IsNullOrEmpty(hostname);
            }
        }
    }
}
