// Stand-in for the Java.* bindings of Xamarin.Android, which no registry serves here.
using System;
using System.Collections.Generic;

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
}

namespace Java.IO
{
    public class IOException : Java.Lang.Exception
    {
        public IOException(string message) : base(message)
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

        public File(File parent, string child) : this(System.IO.Path.Combine(parent.Path, child))
        {
        }

        public File(string parent, string child) : this(System.IO.Path.Combine(parent, child))
        {
        }

        public string Path { get; private set; }

        public string AbsolutePath
        {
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

        public bool Exists()
        {
            return System.IO.File.Exists(Path) || System.IO.Directory.Exists(Path);
        }

        public bool IsDirectory
        {
            get { return System.IO.Directory.Exists(Path); }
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
