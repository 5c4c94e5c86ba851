// Stand-in for the Android host: Android.Content.Res. Resource ids are the constants of the app's
// generated Resource classes; their names lead to the app's Resources folder (values/*.xml for strings,
// arrays and colours, layout/<name>.xml for layouts). Drawables and raw files are kept as named ids only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        internal static readonly Resources Instance = new Resources();
        /// <summary>
        /// System gives the same instance that also holds the app's own resources, unlike Android,
        /// whose Resources.getSystem gives framework resources only.
        /// </summary>
        public static Resources System => Instance;
        static readonly Dictionary<string, string> KindOfClass = new Dictionary<string, string>
        {
            ["Layout"] = "layout", ["Id"] = "id", ["String"] = "string", ["Array"] = "array", ["Color"] = "color",
            ["Drawable"] = "drawable", ["Raw"] = "raw", ["Animation"] = "anim", ["Animator"] = "animator", ["Style"] = "style", ["Menu"] = "menu"
        };

        Dictionary<int, (string kind, string name)> names;
        Dictionary<(string, string), int> ids;
        Dictionary<(string, string), XElement> values;

        Resources() { }

        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();
        public Configuration Configuration { get; } = new Configuration();

        void Load()
        {
            if (names != null)
                return;
            var n = new Dictionary<int, (string, string)>();
            var i = new Dictionary<(string, string), int>();
            var resourceClasses = new List<Type> { typeof(Android.Resource) };
            if (HostScreen.AppAssembly != null)
                resourceClasses.AddRange(HostScreen.AppAssembly.GetTypes()
                    .Where(t => t.Name == "Resource" && t.IsClass && !t.IsNested)
                    .OrderBy(t => t.GetNestedType("Id") == null));
            foreach (var nested in resourceClasses.SelectMany(t => t.GetNestedTypes()))
            {
                if (!KindOfClass.TryGetValue(nested.Name, out var kind))
                    continue;
                foreach (var f in nested.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                {
                    var id = (int)f.GetValue(null);
                    if (!n.ContainsKey(id))
                        n[id] = (kind, f.Name);
                    if (!i.ContainsKey((kind, f.Name)))
                        i[(kind, f.Name)] = id;
                }
            }
            var v = new Dictionary<(string, string), XElement>();
            var folder = HostScreen.ResourcesFolder == null ? null : Path.Combine(HostScreen.ResourcesFolder, "values");
            if (folder != null && Directory.Exists(folder))
                foreach (var file in Directory.GetFiles(folder, "*.xml").OrderBy(f => f))
                    foreach (var e in XDocument.Load(file).Root.Elements())
                    {
                        var kind = e.Name.LocalName == "item" ? (string)e.Attribute("type") : e.Name.LocalName;
                        if (kind == "string-array" || kind == "integer-array") kind = "array";
                        v[(kind, (string)e.Attribute("name"))] = e;
                    }
            ids = i;
            values = v;
            names = n;
        }

        internal (string kind, string name) NameOf(int id)
        {
            Load();
            if (!names.TryGetValue(id, out var name))
                throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
            return name;
        }

        internal string IdName(int id)
        {
            Load();
            return names.TryGetValue(id, out var name) ? name.name : null;
        }

        internal int IdOf(string kind, string name)
        {
            Load();
            return ids.TryGetValue((kind, name), out var id) ? id : 0;
        }

        internal string LayoutFile(int id)
        {
            var (kind, name) = NameOf(id);
            var file = Path.Combine(HostScreen.ResourcesFolder ?? "/nonexistent", kind, name + ".xml");
            if (!File.Exists(file))
                throw new NotFoundException("Resource " + kind + "/" + name + " has no file " + file);
            return file;
        }

        XElement Value(int id, string kind)
        {
            var name = NameOf(id);
            if (!values.TryGetValue((kind, name.name), out var e))
                throw new NotFoundException("Resource " + kind + "/" + name.name + " (0x" + id.ToString("x") + ") is not in values/");
            return e;
        }

        // A value written in a layout or a values file: "@string/x", "@color/x", "@android:color/white" or plain text.
        internal string Resolve(string text)
        {
            if (text == null || !text.StartsWith("@") || text.StartsWith("@+id/") || text.StartsWith("@id/"))
                return text == null ? null : Unescape(text);
            var m = Regex.Match(text, @"^@(?:android:)?(\w+)/(\w+)$");
            if (!m.Success)
                return text;
            Load();
            if (text.StartsWith("@android:color/"))
                return m.Groups[2].Value;
            return values.TryGetValue((m.Groups[1].Value, m.Groups[2].Value), out var e) ? Resolve(e.Value) : text;
        }

        static string Unescape(string s) => s.Replace("\\'", "'").Replace("\\\"", "\"").Replace("\\n", "\n").Replace("\\@", "@").Replace("\\?", "?");

        public string GetString(int id) => Resolve(Value(id, "string").Value);
        public string GetText(int id) => GetString(id);
        public string[] GetStringArray(int id) => Value(id, "array").Elements("item").Select(e => Resolve(e.Value)).ToArray();
        public Color GetColor(int id) => Color.ParseColor(Resolve(Value(id, "color").Value));
        /// <summary>
        /// The theme is ignored here, unlike Android, which uses it to resolve theme attributes
        /// that the colour refers to.
        /// </summary>
        public Color GetColor(int id, Theme theme) => GetColor(id);
        public Drawable GetDrawable(int id) => new ResourceDrawable(NameOf(id).name);
        /// <summary>
        /// Framework ids such as Android.Resource.Id.Content also give the app's package here,
        /// unlike Android, which gives "android" for them.
        /// </summary>
        public string GetResourcePackageName(int id) { NameOf(id); return HostScreen.PackageName; }
        /// <summary>
        /// A framework id also gets the app's package as prefix here, where Android names it under
        /// "android", as in android:id/content.
        /// </summary>
        public string GetResourceName(int id) { var (kind, name) = NameOf(id); return HostScreen.PackageName + ":" + kind + "/" + name; }

        public class NotFoundException : AndroidException
        {
            public NotFoundException(string name) : base(name) { }
        }

        public sealed class Theme : Java.Lang.Object { }
    }

    public sealed class Configuration : Java.Lang.Object
    {
        public Java.Util.Locale Locale => Java.Util.Locale.Default;
    }

    public class ColorStateList : Java.Lang.Object
    {
        ColorStateList() { }
        /// <summary>
        /// The colour is dropped and the list holds nothing, unlike Android, where ValueOf gives a
        /// list holding that one colour for every state.
        /// </summary>
        public static ColorStateList ValueOf(Color color) => new ColorStateList();
    }
}

namespace Android
{
    // The framework's own resources that the app names.
    public sealed partial class Resource
    {
        public sealed class Animation
        {
            public const int AccelerateDecelerateInterpolator = 0x010a0004;
            public const int FadeIn = 0x010a0000;
            public const int FadeOut = 0x010a0001;
        }

        public sealed class Id
        {
            public const int Content = 0x01020002;
            public const int Home = 0x0102002c;
        }
    }
}
