// Stand-in for Noodle's helpers (the Noodle library is served by no registry).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace Noodle
{
    public static class CommonHelper
    {
        public static T To<T>(object value)
        {
            return (T)To(value, typeof(T));
        }

        /// <summary>
        /// The default value stands in for a value that is missing or does not convert.
        /// </summary>
        public static T To<T>(object value, T defaultValue)
        {
            if (value == null)
                return defaultValue;
            try
            {
                return To<T>(value);
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        public static DateTime CurrentTime()
        {
            return DateTime.UtcNow;
        }

        private static object To(object value, Type destinationType)
        {
            if (value == null || destinationType.IsInstanceOfType(value))
                return value;
            if (destinationType == typeof(string))
                return Convert.ToString(value, CultureInfo.InvariantCulture);
            var converter = TypeDescriptor.GetConverter(destinationType);
            if (value is string && converter.CanConvertFrom(typeof(string)))
                return converter.ConvertFromInvariantString((string)value);
            return Convert.ChangeType(value, Nullable.GetUnderlyingType(destinationType) ?? destinationType, CultureInfo.InvariantCulture);
        }
    }

    public static class StringExtensions
    {
        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }
    }

    public class PagedList<T> : List<T>
    {
        public PagedList(IEnumerable<T> source, int pageIndex, int pageSize, int totalCount)
        {
            AddRange(source);
            PageIndex = pageIndex;
            PageSize = pageSize;
            TotalCount = totalCount;
            TotalPages = totalCount / pageSize + (totalCount % pageSize > 0 ? 1 : 0);
        }

        public int PageIndex { get; private set; }

        public int PageSize { get; private set; }

        public int TotalCount { get; private set; }

        public int TotalPages { get; private set; }
    }

    public partial class Resource
    {
        public partial class String
        {
            public static int library_name;
        }
    }
}
