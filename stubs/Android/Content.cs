// Stand-in for the Android host: Android.Content (Context, Intent, SharedPreferences, receivers) and
// Android.Content.PM. Starting an activity hands the intent to HostScreen, which runs the lifecycle;
// SharedPreferences are kept as files in the app's data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string LayoutInflaterService = "layout_inflater";
        public const string InputMethodService = "input_method";
        public const string PowerService = "power";
        public const string LocationService = "location";
        public const string BluetoothService = "bluetooth";
        public const string TelephonyService = "phone";

        protected Context() { }
        protected Context(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public virtual Resources Resources => Resources.Instance;
        public virtual Context ApplicationContext => Application.Context;
        public virtual string PackageName => HostScreen.PackageName;
        public virtual PackageManager PackageManager => PackageManager.Instance;
        public virtual LayoutInflater LayoutInflater => new LayoutInflater(this);
        public virtual ContentResolver ContentResolver => ContentResolver.Instance;
        public virtual AssetManager Assets => AssetManager.Instance;

        public string GetString(int resId) => Resources.GetString(resId);
        public string GetText(int resId) => Resources.GetText(resId);
        public Android.Graphics.Drawables.Drawable GetDrawable(int id) => Resources.GetDrawable(id);

        public virtual Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case LayoutInflaterService: return new LayoutInflater(this);
                case InputMethodService: return new Android.Views.InputMethods.InputMethodManager();
                case PowerService: return new PowerManager();
                case LocationService: return new Android.Locations.LocationManager();
                case BluetoothService: return Android.Bluetooth.BluetoothManager.Instance;
                case TelephonyService: return new Android.Telephony.TelephonyManager();
                default: return null;
            }
        }

        public virtual void StartActivity(Intent intent) => HostScreen.StartActivity(this, intent, -1);
        public virtual void StartActivity(Type type) => StartActivity(new Intent(this, type));
        /// <summary>
        /// Always returns null, unlike Android, which returns the most recent sticky broadcast that
        /// matches the filter, if there is one.
        /// </summary>
        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) { HostScreen.Receivers.Add((receiver, filter, this)); return null; }
        /// <summary>
        /// A receiver that was never registered is ignored here, unlike Android, which throws
        /// IllegalArgumentException.
        /// </summary>
        public virtual void UnregisterReceiver(BroadcastReceiver receiver) => HostScreen.Receivers.RemoveAll(r => r.receiver == receiver);

    }

    public class ContextWrapper : Context
    {
        public ContextWrapper() { }
        /// <summary>
        /// The base context is dropped, unlike Android's ContextWrapper, which delegates its calls
        /// to the base context it wraps.
        /// </summary>
        public ContextWrapper(Context @base) { }
        protected ContextWrapper(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public sealed class ComponentName : Java.Lang.Object
    {
        /// <summary>
        /// Only the type is kept; the context is ignored, unlike Android, which takes the package
        /// name from it.
        /// </summary>
        public ComponentName(Context context, Type type) { Type = type; }
        internal Type Type { get; }
    }

    [Flags]
    public enum ActivityFlags { NewTask = 0x10000000, ClearTask = 0x00008000 }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";

        readonly Dictionary<string, object> extras = new Dictionary<string, object>();

        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
        public Intent(Context packageContext, Type type) { Component = new ComponentName(packageContext, type); }

        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        internal ComponentName Component { get; }
        internal ActivityFlags Flags { get; private set; }

        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent SetData(Android.Net.Uri data) { Data = data; return this; }

        public Intent PutExtra(string name, string value) { extras[name] = value; return this; }
        public Intent PutExtra(string name, bool value) { extras[name] = value; return this; }
        public Intent PutExtra(string name, int value) { extras[name] = value; return this; }
        public string GetStringExtra(string name) => extras.TryGetValue(name, out var v) ? v as string : null;
        public bool GetBooleanExtra(string name, bool defaultValue) => extras.TryGetValue(name, out var v) && v is bool b ? b : defaultValue;
        public int GetIntExtra(string name, int defaultValue) => extras.TryGetValue(name, out var v) && v is int i ? i : defaultValue;
    }

    public sealed class IntentFilter : Java.Lang.Object
    {
        readonly string action;
        public IntentFilter(string action) { this.action = action; }
        internal bool HasAction(string action) => this.action == action;
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        protected BroadcastReceiver() { }
        public abstract void OnReceive(Context context, Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }
        public bool Exported { get; set; }
    }

    public sealed class ContentResolver : Java.Lang.Object { internal static readonly ContentResolver Instance = new ContentResolver(); }

    public interface IDialogInterface : IJavaObject
    {
        void Cancel();
        void Dismiss();
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; }
    }

    public interface ISharedPreferences : IJavaObject
    {
        int GetInt(string key, int defValue);
        bool GetBoolean(string key, bool defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor : IJavaObject
    {
        ISharedPreferencesEditor PutInt(string key, int value);
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        void Apply();
    }

    // One XML file a preferences name in <data folder>/shared_prefs, as on a device.
    internal sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        static readonly Dictionary<string, SharedPreferences> open = new Dictionary<string, SharedPreferences>();
        readonly string path;
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        SharedPreferences(string path)
        {
            this.path = path;
            if (!File.Exists(path))
                return;
            foreach (var e in XDocument.Load(path).Root.Elements())
            {
                var v = (string)e.Attribute("value");
                // Only int and boolean entries are read, unlike Android's SharedPreferences, which
                // also stores strings, longs, floats and string sets.
                values[(string)e.Attribute("name")] = e.Name.LocalName == "int" ? int.Parse(v) : (object)bool.Parse(v);
            }
        }

        internal static SharedPreferences Open(string name)
        {
            var path = Path.Combine(HostScreen.DataFolder, "shared_prefs", name + ".xml");
            lock (open)
            {
                if (!open.TryGetValue(path, out var prefs))
                    open[path] = prefs = new SharedPreferences(path);
                return prefs;
            }
        }

        /// <summary>
        /// A stored value of another type gives the default here, unlike Android, where getInt and
        /// getBoolean throw ClassCastException.
        /// </summary>
        T Get<T>(string key, T defValue) { lock (values) return values.TryGetValue(key, out var v) && v is T t ? t : defValue; }
        public int GetInt(string key, int defValue) => Get(key, defValue);
        public bool GetBoolean(string key, bool defValue) => Get(key, defValue);
        public ISharedPreferencesEditor Edit() => new Editor(this);

        void Save()
        {
            XElement root;
            lock (values)
                root = new XElement("map", values.Select(kv => new XElement(kv.Value is int ? "int" : "boolean",
                    new XAttribute("name", kv.Key), new XAttribute("value", kv.Value is bool b ? (b ? "true" : "false") : kv.Value.ToString()))));
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            new XDocument(root).Save(path);
        }

        sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            readonly SharedPreferences prefs;
            readonly Dictionary<string, object> changes = new Dictionary<string, object>();
            public Editor(SharedPreferences prefs) { this.prefs = prefs; }
            public ISharedPreferencesEditor PutInt(string key, int value) { changes[key] = value; return this; }
            public ISharedPreferencesEditor PutBoolean(string key, bool value) { changes[key] = value; return this; }
            public void Apply()
            {
                lock (prefs.values)
                    foreach (var kv in changes) prefs.values[kv.Key] = kv.Value;
                // The file is written before Apply returns, unlike Android, where apply commits in
                // memory and writes to disk asynchronously.
                prefs.Save();
            }
        }
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation { Unspecified = -1, Portrait = 1 }

    [Flags]
    public enum ConfigChanges { Keyboard = 16, Orientation = 128, ScreenLayout = 256 }

    public enum Permission { Denied = -1, Granted = 0 }

    [Flags]
    public enum PackageInfoFlags { MetaData = 128 }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName;
        public string VersionName;
        public long LongVersionCode;
    }

    public class PackageManager : Java.Lang.Object
    {
        public const string FeatureBluetoothLe = "android.hardware.bluetooth_le";
        internal static readonly PackageManager Instance = new PackageManager();

        /// <summary>
        /// Only the Bluetooth LE feature is reported as present, unlike Android, where the answer
        /// depends on the device.
        /// </summary>
        public bool HasSystemFeature(string name) => name == FeatureBluetoothLe;

        // The app's own package: its version is the one its manifest (Properties/AndroidManifest.xml beside Resources) gives,
        // else the app assembly's; no other app is installed.
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            if (packageName != HostScreen.PackageName)
                throw new NameNotFoundException(packageName);
            var manifest = HostScreen.ResourcesFolder == null ? null : System.IO.Path.Combine(HostScreen.ResourcesFolder, "..", "Properties", "AndroidManifest.xml");
            if (manifest != null && System.IO.File.Exists(manifest))
            {
                var root = XDocument.Load(manifest).Root;
                return new PackageInfo { PackageName = packageName, VersionName = (string)root.Attribute(LayoutInflater.Android + "versionName"), LongVersionCode = (long)root.Attribute(LayoutInflater.Android + "versionCode") };
            }
            var version = HostScreen.AppAssembly?.GetName().Version ?? new Version(1, 0);
            return new PackageInfo { PackageName = packageName, VersionName = $"{version.Major}.{version.Minor}.{System.Math.Max(0, version.Build)}", LongVersionCode = System.Math.Max(1, version.Major) };
        }

        // No other app is installed.
        public Intent GetLaunchIntentForPackage(string packageName) => null;

        public class NameNotFoundException : Android.Util.AndroidException
        {
            public NameNotFoundException(string name) : base(name) { }
        }
    }
}
