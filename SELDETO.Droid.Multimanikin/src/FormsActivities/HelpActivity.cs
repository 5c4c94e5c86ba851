/*
 * Shows the help content as a Xamarin.Forms app inside a portrait Android activity and logs a
 * "Page Open" and "Page Close" interaction event. Handlers for the help app's exit request and the
 * shared Bluetooth adapter's disconnect event are attached in OnResume and detached in OnPause, so
 * a paused help screen does not react. Exiting starts the main activity; a disconnect is passed to
 * the application object with the device ID, unless this activity is already finishing.
 */
using Android.App;
using Android.Content.PM;
using Zalrevel.PCL.Bluetooth.BLE;
using Zalrevel.PCL.Common.JsonEventHub;
using SELDETO.PCL.Forms.Common.Help;
using Xamarin.Forms.Platform.Android;
using JsonEvents.CPREvents.Enums;
using EventType = JsonEvents.CPREvents.Enums.EventType;

namespace SELDETO.Droid.Multimanikin.FormsActivities
{
    [Activity(Theme = "@style/Theme.Zalrevel", MainLauncher = false,
        ScreenOrientation = ScreenOrientation.Portrait)]
    public class HelpActivity : FormsApplicationActivity
    {
        private HelpApp _formsApp;
		private AndroidApplication _androidApplication;

		protected override void OnCreate(Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);
            // Forms must be initialised before the HelpApp is built and loaded below.
            global::Xamarin.Forms.Forms.Init(this, bundle);
            EventHubHandler.LogEvents(JsonEventDataFactory.GetUserInteractionData("Help Page", null, "Page Open"),
                EventType.ElementInteraction);
            _androidApplication = ApplicationContext as AndroidApplication;
            _formsApp = new HelpApp();
            LoadApplication(_formsApp);
        }

		protected override void OnResume()
		{
			base.OnResume();
			_formsApp.ExitHelpPage += FormsAppOnExitHelpPage;
			_androidApplication.Adapter.DeviceDisconnected += DeviceDisconnected;
		}

		protected override void OnPause()
		{
			base.OnPause();
			_formsApp.ExitHelpPage -= FormsAppOnExitHelpPage;
			_androidApplication.Adapter.DeviceDisconnected -= DeviceDisconnected;
		}

		private void DeviceDisconnected(object sender, DeviceConnectionEventArgs e)
		{
			if (!IsFinishing)
				_androidApplication.DeviceDisconnected(this, e.Device.ID);
		}

		private void FormsAppOnExitHelpPage(object sender, System.EventArgs eventArgs)
		{
            // This starts MainActivity without calling Finish on this activity.
            StartActivity(typeof(MainActivity));
		}
        protected override void OnDestroy()
        {
            base.OnDestroy();
            EventHubHandler.LogEvents(JsonEventDataFactory.GetUserInteractionData("Help Page", null, "Page Close"),
                EventType.ElementInteraction);
        }
    }
}
