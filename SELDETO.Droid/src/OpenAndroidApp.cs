/*
 * Opens another app by its package name or, when no launch intent exists for it, opens that app's
 * store page URL instead. Both intents are started from the application context, not from this
 * activity.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using SELDETO.PCL.Forms.Common;
using Xamarin.Forms;

namespace SELDETO.Droid
{
    [Activity(Label = "OpenAndroidApp")]
    public class OpenAndroidApp : Activity, SELDETO.PCL.Forms.Common.Migration.IOpenExternalApp
    {
        public OpenAndroidApp() { }

        private string installedAppUrl = "com.Zalrevel.QCPRinstructor";
        private string googlePlayAppUrl = "https://play.google.com/store/apps/details?id=com.Zalrevel.QCPRinstructor&hl=en";

        public void OpenExternalApp()
        {

            // GetLaunchIntentForPackage returns null when the package is not installed or has no
            // launchable activity, which selects the store-page branch.
            var launchIntent = Android.App.Application.Context.PackageManager.GetLaunchIntentForPackage(installedAppUrl);

            if (launchIntent != null)
            {
                // Starting an activity from a non-activity context requires NewTask.
                launchIntent.AddFlags(ActivityFlags.NewTask);
                Android.App.Application.Context.StartActivity(launchIntent);
            } else
            {
                launchIntent = new Intent(Intent.ActionView);
                launchIntent.AddFlags(ActivityFlags.NewTask);
                launchIntent.SetData(Android.Net.Uri.Parse(googlePlayAppUrl));
                Android.App.Application.Context.StartActivity(launchIntent);
            }
        }
    }
}
