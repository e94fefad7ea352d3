// Stand-in for the Android-only UI libraries no registry serves here: Square.Picasso (really loads
// the image bytes, by HTTP GET or from a file, into the ImageView), Square.OkHttp, ImageViews.Photo
// (PhotoView) and Xamarin Insights (sends nothing).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;

namespace Square.OkHttp
{
    public sealed class Protocol : Java.Lang.Object
    {
        private readonly string _name;

        private Protocol(string name)
        {
            _name = name;
        }

        public static Protocol Http11 { get; } = new Protocol("http/1.1");

        public override string ToString()
        {
            return _name;
        }
    }

    /// <summary>
    /// Holds the client's settings; Picasso's stand-in does the fetching.
    /// </summary>
    public class OkHttpClient : Java.Lang.Object
    {
        public Javax.Net.Ssl.SSLSocketFactory SslSocketFactory { get; private set; }

        public IList<Protocol> Protocols { get; private set; } = new List<Protocol> { Protocol.Http11 };

        public OkHttpClient SetSslSocketFactory(Javax.Net.Ssl.SSLSocketFactory sslSocketFactory)
        {
            SslSocketFactory = sslSocketFactory;
            return this;
        }

        public OkHttpClient SetProtocols(IList<Protocol> protocols)
        {
            Protocols = protocols;
            return this;
        }
    }
}

namespace Square.Picasso
{
    public interface IDownloader : Android.Runtime.IJavaObject
    {
    }

    public class OkHttpDownloader : Java.Lang.Object, IDownloader
    {
        public OkHttpDownloader(Context context) : this(new Square.OkHttp.OkHttpClient())
        {
        }

        public OkHttpDownloader(Square.OkHttp.OkHttpClient client)
        {
            Client = client;
        }

        public Square.OkHttp.OkHttpClient Client { get; private set; }
    }

    public class Picasso : Java.Lang.Object
    {
        private static readonly HttpClient Http = new HttpClient();
        private static readonly ConditionalWeakTable<ImageView, RequestCreator> Targets = new ConditionalWeakTable<ImageView, RequestCreator>();
        private readonly Context _context;

        private Picasso(Context context)
        {
            _context = context;
        }

        public class Builder : Java.Lang.Object
        {
            private readonly Context _context;

            public Builder(Context context)
            {
                _context = context;
            }

            public Builder Downloader(IDownloader downloader)
            {
                return this;
            }

            public Picasso Build()
            {
                return new Picasso(_context);
            }
        }

        public RequestCreator Load(string path)
        {
            if (path != null && path.Trim().Length == 0)
                throw new ArgumentException("Path must not be empty.");
            return new RequestCreator(path);
        }

        public RequestCreator Load(Java.IO.File file)
        {
            return new RequestCreator(file?.Path);
        }

        /// <summary>
        /// Stops this instance; the stand-in holds no dispatcher threads or cache to release.
        /// </summary>
        public void Shutdown()
        {
        }

        internal Context Context
        {
            get { return _context; }
        }

        /// <summary>
        /// Fetches the bytes off the main thread: HTTP(S) by GET, anything else as a file path.
        /// </summary>
        internal static async Task<byte[]> Fetch(string source)
        {
            if (source.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || source.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                using (var response = await Http.GetAsync(source).ConfigureAwait(false))
                {
                    response.EnsureSuccessStatusCode();
                    return await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                }
            }
            var path = source.StartsWith("file://") ? new Uri(source).LocalPath : source;
            return await Task.Run(() => File.ReadAllBytes(path)).ConfigureAwait(false);
        }

        /// <summary>
        /// A new request into an image view replaces the one it had (as with recycled rows).
        /// </summary>
        internal static void SetTarget(ImageView target, RequestCreator request)
        {
            Targets.AddOrUpdate(target, request);
        }

        internal static bool IsTarget(ImageView target, RequestCreator request)
        {
            RequestCreator current;
            return Targets.TryGetValue(target, out current) && current == request;
        }
    }

    public class RequestCreator : Java.Lang.Object
    {
        private readonly string _source;
        private int _placeholder;

        internal RequestCreator(string source)
        {
            _source = source;
        }

        public RequestCreator Placeholder(int placeholderResId)
        {
            _placeholder = placeholderResId;
            return this;
        }

        public RequestCreator Resize(int targetWidth, int targetHeight)
        {
            return this;
        }

        public RequestCreator CenterCrop()
        {
            return this;
        }

        public RequestCreator CenterInside()
        {
            return this;
        }

        /// <summary>
        /// Shows the placeholder now; once the bytes are in, the view's drawable becomes a bitmap of
        /// them (its Source names where they came from); a failed load leaves the placeholder.
        /// </summary>
        public void Into(ImageView target)
        {
            Picasso.SetTarget(target, this);
            if (_placeholder != 0)
                target.SetImageResource(_placeholder);
            if (_source == null)
                return;
            var work = Android.Host.BackgroundWork.Begin();
            Picasso.Fetch(_source).ContinueWith(task => Android.App.ActivityThread.OnMain(() =>
            {
                work.Dispose();
                if (!Picasso.IsTarget(target, this))
                    return;
                if (task.IsFaulted)
                    return;
                target.SetImageDrawable(new BitmapDrawable(new Bitmap(_source, task.Result.LongLength)));
            }));
        }
    }
}

namespace ImageViews.Photo
{
    /// <summary>
    /// A zoomable image view; a tap on it is reported as PhotoTap.
    /// </summary>
    public class PhotoView : ImageView
    {
        public PhotoView(Context context) : base(context)
        {
            Clickable = true;
        }

        public PhotoView(Context context, Android.Util.IAttributeSet attrs) : base(context, attrs)
        {
            Clickable = true;
        }

        public class PhotoTapEventArgs : EventArgs
        {
            public PhotoTapEventArgs(Android.Views.View view, float x, float y)
            {
                View = view;
                X = x;
                Y = y;
            }

            public Android.Views.View View { get; private set; }

            public float X { get; private set; }

            public float Y { get; private set; }
        }

        public event EventHandler<PhotoTapEventArgs> PhotoTap;

        public override bool PerformClick()
        {
            PhotoTap?.Invoke(this, new PhotoTapEventArgs(this, 0.5f, 0.5f));
            base.PerformClick();
            return true;
        }
    }
}

namespace Xamarin
{
    /// <summary>
    /// Crash and event reporting: nothing is sent anywhere.
    /// </summary>
    public static class Insights
    {
        public static bool IsInitialized { get; private set; }

        public static void Initialize(string apiKey, Context appContext, bool blockOnStartupCrashes)
        {
            IsInitialized = true;
        }

    }
}
