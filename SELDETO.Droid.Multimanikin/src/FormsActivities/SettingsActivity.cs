/*
 * Hosts the Forms settings screen and, when the user leaves it, writes the chosen settings to
 * every connected manikin before closing. The exit and disconnect handlers are attached in
 * OnResume and removed in OnPause, so they run only while the screen is in the foreground. On
 * exit, if any devices are connected, the current Settings values are sent to each device in turn,
 * and the activity finishes only after the last write.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Zalrevel.PCL.Bluetooth.BLE;
using Zalrevel.PCL.Common.Helpers;
using Zalrevel.PCL.Common.JsonEventHub;
using SELDETO.PCL.Forms.Common.Settings;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Settings = SELDETO.PCL.Forms.Common.Settings.Settings;

namespace SELDETO.Droid.Multimanikin.FormsActivities
{
    [Activity(MainLauncher = false, Theme = "@style/Theme.Zalrevel",
        ScreenOrientation = ScreenOrientation.Portrait)]
    public class SettingsActivity : FormsApplicationActivity
    {
        private SettingsApp _formsApp;
        private bool _use5PreVentsCurrent;

        private AndroidApplication _androidApplication;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            Forms.Init(this, bundle);

            _use5PreVentsCurrent = Settings.Use5PreVents;

            _androidApplication = ApplicationContext as AndroidApplication;

            _formsApp = new SettingsApp();
            LoadApplication(_formsApp);
        }

        protected override void OnResume()
        {
            base.OnResume();

            _formsApp.ExitPage += FormsAppOnExitPage;

            _androidApplication.Adapter.DeviceDisconnected += DeviceDisconnected;
        }

        protected override void OnPause()
        {
            base.OnPause();

            _formsApp.ExitPage -= FormsAppOnExitPage;

            _androidApplication.Adapter.DeviceDisconnected -= DeviceDisconnected;
        }


        private void DeviceDisconnected(object sender, DeviceConnectionEventArgs e)
        {
            // While the activity is already finishing, for example during or after the settings
            // writes, the disconnect is not passed on.
            if (!IsFinishing)
                _androidApplication.DeviceDisconnected(this, e.Device.ID);
        }

        /// <summary>
        /// Starts at 1 and is raised on the first exit with devices connected, so the settings are
        /// written at most once for each activity instance even if ExitPage fires again.
        /// </summary>
        private int backbuttoncount = 1;

        private async void FormsAppOnExitPage(object sender, EventArgs eventArgs)
        {
            // With no connected devices, nothing is written and the activity simply finishes.
            if (_androidApplication.Adapter.ConnectedDevices.Count > 0)
            {
                if (backbuttoncount == 1)
                {
                    backbuttoncount++;

                    // Writes run one after another, each awaited before the next, and null entries
                    // are skipped.
                    foreach (var device in _androidApplication.Adapter.ConnectedDevices)
                        if (device.Value != null)
                        {
                            // Sends the current Use5PreVents, EnableAudio and Use15Compressions
                            // values together with whether this device supports 15-compressions
                            // mode; the two false arguments are fixed.
                            await SettingsManager.WriteSettingsToDeviceAsync(device.Value,
                                Settings.Use5PreVents,
                                Settings.EnableAudio,
                                false,
                                new SeldetoDevice(device.Value).Supports15CompressionsMode,
                                Settings.Use15Compressions,
                                false);

                            Log.Debug("Wrote guidelines", "FormsAppOnExitPage");
                        }
                }
            }

            // Reached only after every awaited write has finished. Because the handler is async
            // void, the code that raised the event does not wait for it.
            Finish();
        }
    }
}
