// Stand-in for Android.Media, which no registry serves here. There is no media database to scan
// into: the scan completes at once for each path.
namespace Android.Media
{
    public class MediaScannerConnection : Java.Lang.Object
    {
        public interface IOnScanCompletedListener
        {
            void OnScanCompleted(string path, Android.Net.Uri uri);
        }

        public static void ScanFile(Android.Content.Context context, string[] paths, string[] mimeTypes, IOnScanCompletedListener callback)
        {
            foreach (var path in paths)
            {
                if (callback != null)
                    callback.OnScanCompleted(path, Android.Net.Uri.FromFile(new Java.IO.File(path)));
            }
        }
    }
}
