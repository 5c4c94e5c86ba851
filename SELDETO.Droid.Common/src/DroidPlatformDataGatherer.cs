/*
 * Builds a new string dictionary of locale, OS, app version and device facts for one call, reading
 * version data from the package info of the given context.
 */
using System.Collections.Generic;
using System.Globalization;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using SELDETO.PCL.Logging;

namespace SELDETO.Droid.Common
{
  public class DroidPlatformDataGatherer : IPlatformDataGatherer<Application, Context>
  {
    public IDictionary<string, string> GetPlatformData(Application applicationReference, Context context, string appId)
    {
      var logData = new Dictionary<string, string>();

      logData.Add("Locale", CultureInfo.CurrentUICulture.ThreeLetterISOLanguageName);
      logData.Add("OsName", "Android");
      logData.Add("AppId", appId);
      logData.Add("SdkName", applicationReference.PackageName);
      // Version data comes from the context's own package, while SdkName above reads the
      // application reference, so the two may name different packages.
      var info = context.PackageManager.GetPackageInfo(context.PackageName, PackageInfoFlags.MetaData);
      logData.Add("AppBuild", info.LongVersionCode.ToString());
      logData.Add("AppVersion", info.VersionName);
      logData.Add("ClientType", Build.Device);
      logData.Add("OsApiLevel", Build.VERSION.SdkInt.ToString());
      logData.Add("OsVersion", Build.VERSION.Release);
      // Region comes from the current culture settings, not from the device's location.
      logData.Add("CountryCode", RegionInfo.CurrentRegion.ThreeLetterISORegionName);

      return logData;
    }
  }
}
