/*
 * Hosts the race view as a Xamarin.Forms app in an activity whose orientation follows the device,
 * handing the app the shared application object.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Xamarin.Forms.Platform.Android;
using Android.Content.PM;
using SELDETO.Race.Droid;

namespace SELDETO.Droid.Multimanikin.FormsActivities
{
    [Activity(Theme = "@style/Theme.Zalrevel", MainLauncher = false, ScreenOrientation = ScreenOrientation.Unspecified)]
    public class RaceActivity : FormsApplicationActivity
    {
        private HorseRaceCollection _formsApp;
        private AndroidApplication _gbl;

        protected override void OnCreate(Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);
            // Forms must be initialised before HorseRaceCollection is constructed.
            global::Xamarin.Forms.Forms.Init(this, bundle);
            // A direct cast, so a context of any other type throws here instead of yielding null.
            _gbl = (AndroidApplication)ApplicationContext;
            _formsApp = new HorseRaceCollection(_gbl);
            LoadApplication(_formsApp);
        }
    }
}
