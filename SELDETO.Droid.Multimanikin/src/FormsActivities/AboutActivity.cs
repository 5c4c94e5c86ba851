/*
 * Hosts the Forms About screen as an Android activity and logs "Page Open" and "Page Close"
 * interaction events to the event hub. The handlers for the page's exit request and for device
 * disconnection are attached in OnResume and detached in OnPause, so they run only while the
 * activity is in the foreground. OnCreate must run first, because it sets both fields those
 * handlers use.
 */
using Android.Content.PM;
using Android.OS;
using Zalrevel.PCL.Bluetooth.BLE;
using Zalrevel.PCL.Common.JsonEventHub;
using SELDETO.PCL.Forms.Common.About;
using System;
using static JsonEvents.CPREvents.Constants;
using JsonEvents.CPREvents.Enums;
using Android.App;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;

namespace SELDETO.Droid.Multimanikin.FormsActivities
{
    [Activity(MainLauncher = false, Theme = "@style/Theme.Zalrevel", ScreenOrientation = ScreenOrientation.Portrait)]
    public class AboutActivity : FormsApplicationActivity
    {
        private AboutApp _formsApp;
        private AndroidApplication _androidApplication;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            Forms.Init(this, bundle);

            EventHubHandler.LogEvents(
                JsonEventDataFactory.GetUserInteractionData(
                    "About Page",
                    null,
                    "Page Open",
                    null
                ), EventType.ElementInteraction);

            // OnResume and OnPause read Adapter through this field, so they rely on the
            // application object being an AndroidApplication.
            _androidApplication = ApplicationContext as AndroidApplication;

            _formsApp = new AboutApp();
            LoadApplication(_formsApp);
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Subscribing here and unsubscribing in OnPause keeps each subscription paired, so
            // repeated resume and pause cycles never stack duplicate handlers.
            _formsApp.ExitAboutPage += FormsAppOnExitAboutPage;

            _androidApplication.Adapter.DeviceDisconnected += DeviceDisconnected;
        }

        protected override void OnPause()
        {
            base.OnPause();

            _formsApp.ExitAboutPage -= FormsAppOnExitAboutPage;

            _androidApplication.Adapter.DeviceDisconnected -= DeviceDisconnected;
        }

        private void DeviceDisconnected(object sender, DeviceConnectionEventArgs e)
        {
            // While the activity is already finishing, for example after an exit request, the
            // disconnect is not passed on for this screen.
            if (!IsFinishing)
                _androidApplication.DeviceDisconnected(this, e.Device.ID);
        }

        private void FormsAppOnExitAboutPage(object sender, EventArgs eventArgs)
        {
            Finish();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Logged in OnDestroy rather than OnPause, so a screen that is only paused does not
            // count as closed.
            EventHubHandler.LogEvents(
                JsonEventDataFactory.GetUserInteractionData(
                    "About Page",
                    null,
                    "Page Close",
                    null
                ), EventType.ElementInteraction);
        }
    }
}
