// Stand-in for the Java.* bindings of Xamarin.Android, which no registry serves here.
namespace Java.Lang
{
    public class Object : System.IDisposable
    {
        public virtual void Dispose()
        {
        }
    }

    public class Throwable : System.Exception
    {
        public Throwable(string message) : base(message)
        {
        }
    }

    public class Exception : Throwable
    {
        public Exception(string message) : base(message)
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
