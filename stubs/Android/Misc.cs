// Stand-in for the framework's own resources (Android.Resource, Android.Manifest) and for
// Android.Util and Android.Database, which no registry serves here.
using System.Collections.Generic;

namespace Android
{
    /// <summary>
    /// The framework's R (android.R): the few ids, layouts and strings the app names.
    /// </summary>
    public sealed class Resource
    {
        public sealed class Id
        {
            public const int Content = 16908290;
            public const int Home = 16908332;
            public const int Text1 = 16908308;
        }

        public sealed class Layout
        {
            public const int SimpleSpinnerItem = 17367048;
            public const int SimpleSpinnerDropDownItem = 17367049;
        }

        public sealed class String
        {
            public const int Cancel = 17039360;
            public const int Ok = 17039370;

            /// <summary>
            /// Their English values, as the framework has them.
            /// </summary>
            internal static readonly Dictionary<int, string> Values = new Dictionary<int, string>
            {
                { Cancel, "Cancel" }, { Ok, "OK" }
            };
        }
    }

    public static class Manifest
    {
        public static class Permission
        {
            public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
        }
    }
}

namespace Android.Util
{
    public interface IAttributeSet : Android.Runtime.IJavaObject
    {
        int AttributeCount { get; }

        string GetAttributeName(int index);

        string GetAttributeValue(string namespaceUri, string name);
    }

    public class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels { get; set; }

        public int HeightPixels { get; set; }

        public float Density { get; set; }

        public float ScaledDensity { get; set; }
    }

    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1,
        Sp = 2
    }

    public static class TypedValue
    {
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics)
        {
            switch (unit)
            {
                case ComplexUnitType.Dip:
                    return value * metrics.Density;
                case ComplexUnitType.Sp:
                    return value * metrics.ScaledDensity;
                // Units other than Dip and Sp come back unchanged, which is right for Px. This
                // stub's enum lacks Android's Pt, In and Mm, which Android also converts.
                default:
                    return value;
            }
        }
    }

    /// <summary>
    /// Maps int positions to booleans, as android.util.SparseBooleanArray does (keys kept sorted).
    /// </summary>
    public class SparseBooleanArray : Java.Lang.Object
    {
        private readonly SortedDictionary<int, bool> _values = new SortedDictionary<int, bool>();

        public bool Get(int key)
        {
            return Get(key, false);
        }

        public bool Get(int key, bool valueIfKeyNotFound)
        {
            bool value;
            return _values.TryGetValue(key, out value) ? value : valueIfKeyNotFound;
        }

        public void Put(int key, bool value)
        {
            _values[key] = value;
        }

        internal void Clear()
        {
            _values.Clear();
        }
    }
}

namespace Android.Database
{
    public interface ICursor : Android.Runtime.IJavaObject
    {
    }
}
