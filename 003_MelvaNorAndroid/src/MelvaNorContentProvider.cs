/*
 * Exposes files to other apps through a read-only content provider. OpenFile serves a file only
 * when its resolved path lies inside the application data folder, and every other provider
 * operation does nothing and returns null, zero or false.
 */
using System;
using System.IO;
using Android.Content;
using Android.Database;
using Android.OS;
using Java.IO;
using Uri = Android.Net.Uri;

namespace MelvaNor.Android
{
    [ContentProvider(new[] { "MelvaNor.Android.MelvaNorContentProvider" }, Exported = true)]
    public class MelvaNorContentProvider : ContentProvider
    {
        public override ParcelFileDescriptor OpenFile(Uri uri, string mode)
        {
            // Only files under the app's media folder (media and help guides) are served.
            var path = Path.GetFullPath(uri.Path);
            // GetFullPath resolves ".." segments before the check, so "<data>/../x" is refused;
            // the trailing "/" also keeps the folder itself and siblings such as "<data>2/x" from
            // passing.
            if (!path.StartsWith(Path.GetFullPath(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData)) + "/", StringComparison.Ordinal))
                throw new Java.IO.FileNotFoundException(uri.ToString());
            using (var file = new Java.IO.File(path))
            {
                // The descriptor is read-only whatever mode the caller asked for.
                return ParcelFileDescriptor.Open(
                    file, ParcelFileMode.ReadOnly);
            }
        }

        public override int Delete(Uri uri, string selection, string[] selectionArgs)
        {
            return 0;
        }

        public override string GetType(Uri uri)
        {
            return null;
        }

        public override Uri Insert(Uri uri, ContentValues values)
        {
            return null;
        }

        public override bool OnCreate()
        {
            return false;
        }

        public override ICursor Query(Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            return null;
        }

        public override int Update(Uri uri, ContentValues values, string selection, string[] selectionArgs)
        {
            return 0;
        }
    }
}
