// Stand-in for Android.Graphics and Android.Graphics.Drawables, which no registry serves here.
// Nothing is drawn: a bitmap knows where its bytes came from and how many there were.
using System;
using System.Globalization;

namespace Android.Graphics
{
    public struct Color
    {
        public Color(int r, int g, int b, int a = 255)
        {
            R = (byte)r;
            G = (byte)g;
            B = (byte)b;
            A = (byte)a;
        }

        public byte R { get; }

        public byte G { get; }

        public byte B { get; }

        public byte A { get; }

        public static Color Black
        {
            get { return new Color(0, 0, 0); }
        }

        public static Color Red
        {
            get { return new Color(255, 0, 0); }
        }

        public static Color Green
        {
            get { return new Color(0, 255, 0); }
        }

        /// <summary>
        /// #RRGGBB or #AARRGGBB, as Android reads them.
        /// </summary>
        public static Color ParseColor(string colorString)
        {
            var hex = colorString?.Trim() ?? "";
            // Only the # hex forms are read; Android's parseColor also takes names such as "red"
            // or "gray", which throw here, and bad hex digits give .NET's FormatException from
            // uint.Parse.
            if (!hex.StartsWith("#") || (hex.Length != 7 && hex.Length != 9))
                throw new ArgumentException("Unknown color");
            var value = uint.Parse(hex.Substring(1), NumberStyles.HexNumber);
            return new Color((int)(value >> 16) & 0xff, (int)(value >> 8) & 0xff, (int)value & 0xff, hex.Length == 7 ? 255 : (int)(value >> 24));
        }

        public int ToArgb()
        {
            return (A << 24) | (R << 16) | (G << 8) | B;
        }

        public static implicit operator int(Color color)
        {
            return color.ToArgb();
        }

        public override string ToString()
        {
            return "#" + ((uint)ToArgb()).ToString("x8");
        }
    }

    public class Point : Java.Lang.Object
    {
        public Point()
        {
        }

        public Point(int x, int y)
        {
            X = x;
            Y = y;
        }

        public int X { get; set; }

        public int Y { get; set; }
    }

    /// <summary>
    /// An image's pixels; here, where they came from and their size in bytes.
    /// </summary>
    public class Bitmap : Java.Lang.Object
    {
        public Bitmap(string source, long byteCount)
        {
            Source = source;
            ByteCount = byteCount;
        }

        public string Source { get; private set; }

        public long ByteCount { get; private set; }

        public override string ToString()
        {
            return Source + " (" + ByteCount + " bytes)";
        }
    }

    public static class BitmapFactory
    {
        public static Bitmap DecodeResource(Android.Content.Res.Resources res, int id)
        {
            // Android returns null when the resource cannot be decoded; here a drawable that is
            // not a BitmapDrawable throws InvalidCastException, and no pixels are decoded.
            return ((Drawables.BitmapDrawable)res.GetDrawable(id)).Bitmap;
        }
    }

    public enum TypefaceStyle
    {
        Normal = 0
    }

    public class Typeface : Java.Lang.Object
    {
        private Typeface(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        /// <summary>
        /// Reads the font from the app's assets; a missing asset fails as on Android.
        /// </summary>
        public static Typeface CreateFromAsset(Android.Content.Res.AssetManager mgr, string path)
        {
            try
            {
                mgr.Open(path).Dispose();
            }
            catch (Java.IO.FileNotFoundException)
            {
                throw new Java.Lang.RuntimeException("Font asset not found " + path);
            }
            return new Typeface(path);
        }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
    }

    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        public Bitmap Bitmap { get; private set; }

        public override string ToString()
        {
            return Bitmap?.ToString() ?? "";
        }
    }
}
