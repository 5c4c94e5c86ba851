/*
 * Reads the app's display name, package name and version details from Xamarin.Essentials AppInfo.
 */
using JsonEvents.CPREvents.ClientSpecificClass.Abstractions;
using Xamarin.Essentials;

namespace JsonEvents.CPREvents.ClientSpecificClass.ApplicationInfo
{
    public class BaseApplicationInfo : IApplicationInfo
    {
        public string GetApplicationName()
        {
            return AppInfo.Name;
        }

        public string GetApplicationNameSpace()
        {
            return AppInfo.PackageName;
        }

        public string GetApplicationVersion()
        {
            // Joins version and build with a spaced dash; for example, version 2.1 and build 45
            // give "2.1 - 45".
            return AppInfo.VersionString + " - " + AppInfo.BuildString;
        }

    }
}
