/*
 * Hosts the Forms choking screen and hands it the application's Bluetooth adapter. A disconnect
 * reported by the page removes that manikin from the application, and an exit request finishes the
 * activity.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;
using SELDETO.PCL.Forms.Common.Choking;

namespace SELDETO.Droid.Multimanikin.FormsActivities
{
    [Activity(MainLauncher = false, Theme = "@style/Theme.Zalrevel", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ChokingActivity : FormsApplicationActivity
    {
        private AndroidApplication _androidApplication;
        private ChokingApp _chokingApp;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            Forms.Init(this, bundle);

            // A direct cast, so it throws if the context is not an AndroidApplication, instead of
            // leaving the field null.
            _androidApplication = (AndroidApplication)ApplicationContext;

            _chokingApp = new ChokingApp(_androidApplication.Adapter);

            // Attached once at creation with no matching detach, so this handler stays attached
            // for as long as _chokingApp exists.
            _chokingApp.DeviceDisconnectedChokingPage += (s, e) =>
            {
                _androidApplication.RemoveDisconnectedManikin(e.Device.ID);
            };

            _chokingApp.ExitChokingPage += (s, e) =>
            {
               Finish();
            };

            LoadApplication(_chokingApp);
        }
    }
}
