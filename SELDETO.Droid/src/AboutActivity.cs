/*
 * Hosts the Xamarin.Forms AboutApp inside an Android activity and finishes the activity when the
 * app raises ExitAboutPage. OnCreate builds and loads the app, and the exit handler is attached
 * only while the activity is resumed.
 */
using Android.App;
using Android.OS;
using Xamarin.Forms.Platform.Android;
using SELDETO.PCL.Forms.Common.About;

namespace SELDETO.Droid
{
    [Activity(MainLauncher = false, Theme = "@style/Theme.Zalrevel")]
    public class AboutActivity : FormsApplicationActivity
    {
        private AboutApp _formsApp;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Forms must be initialized before AboutApp is constructed and loaded.
            Xamarin.Forms.Forms.Init(this, bundle);
            _formsApp = new AboutApp();
            LoadApplication(_formsApp);
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Pairing this with the removal in OnPause keeps one subscription per resume, so
            // repeated pause and resume cycles never stack handlers.
            _formsApp.ExitAboutPage += FormsAppOnExitAboutPage;
        }

        protected override void OnPause()
        {
            base.OnPause();
            _formsApp.ExitAboutPage -= FormsAppOnExitAboutPage;
        }

        private void FormsAppOnExitAboutPage(object sender, System.EventArgs eventArgs)
        {
            Finish();
        }
    }
}
