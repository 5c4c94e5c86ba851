// Stand-in for the Android side of Xamarin.Essentials (the served build throws for every platform call):
// answers from the machine the app runs on, which plays the Android phone. It has no location provider, so
// no location is known; an address to open is handed to the host. Only the members the code calls.
using System;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class AppInfo
    {
        static AssemblyName Entry => (Assembly.GetEntryAssembly() ?? typeof(AppInfo).Assembly).GetName();

        public static string Name => Entry.Name;
        public static string PackageName => Entry.Name;
        public static string VersionString => Entry.Version?.ToString(3);
        public static string BuildString => Entry.Version?.Revision.ToString();
    }

    public enum DevicePlatform { Android }

    public static class DeviceInfo
    {
        public static string Manufacturer => RuntimeInformation.OSDescription;
        public static string Model => Environment.MachineName;
        public static string VersionString => Environment.OSVersion.VersionString;
        public static DevicePlatform Platform => DevicePlatform.Android;
    }

    public struct DisplayInfo
    {
        public DisplayInfo(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public double Width { get; }
        public double Height { get; }
    }

    public static class DeviceDisplay
    {
        // The host draws no screen; it reports a common phone size.
        public static DisplayInfo MainDisplayInfo => new DisplayInfo(1080, 1920);
    }

    public enum NetworkAccess { None, Internet }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess => NetworkInterface.GetIsNetworkAvailable() ? NetworkAccess.Internet : NetworkAccess.None;
    }

    public enum GeolocationAccuracy { Medium }

    public class GeolocationRequest
    {
        public GeolocationRequest(GeolocationAccuracy accuracy)
        {
            DesiredAccuracy = accuracy;
        }

        public GeolocationAccuracy DesiredAccuracy { get; set; }
    }

    public class Location
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public static class Geolocation
    {
        public static Task<Location> GetLastKnownLocationAsync() => Task.FromResult<Location>(null);

        public static Task<Location> GetLocationAsync(GeolocationRequest request) => Task.FromResult<Location>(null);
    }

    public static class Launcher
    {
        // Hands the address to the host as a view intent, which it opens in another app.
        public static Task OpenAsync(Uri uri)
        {
            Android.App.Application.Context.StartActivity(new Android.Content.Intent(Android.Content.Intent.ActionView, Android.Net.Uri.Parse(uri.ToString())));
            return Task.CompletedTask;
        }
    }
}
