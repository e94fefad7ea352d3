// Stand-in for Android.Content (Context, Intent, ContentProvider), Android.Content.Res and
// Android.Content.PM, which no registry serves here. Resources are the app's own: names and ids come
// from its Resource designer classes (found by reflection), values from Resources/values/*.xml, assets
// from Assets/ and the manifest from Properties/AndroidManifest.xml, all copied to the build output.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;

namespace Android.Content
{
    /// <summary>
    /// What an app reaches its environment through. Activities, the Application and services are
    /// Contexts; they share the app's resources, files and system services.
    /// </summary>
    public class Context : Java.Lang.Object
    {
        public const string WifiService = "wifi";
        public const string PowerService = "power";
        public const string SearchService = "search";
        public const string InputMethodService = "input_method";
        public const string WindowService = "window";

        private static Res.Resources _resources;
        private static Res.AssetManager _assets;
        private static PM.PackageManager _packageManager;

        public Context()
        {
        }

        public Context(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        public virtual Context ApplicationContext
        {
            get { return Android.App.Application.Context; }
        }

        public virtual Res.Resources Resources
        {
            get { return _resources ?? (_resources = new Res.Resources()); }
        }

        public virtual Res.AssetManager Assets
        {
            get { return _assets ?? (_assets = new Res.AssetManager()); }
        }

        public virtual PM.PackageManager PackageManager
        {
            get { return _packageManager ?? (_packageManager = new PM.PackageManager()); }
        }

        /// <summary>
        /// The package attribute of the app's manifest.
        /// </summary>
        public virtual string PackageName
        {
            get { return AppFiles.Manifest?.Attribute("package")?.Value; }
        }

        /// <summary>
        /// The app's private files folder, made when missing; Environment.SpecialFolder.Personal names
        /// the same folder.
        /// </summary>
        public virtual Java.IO.File FilesDir
        {
            get { return new Java.IO.File(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal, System.Environment.SpecialFolderOption.Create)); }
        }

        public virtual Java.IO.File GetFileStreamPath(string name)
        {
            return new Java.IO.File(FilesDir, name);
        }

        public virtual Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case WifiService:
                    return new Android.Net.Wifi.WifiManager();
                case PowerService:
                    return new Android.OS.PowerManager();
                case SearchService:
                    return new Android.App.SearchManager();
                case InputMethodService:
                    return new Android.Views.InputMethods.InputMethodManager();
                case WindowService:
                    return new Android.Views.WindowManager();
                default:
                    return null;
            }
        }

        public string GetString(int resId)
        {
            return Resources.GetString(resId);
        }

        public Android.Graphics.Drawables.Drawable GetDrawable(int id)
        {
            return Resources.GetDrawable(id);
        }

        public virtual void StartActivity(Intent intent)
        {
            Android.App.ActivityThread.StartActivity(this, intent, -1);
        }

        public void StartActivity(Type type)
        {
            StartActivity(new Intent(this, type));
        }

        /// <summary>
        /// No other app listens here; the broadcast reaches nobody.
        /// </summary>
        public virtual void SendBroadcast(Intent intent)
        {
        }
    }

    [Flags]
    public enum ActivityFlags
    {
        NewTask = 0x10000000,
        ClearTask = 0x8000
    }

    public class ComponentName : Java.Lang.Object
    {
        public ComponentName(Context context, Type type) : this(context.PackageName, type.FullName)
        {
        }

        public ComponentName(string package, string className)
        {
            PackageName = package;
            ClassName = className;
        }

        public string PackageName { get; private set; }

        public string ClassName { get; private set; }

        public override string ToString()
        {
            return PackageName + "/" + ClassName;
        }
    }

    public class ActivityNotFoundException : Java.Lang.RuntimeException
    {
        public ActivityNotFoundException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// A message to start an activity: explicit (an activity class of the app) or implicit (an
    /// action with data and type, for another app).
    /// </summary>
    public class Intent : Java.Lang.Object, Android.OS.IParcelable
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionSendto = "android.intent.action.SENDTO";
        public const string ActionSendMultiple = "android.intent.action.SEND_MULTIPLE";
        public const string ActionDial = "android.intent.action.DIAL";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ActionMediaScannerScanFile = "android.intent.action.MEDIA_SCANNER_SCAN_FILE";
        public const string ExtraEmail = "android.intent.extra.EMAIL";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraStream = "android.intent.extra.STREAM";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ExtraTitle = "android.intent.extra.TITLE";

        private Android.OS.Bundle _extras = new Android.OS.Bundle();

        public Intent()
        {
        }

        public Intent(string action) : this()
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri) : this(action)
        {
            Data = uri;
        }

        public Intent(Context packageContext, Type type) : this()
        {
            Component = new ComponentName(packageContext, type);
            ComponentType = type;
        }

        public string Action { get; set; }

        public Android.Net.Uri Data { get; set; }

        public string Type { get; set; }

        public string Package { get; set; }

        public ComponentName Component { get; set; }

        /// <summary>
        /// The activity class of an explicit intent.
        /// </summary>
        public Type ComponentType { get; private set; }

        public ActivityFlags Flags { get; set; }

        public Android.OS.Bundle Extras
        {
            get { return _extras; }
        }

        public Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            Type = null;
            return this;
        }

        public Intent SetType(string type)
        {
            Type = type;
            Data = null;
            return this;
        }

        public Intent SetDataAndType(Android.Net.Uri data, string type)
        {
            Data = data;
            Type = type;
            return this;
        }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public Intent SetPackage(string packageName)
        {
            Package = packageName;
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            _extras.Put(name, value);
            return this;
        }

        public Intent PutExtra(string name, bool value)
        {
            _extras.Put(name, value);
            return this;
        }

        public Intent PutExtra(string name, int value)
        {
            _extras.Put(name, value);
            return this;
        }

        public Intent PutExtra(string name, long value)
        {
            _extras.Put(name, value);
            return this;
        }

        public Intent PutExtra(string name, string[] value)
        {
            _extras.Put(name, value);
            return this;
        }

        public Intent PutExtra(string name, Android.OS.IParcelable value)
        {
            _extras.Put(name, value);
            return this;
        }

        public Intent PutParcelableArrayListExtra(string name, IList<Android.OS.IParcelable> value)
        {
            _extras.Put(name, value);
            return this;
        }

        public bool HasExtra(string name)
        {
            return _extras.ContainsKey(name);
        }

        public void RemoveExtra(string name)
        {
            _extras.Remove(name);
        }

        public string GetStringExtra(string name)
        {
            return _extras.Get(name) as string;
        }

        public bool GetBooleanExtra(string name, bool defaultValue)
        {
            return _extras.Get(name) is bool value ? value : defaultValue;
        }

        public int GetIntExtra(string name, int defaultValue)
        {
            return _extras.Get(name) is int value ? value : defaultValue;
        }

        public Java.Lang.Object GetParcelableExtra(string name)
        {
            return _extras.Get(name) as Java.Lang.Object;
        }

        public IList<Android.OS.IParcelable> GetParcelableArrayListExtra(string name)
        {
            return _extras.Get(name) as IList<Android.OS.IParcelable>;
        }

        public static Intent CreateChooser(Intent target, string title)
        {
            var chooser = new Intent(ActionChooser);
            chooser.PutExtra(ExtraIntent, target);
            chooser.PutExtra(ExtraTitle, title);
            return chooser;
        }

        public static Intent CreateChooser(Intent target, Java.Lang.ICharSequence title)
        {
            return CreateChooser(target, title?.ToString());
        }

        public override string ToString()
        {
            var text = new StringBuilder("Intent {");
            if (Action != null)
                text.Append(" act=" + Action);
            if (Data != null)
                text.Append(" dat=" + Data);
            if (Type != null)
                text.Append(" typ=" + Type);
            if (Package != null)
                text.Append(" pkg=" + Package);
            if (Component != null)
                text.Append(" cmp=" + Component);
            foreach (var key in _extras.KeySet())
            {
                var value = _extras.Get(key);
                var items = value as System.Collections.IEnumerable;
                text.Append(" " + key + "=" + (value is string || items == null ? value : "[" + string.Join(", ", items.Cast<object>()) + "]"));
            }
            return text.Append(" }").ToString();
        }
    }

    public interface IDialogInterface : Android.Runtime.IJavaObject
    {
        void Cancel();

        void Dismiss();
    }

    public interface IDialogInterfaceOnDismissListener : Android.Runtime.IJavaObject
    {
        void OnDismiss(IDialogInterface dialog);
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; private set; }
    }

    public class ContentValues : Java.Lang.Object
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ContentProviderAttribute : Attribute
    {
        public ContentProviderAttribute(string[] authorities)
        {
            Authorities = authorities;
        }

        public string[] Authorities { get; private set; }

        public bool Exported { get; set; }

        public string Name { get; set; }
    }

    /// <summary>
    /// Serves the app's data to other apps by content:// URI. The stand-in creates the app's
    /// providers at start, before Application.OnCreate, as Android does.
    /// </summary>
    public abstract class ContentProvider : Java.Lang.Object
    {
        public Context Context
        {
            get { return Android.App.Application.Context; }
        }

        public abstract bool OnCreate();

        public abstract Android.Database.ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder);

        public abstract string GetType(Android.Net.Uri uri);

        public abstract Android.Net.Uri Insert(Android.Net.Uri uri, ContentValues values);

        public abstract int Delete(Android.Net.Uri uri, string selection, string[] selectionArgs);

        public abstract int Update(Android.Net.Uri uri, ContentValues values, string selection, string[] selectionArgs);

        public virtual Android.OS.ParcelFileDescriptor OpenFile(Android.Net.Uri uri, string mode)
        {
            throw new Java.IO.FileNotFoundException("No files supported by provider at " + uri);
        }
    }

    /// <summary>
    /// The app's resource files in the build output, and its Resource designer class.
    /// </summary>
    internal static class AppFiles
    {
        private static Type _resourceClass;
        private static Assembly _appAssembly;
        private static Dictionary<string, string> _strings;
        private static Dictionary<string, string> _colors;
        private static XElement _manifest;

        public static string BaseDirectory
        {
            get { return AppContext.BaseDirectory; }
        }

        public static XElement Manifest
        {
            get
            {
                var path = Path.Combine(BaseDirectory, "Properties", "AndroidManifest.xml");
                if (_manifest == null && File.Exists(path))
                    _manifest = XDocument.Load(path).Root;
                return _manifest;
            }
        }

        public static XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

        /// <summary>
        /// The app's assembly: the running Application subclass's, else the one (loaded, or in the
        /// output folder) marked [assembly: ResourceDesigner(..., IsApplication = true)] that holds
        /// the [Application] class.
        /// </summary>
        public static Assembly AppAssembly
        {
            get
            {
                if (_appAssembly != null)
                    return _appAssembly;
                var app = Android.App.Application.Context;
                if (app != null && app.GetType() != typeof(Android.App.Application))
                    return _appAssembly = app.GetType().Assembly;
                var found = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(IsApp);
                if (found == null)
                {
                    foreach (var file in Directory.GetFiles(BaseDirectory, "*.dll"))
                    {
                        try
                        {
                            var assembly = Assembly.Load(AssemblyName.GetAssemblyName(file));
                            if (IsApp(assembly))
                            {
                                found = assembly;
                                break;
                            }
                        }
                        catch (BadImageFormatException)
                        {
                        }
                    }
                }
                return _appAssembly = found;
            }
        }

        private static bool IsApp(Assembly assembly)
        {
            if (!assembly.GetCustomAttributesData().Any(a => a.AttributeType == typeof(Android.Runtime.ResourceDesignerAttribute)))
                return false;
            try
            {
                return assembly.GetTypes().Any(t => t.IsDefined(typeof(Android.App.ApplicationAttribute), false));
            }
            catch (ReflectionTypeLoadException)
            {
                return false;
            }
        }

        /// <summary>
        /// The class the app assembly's [assembly: ResourceDesigner] names.
        /// </summary>
        public static Type ResourceClass
        {
            get
            {
                if (_resourceClass != null)
                    return _resourceClass;
                var designer = AppAssembly?.GetCustomAttributes<Android.Runtime.ResourceDesignerAttribute>().FirstOrDefault();
                return designer == null ? null : _resourceClass = AppAssembly.GetType(designer.FullName);
            }
        }

        /// <summary>
        /// The constants of the app's Resource.{type} class (type as Android writes it: string, id, layout...).
        /// </summary>
        public static IEnumerable<FieldInfo> Fields(string type)
        {
            var nested = ResourceClass?.GetNestedTypes().FirstOrDefault(t => string.Equals(t.Name, type, StringComparison.OrdinalIgnoreCase));
            return nested == null ? Enumerable.Empty<FieldInfo>() : nested.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int));
        }

        /// <summary>
        /// The file of a resource in Resources/{folder}/, its name matched case-insensitively.
        /// </summary>
        public static string FindFile(string folder, string name, params string[] extensions)
        {
            var path = Path.Combine(BaseDirectory, "Resources", folder);
            if (!Directory.Exists(path))
                return null;
            return Directory.GetFiles(path).FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase) && extensions.Contains(Path.GetExtension(f).ToLowerInvariant()));
        }

        /// <summary>
        /// A resource name as R names its field: aapt turns a '.' into '_'.
        /// </summary>
        public static string FieldName(string name)
        {
            return name.Replace('.', '_');
        }

        public static int Identifier(string type, string name)
        {
            var field = Fields(type).FirstOrDefault(f => f.Name == FieldName(name));
            return field == null ? 0 : (int)field.GetValue(null);
        }

        public static string Name(string type, int id)
        {
            return Fields(type).FirstOrDefault(f => (int)f.GetValue(null) == id)?.Name;
        }

        public static Dictionary<string, string> Strings
        {
            get { LoadValues(); return _strings; }
        }

        public static Dictionary<string, string> Colors
        {
            get { LoadValues(); return _colors; }
        }

        private static void LoadValues()
        {
            if (_strings != null)
                return;
            var strings = new Dictionary<string, string>();
            var colors = new Dictionary<string, string>();
            var folder = Path.Combine(BaseDirectory, "Resources", "values");
            if (Directory.Exists(folder))
            {
                foreach (var file in Directory.GetFiles(folder, "*.xml"))
                {
                    foreach (var element in XDocument.Load(file).Root.Elements())
                    {
                        var name = element.Attribute("name")?.Value;
                        if (name == null)
                            continue;
                        name = FieldName(name);
                        if (element.Name.LocalName == "string")
                            strings[name] = Unescape(element.Value);
                        else if (element.Name.LocalName == "color")
                            colors[name] = element.Value.Trim();
                    }
                }
            }
            _colors = colors;
            _strings = strings;
        }

        /// <summary>
        /// Android's string resource escapes: \' \" \n \t \\ and surrounding double quotes.
        /// </summary>
        private static string Unescape(string value)
        {
            value = value.Trim();
            if (value.Length >= 2 && value[0] == '"' && value[value.Length - 1] == '"')
                value = value.Substring(1, value.Length - 2);
            var builder = new StringBuilder();
            for (var i = 0; i < value.Length; i++)
            {
                if (value[i] == '\\' && i + 1 < value.Length)
                {
                    var next = value[++i];
                    builder.Append(next == 'n' ? '\n' : next == 't' ? '\t' : next);
                }
                else
                    builder.Append(value[i]);
            }
            return builder.ToString();
        }
    }
}

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        public class NotFoundException : Java.Lang.Exception
        {
            public NotFoundException(string message) : base(message)
            {
            }
        }

        /// <summary>
        /// A 1080 x 1920 screen at 3 pixels per dp.
        /// </summary>
        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics { WidthPixels = 1080, HeightPixels = 1920, Density = 3f, ScaledDensity = 3f };

        /// <summary>
        /// The id of the resource of that type and name in the app's Resource class, 0 when there is none.
        /// </summary>
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            // The defPackage argument is never read, and name is matched only as a bare entry name
            // against the app's Resource class, unlike Android, which uses defPackage and also
            // accepts a qualified "package:type/entry" name.
            if (string.IsNullOrEmpty(name))
                return 0;
            return AppFiles.Identifier(defType, name);
        }

        public string GetString(int id)
        {
            string value;
            var name = AppFiles.Name("string", id);
            if (name != null && AppFiles.Strings.TryGetValue(name, out value))
                return value;
            if (global::Android.Resource.String.Values.TryGetValue(id, out value))
                return value;
            throw new NotFoundException("String resource ID #0x" + id.ToString("x"));
        }

        public Android.Graphics.Color GetColor(int id)
        {
            string value;
            var name = AppFiles.Name("color", id);
            if (name != null && AppFiles.Colors.TryGetValue(name, out value))
                return Android.Graphics.Color.ParseColor(value);
            throw new NotFoundException("Color resource ID #0x" + id.ToString("x"));
        }

        /// <summary>
        /// A drawable of the app's Resource.Drawable, named by its resource name.
        /// </summary>
        public Android.Graphics.Drawables.Drawable GetDrawable(int id)
        {
            var name = AppFiles.Name("drawable", id) ?? AppFiles.Name("mipmap", id);
            if (name == null)
                throw new NotFoundException("Drawable resource ID #0x" + id.ToString("x"));
            // Unlike Android, this never decodes the resource's image file. It builds a
            // BitmapDrawable from a Bitmap that is given only the text "@drawable/" plus the
            // resource name, even when the id was found under mipmap.
            return new Android.Graphics.Drawables.BitmapDrawable(new Android.Graphics.Bitmap("@drawable/" + name, 0));
        }
    }

    /// <summary>
    /// The app's Assets folder, copied to the build output.
    /// </summary>
    public class AssetManager : Java.Lang.Object
    {
        public Stream Open(string fileName)
        {
            var path = Path.Combine(AppFiles.BaseDirectory, "Assets", fileName);
            if (!File.Exists(path))
                throw new Java.IO.FileNotFoundException(fileName);
            return File.OpenRead(path);
        }
    }
}

namespace Android.Content.PM
{
    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }

    [Flags]
    public enum PackageInfoFlags
    {
    }

    public enum ScreenOrientation
    {
        Portrait = 1
    }

    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; internal set; }

        public int VersionCode { get; internal set; }

        public string VersionName { get; internal set; }
    }

    public class ActivityInfo : Java.Lang.Object
    {
        public string PackageName { get; internal set; }

        public string Name { get; internal set; }
    }

    public class ResolveInfo : Java.Lang.Object
    {
        public ActivityInfo ActivityInfo { get; internal set; }
    }

    /// <summary>
    /// Knows one installed package: the app, as its manifest describes it.
    /// </summary>
    public class PackageManager : Java.Lang.Object
    {
        public class NameNotFoundException : Java.Lang.Exception
        {
            public NameNotFoundException(string message) : base(message)
            {
            }
        }

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            var manifest = AppFiles.Manifest;
            if (manifest == null || manifest.Attribute("package")?.Value != packageName)
                throw new NameNotFoundException(packageName);
            return new PackageInfo
            {
                PackageName = packageName,
                VersionCode = int.Parse(manifest.Attribute(AppFiles.AndroidNs + "versionCode")?.Value ?? "0"),
                VersionName = manifest.Attribute(AppFiles.AndroidNs + "versionName")?.Value
            };
        }

        /// <summary>
        /// No other apps are installed, so no activity answers an implicit intent.
        /// </summary>
        public IList<ResolveInfo> QueryIntentActivities(Intent intent, PackageInfoFlags flags)
        {
            return new List<ResolveInfo>();
        }

        /// <summary>
        /// A permission is granted when the manifest asks for it (as at install time); writing
        /// external storage brings reading it, as on Android.
        /// </summary>
        public Permission CheckPermission(string permission, string packageName)
        {
            var asked = AppFiles.Manifest?.Elements("uses-permission").Select(e => e.Attribute(AppFiles.AndroidNs + "name")?.Value).ToList() ?? new List<string>();
            var granted = asked.Contains(permission) || (permission == Android.Manifest.Permission.ReadExternalStorage && asked.Contains(Android.Manifest.Permission.WriteExternalStorage));
            return granted ? Permission.Granted : Permission.Denied;
        }
    }
}
