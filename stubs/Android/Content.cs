// Stand-in for Android.Content, Android.Content.Res and Android.Content.PM, which no registry serves
// here. Resources are the app's own: names and ids come from its Resource designer classes (found by
// reflection), values from Resources/values/*.xml and the manifest from Properties/AndroidManifest.xml,
// both copied to the build output.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public const string WifiService = "wifi";
        public const string PowerService = "power";

        private Res.Resources _resources;

        public virtual Context ApplicationContext
        {
            get { return Android.App.Application.Context; }
        }

        public virtual Res.Resources Resources
        {
            get { return _resources ?? (_resources = new Res.Resources()); }
        }

        /// <summary>
        /// The package attribute of the app's manifest.
        /// </summary>
        public virtual string PackageName
        {
            get { return AppFiles.Manifest?.Attribute("package")?.Value; }
        }

        public virtual Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case WifiService:
                    return new Android.Net.Wifi.WifiManager();
                case PowerService:
                    return new Android.OS.PowerManager();
                default:
                    return null;
            }
        }

        public string GetString(int resId)
        {
            return Resources.GetString(resId);
        }
    }

    /// <summary>
    /// The app's resource files in the build output, and its Resource designer class.
    /// </summary>
    internal static class AppFiles
    {
        private static Type _resourceClass;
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
        /// The class named by the [assembly: ResourceDesigner(..., IsApplication = true)] of the running
        /// Application subclass's assembly, else of any loaded assembly.
        /// </summary>
        public static Type ResourceClass
        {
            get
            {
                if (_resourceClass != null)
                    return _resourceClass;
                var app = Android.App.Application.Context;
                var assemblies = new List<Assembly>();
                if (app != null && app.GetType() != typeof(Android.App.Application))
                    assemblies.Add(app.GetType().Assembly);
                assemblies.AddRange(AppDomain.CurrentDomain.GetAssemblies());
                foreach (var assembly in assemblies)
                {
                    var designer = assembly.GetCustomAttributes<Android.Runtime.ResourceDesignerAttribute>().FirstOrDefault(a => a.IsApplication);
                    if (designer != null)
                        return _resourceClass = assembly.GetType(designer.FullName);
                }
                return null;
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

        public static int Identifier(string type, string name)
        {
            var field = Fields(type).FirstOrDefault(f => f.Name == name);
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
        /// The id of the resource of that type and name in the app's Resource class, 0 when there is none.
        /// </summary>
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            if (string.IsNullOrEmpty(name))
                return 0;
            return AppFiles.Identifier(defType, name);
        }

        public string GetResourceEntryName(int resid)
        {
            foreach (var type in new[] { "id", "string", "layout", "menu", "drawable", "color", "style" })
            {
                var name = AppFiles.Name(type, resid);
                if (name != null)
                    return name;
            }
            throw new NotFoundException("Unable to find resource ID #0x" + resid.ToString("x"));
        }

        public string GetString(int id)
        {
            string value;
            var name = AppFiles.Name("string", id);
            if (name != null && AppFiles.Strings.TryGetValue(name, out value))
                return value;
            throw new NotFoundException("String resource ID #0x" + id.ToString("x"));
        }
    }
}
