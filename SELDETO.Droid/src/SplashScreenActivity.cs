/*
 * Shows the splash layout with the application's version, then starts MainActivity after 1.5
 * seconds. NoHistory keeps the splash screen out of the back stack.
 */
using Android.App;
using Android.OS;

namespace SELDETO.Droid
{
    [Activity(
        MainLauncher = true, NoHistory = true, Theme = "@style/Theme.Zalrevel",
        ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, ConfigurationChanges = Android.Content.PM.ConfigChanges.Keyboard | Android.Content.PM.ConfigChanges.Orientation)]
    public class SplashScreenActivity : Activity
    {
        private AndroidApplication _androidApplication;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.activity_splash_screen);

            // The as-cast yields null if the application object is not an AndroidApplication, and
            // the version label is then left unchanged.
            _androidApplication = ApplicationContext as AndroidApplication;

            var versionTextView = FindViewById<Android.Widget.TextView>(Resource.Id.version_text_view);
            if (versionTextView != null && _androidApplication != null)
                versionTextView.Text = $"Version: {_androidApplication.Version}";

            // The continuation may run off the UI thread, so RunOnUiThread is used to marshal
            // StartActivity back onto it after the 1500 ms delay.
            System.Threading.Tasks.Task.Delay(1500).ContinueWith(task => RunOnUiThread(() => StartActivity(typeof(MainActivity))));
        }
    }
}
