/*
 * Hosts the Xamarin.Forms help app in its own activity and closes the activity when the app raises
 * ExitHelpPage. Forms is initialised before the app is created and loaded.
 */
using Android.OS;
using SELDETO.PCL.Forms.Common.Help;
using SELDETO.PCL.Forms.Common.Tutorial;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace SELDETO.Droid
{
    [Android.App.ActivityAttribute(
        MainLauncher = false, Theme = "@style/Theme.Zalrevel")]
    public class HelpActivity : FormsApplicationActivity
    {
        private HelpApp _formsApp;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            Xamarin.Forms.Forms.Init(this, bundle);
            
            _formsApp = new HelpApp();

            LoadApplication(_formsApp);
        }

        protected override void OnResume()
        {
            base.OnResume();
            // The handler is added here and removed in OnPause, so it is attached only once and
            // only while the activity is in the foreground.
            _formsApp.ExitHelpPage += FormsAppOnExitHelpPage;
        }

        protected override void OnPause()
        {
            base.OnPause();

            _formsApp.ExitHelpPage -= FormsAppOnExitHelpPage;
        }

        private void FormsAppOnExitHelpPage(object sender, System.EventArgs eventArgs)
        {
            // Runs the normal back navigation first, then Finish ends the activity.
            OnBackPressed();
            Finish();
        }
    }
}
