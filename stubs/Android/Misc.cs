// Stand-in for the Android host: the smaller Android namespaces the app touches (Net, Media, Locations,
// Telephony, Preferences, Text) and the image loaders Glide and Picasso, which here just set the image
// resource on the target view. Sounds do not play: a player runs for no time and reports completion.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Widget;

namespace Android.Net
{
    public sealed class Uri : Java.Lang.Object
    {
        readonly string text;
        Uri(string text) { this.text = text; }
        public static Uri Parse(string uriString) => new Uri(uriString);
        public override string ToString() => text;
    }
}

namespace Android.Media
{
    public class MediaPlayer : Java.Lang.Object
    {
        MediaPlayer() { }
        public event EventHandler Completion;

        public static MediaPlayer Create(Context context, int resid) { context.Resources.NameOf(resid); return new MediaPlayer(); }
        public void Start() => new Handler(Looper.MainLooper).Post(() => Completion?.Invoke(this, EventArgs.Empty));
        public void Release() { }
    }
}

namespace Android.Locations
{
    public sealed class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";
        public const string NetworkProvider = "network";
        public bool IsProviderEnabled(string provider) => true;
    }
}

namespace Android.Telephony
{
    // No SIM card: no network country.
    public sealed class TelephonyManager : Java.Lang.Object
    {
        public string SimCountryIso => "";
    }
}

namespace Android.Hardware
{
    // Imported by the app; the host has no sensors.
    public sealed class SensorManager : Java.Lang.Object { }
}

namespace Android.Provider
{
    public static class Settings
    {
        public static class Secure
        {
            public const string AndroidId = "android_id";

            // The device's id: one per data folder, as Android gives one per device and app.
            public static string GetString(ContentResolver resolver, string name)
                => name == AndroidId ? BitConverter.ToString(System.Security.Cryptography.SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(HostScreen.DataFolder)), 0, 8).Replace("-", "").ToLowerInvariant() : null;
        }

        public const string ActionLocationSourceSettings = "android.settings.LOCATION_SOURCE_SETTINGS";
    }
}

namespace AndroidX.Core.App
{
    // Imported by the app; permissions go through Activity.RequestPermissions.
    public static class ActivityCompat { }
}

namespace Android.Preferences
{
    public static class PreferenceManager
    {
        public static ISharedPreferences GetDefaultSharedPreferences(Context context) => SharedPreferences.Open(HostScreen.PackageName + "_preferences");
    }
}

namespace Android.Text
{
    public interface ISpanned : IJavaObject { }

    public class SpannableString : Java.Lang.Object, ISpanned
    {
        readonly string text;
        public SpannableString(string source) { text = source ?? ""; }
        public override string ToString() => text;
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(string text) { Text = text; }
        public IEnumerable<char> Text { get; }
    }
}

namespace Android.Text.Method
{
    // Imported by the app; links are not followed here.
    public sealed class LinkMovementMethod : Java.Lang.Object { }
}

namespace Android.Text.Util
{
    [Flags]
    public enum MatchOptions { WebUrls = 1, EmailAddresses = 2, PhoneNumbers = 4, MapAddresses = 8, All = 15 }

    // Links are not drawn: the text stays as it is.
    public static class Linkify
    {
        public static bool AddLinks(TextView text, MatchOptions mask) => text.Text.Contains("http") || text.Text.Contains("www.");
    }
}

namespace Bumptech.Glide
{
    public sealed class Glide : Java.Lang.Object
    {
        Glide() { }
        public static RequestManager With(Context context) => new RequestManager();
    }

    public sealed class RequestManager : Java.Lang.Object
    {
        public RequestBuilder Load(Java.Lang.Object model) => new RequestBuilder((int)model);
        public RequestBuilder Load(int resourceId) => new RequestBuilder(resourceId);
    }

    public sealed class RequestBuilder : Java.Lang.Object
    {
        readonly int resourceId;
        internal RequestBuilder(int resourceId) { this.resourceId = resourceId; }
        public void Into(ImageView view) => view.SetImageResource(resourceId);
    }
}

namespace Com.Bumptech.Glide
{
    public static class Glide
    {
        public static global::Bumptech.Glide.RequestManager With(Context context) => global::Bumptech.Glide.Glide.With(context);
    }
}

namespace Square.Picasso
{
    public sealed class Picasso : Java.Lang.Object
    {
        Picasso() { }
        public static Picasso With(Context context) => new Picasso();
        public RequestCreator Load(int resourceId) => new RequestCreator(resourceId);
    }

    public sealed class RequestCreator : Java.Lang.Object
    {
        readonly int resourceId;
        internal RequestCreator(int resourceId) { this.resourceId = resourceId; }
        public RequestCreator NoFade() => this;
        public void Into(ImageView target) => target.SetImageResource(resourceId);
    }
}
