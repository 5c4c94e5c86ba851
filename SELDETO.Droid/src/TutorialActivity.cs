/*
 * Hosts the Xamarin.Forms tutorial inside an Android activity. OnCreate starts Forms and builds an
 * android.resource URI (package name, then drawable ID) for the hand-movement illustration. It
 * reads the "comingFromMenu" extra, which is false when absent, and passes both values to the
 * tutorial app. The app's exit and go-to-settings events are attached in OnResume and detached in
 * OnPause, so they are handled only while the activity is in the foreground. Both handlers finish
 * this activity, and go-to-settings first opens SettingsActivity.
 */
using System;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using SELDETO.Droid.FormsActivities;
using SELDETO.PCL.Forms.Common.Migration;
using SELDETO.PCL.Forms.Common.Tutorial;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace SELDETO.Droid
{
    [Android.App.ActivityAttribute(
        MainLauncher = false, Theme = "@style/Theme.Zalrevel")]
    public class TutorialActivity : FormsApplicationActivity
    {
        private LearnerTutorialApp _formsApp;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            Xamarin.Forms.Forms.Init(this, bundle);

            var uriPath = $"android.resource://{Resources.GetResourcePackageName(Resource.Drawable.IllustrationHandMovement)}/{Resource.Drawable.IllustrationHandMovement}";
            var comingFromMenu = Intent.GetBooleanExtra("comingFromMenu", false);

            _formsApp = new LearnerTutorialApp(uriPath, comingFromMenu);
            LoadApplication(_formsApp);
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Subscribed here rather than in OnCreate, so each resume adds exactly one handler and
            // the matching pause removes it.
            _formsApp.ExitTutorial += FormsAppOnExitTutorial;
            _formsApp.OnGoToSettings += GoTosettings;
        }

        protected override void OnPause()
        {
            base.OnPause();

            _formsApp.ExitTutorial -= FormsAppOnExitTutorial;
            _formsApp.OnGoToSettings -= GoTosettings;
        }

        private void FormsAppOnExitTutorial(object sender, EventArgs eventArgs)
        {
            Finish();
        }

        private void GoTosettings(object sender, EventArgs eventArgs)
        {
            StartActivity(new Intent(this, typeof(SettingsActivity)));
            Finish();
        }
    }
}
