/*
 * Hosts the Xamarin.Forms WhatsNewApp inside an Android activity and acts on its two events. Going
 * to settings opens SettingsActivity and closes this screen, while exiting the tutorial just
 * closes it. Handlers are attached in OnResume and detached in OnPause, so events reach the
 * activity only while it is in the foreground, and _formsApp must already exist from OnCreate.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using SELDETO.Droid.Multimanikin.FormsActivities;
using SELDETO.PCL.Forms.Common.WhatsNew;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using System.Reflection;

namespace SELDETO.Droid
{
    [Activity(Theme = "@style/Theme.Zalrevel", MainLauncher = false)]
    public class WhatsNewActivity : FormsApplicationActivity
    {
        private WhatsNewApp _formsApp;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Forms must be initialised before the Forms app is created and loaded below.
            Forms.Init(this, bundle);

            Assembly.Load(typeof(CarouselView).FullName);

            var imageSource = string.Concat("android.resource://", Resources.GetResourcePackageName(Resource.Drawable.zalrevel_logo), '/', Resource.Drawable.zalrevel_logo);
            _formsApp = new WhatsNewApp(false);
            LoadApplication(_formsApp);

        }

        protected override void OnResume()
        {
            base.OnResume();
            // Each subscription here is matched by an unsubscription in OnPause, so handlers are
            // never attached twice.
            _formsApp.OnGoToSettings += GoTosettings;
            _formsApp.ExitTutorial += ExitTutorial;
        }

        protected override void OnPause()
        {
            base.OnPause();
            _formsApp.OnGoToSettings -= GoTosettings;
            _formsApp.ExitTutorial -= ExitTutorial;

        }

        private void ExitTutorial(object sender, System.EventArgs eventArgs)
        {
            this.Finish();
        }

        private void GoTosettings(object sender, System.EventArgs eventArgs)
        {
            var intentSettingsPage = new Intent(this, typeof(SettingsActivity));

            StartActivity(intentSettingsPage);
            // Finishing after the start means back from settings does not return to this screen.
            this.Finish();
        }
    }


}
