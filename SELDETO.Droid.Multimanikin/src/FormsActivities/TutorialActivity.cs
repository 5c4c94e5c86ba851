/*
 * Hosts the Xamarin.Forms tutorial app inside an Android activity. It picks a locale from the UI
 * culture, builds an android.resource path to the matching video and passes that path to the
 * tutorial app. Exit and settings events from the app, and the adapter's disconnect event, are
 * subscribed only while the activity is resumed. Page open and close are logged to the event hub.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Xamarin.Forms.Platform.Android;
using Android.Content.PM;
using Zalrevel.PCL.Bluetooth.BLE;
using Zalrevel.PCL.Common.JsonEventHub;
using SELDETO.PCL.Forms.Common.Tutorial;
using EventType = JsonEvents.CPREvents.Enums.EventType;

namespace SELDETO.Droid.Multimanikin.FormsActivities
{
    [Activity(Theme = "@style/Theme.Zalrevel", MainLauncher = false,
        ScreenOrientation = ScreenOrientation.Portrait)]
    public class TutorialActivity : FormsApplicationActivity
    {
        private InstructorTutorialApp _formsInsApp;
        private int videoId;
        private string locale;
        private AndroidApplication _androidApplication;

        protected override void OnCreate(Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);
            global::Xamarin.Forms.Forms.Init(this, bundle);
            EventHubHandler.LogEvents(JsonEventDataFactory.GetUserInteractionData("Tutorial Page", null, "Page Open"),
                EventType.ElementInteraction);
            // Most cultures are reduced to their two-letter code, but "zh-CN" is kept whole so it
            // differs from other zh cultures. For example, "en-GB" gives "en" while "zh-CN" stays
            // "zh-CN".
            if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name != "zh-CN")
            {
                locale = System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;
            }
            else
            {
                locale = System.Threading.Thread.CurrentThread.CurrentUICulture.Name;
            }

            videoId = FeedBackVideoHelper.GetVideoLocale(locale);
            var playForcePath = "android.resource://" + Resources.GetResourcePackageName(Resource.Id.videoview) + "/" + videoId;
            // The intent's "comingFromMenu" flag defaults to false when it is absent.
            _formsInsApp = new InstructorTutorialApp(playForcePath, Intent.GetBooleanExtra("comingFromMenu",false),false);
            _androidApplication = ApplicationContext as AndroidApplication;
			LoadApplication(_formsInsApp);
        }

        protected override void OnResume()
        {
            base.OnResume();
            _formsInsApp.ExitTutorial += FormsAppOnExitTutorial;
            _formsInsApp.OnGoToSettings += GoTosettings;
            _androidApplication.Adapter.DeviceDisconnected += DeviceDisconnected;
        }

        protected override void OnPause()
        {
            base.OnPause();
            _formsInsApp.ExitTutorial -= FormsAppOnExitTutorial;
            _formsInsApp.OnGoToSettings -= GoTosettings;
            _androidApplication.Adapter.DeviceDisconnected -= DeviceDisconnected;
        }

		/// <summary>
		/// Ignores disconnects once the activity is finishing, and otherwise hands the device ID to
		/// the application.
		/// </summary>
		private void DeviceDisconnected(object sender, DeviceConnectionEventArgs e)
		{
			if (!IsFinishing)
				_androidApplication.DeviceDisconnected(this, e.Device.ID);
		}

		/// <summary>
		/// Starts the main activity without finishing this one, whereas the settings path below
		/// also finishes this activity.
		/// </summary>
		private void FormsAppOnExitTutorial(object sender, System.EventArgs eventArgs)
        {
            StartActivity(typeof(MainActivity));
        }

        private void GoTosettings(object sender, System.EventArgs eventArgs)
        {
            StartActivity(new Intent(this, typeof(SettingsActivity)));
            Finish();
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();
            EventHubHandler.LogEvents(JsonEventDataFactory.GetUserInteractionData("Tutorial Page", null, "Page Close"),
                EventType.ElementInteraction);
        }
    }
}
