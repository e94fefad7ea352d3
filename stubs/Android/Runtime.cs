// Stand-in for Android.Runtime (Xamarin.Android), which no registry serves here.
using System;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers { get; set; }
    }

    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class ResourceDesignerAttribute : Attribute
    {
        public ResourceDesignerAttribute(string fullName)
        {
            FullName = fullName;
        }

        public string FullName { get; private set; }

        public bool IsApplication { get; set; }
    }

    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2
    }

    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }

    public static class Extensions
    {
        /// <summary>
        /// Java objects are plain .NET objects here, so the cast is a .NET cast.
        /// </summary>
        public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject
        {
            return (TResult)instance;
        }
    }

    public static class ResourceIdManager
    {
        private static bool _updated;

        /// <summary>
        /// As Xamarin does: once, calls the static UpdateIdValues() of the app's Resource class (the one its
        /// [assembly: ResourceDesigner(IsApplication = true)] names), which copies the app's ids into the
        /// Resource classes of its libraries.
        /// </summary>
        public static void UpdateIdValues()
        {
            if (_updated)
                return;
            var resourceClass = Android.Content.AppFiles.ResourceClass;
            if (resourceClass == null)
                return;
            _updated = true;
            resourceClass.GetMethod("UpdateIdValues", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static)?.Invoke(null, null);
        }
    }
}
