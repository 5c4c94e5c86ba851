/*
 * Hosts two Xamarin.Forms apps as Android activities. SettingsActivity loads a SettingsApp and
 * listens for its ExitPage event while it is in the foreground. On that event it writes the
 * current Settings values to each connected BLE device through SettingsManager, then closes
 * itself. MigrationActivity loads a MigrationApp in a portrait-locked activity.
 */
using System;
using Android.App;
using Android.Content.PM;
using Zalrevel.Common.PCL;
using Zalrevel.PCL.Bluetooth.BLE;
using Zalrevel.PCL.Common.Helpers;
using SELDETO.PCL.Forms;
using SELDETO.PCL.Forms.Common.Migration;
using SELDETO.PCL.Forms.Common.Settings;
using Xamarin.Forms.Platform.Android;

namespace SELDETO.Droid.FormsActivities
{
    [Activity(MainLauncher = false, Theme = "@style/Theme.Zalrevel")]
    public class SettingsActivity : FormsApplicationActivity
    {
        private SettingsApp _formsApp;
        private bool use5PreVentsCurrent;
        private AndroidApplication AndroidApplication;

        protected override void OnCreate(Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);

            Xamarin.Forms.Forms.Init(this, bundle);
            // Records the setting's value at the moment the activity is created.
            use5PreVentsCurrent = global::SELDETO.PCL.Forms.Common.Settings.Settings.Use5PreVents;

            // The exit handler takes the connected devices from this object's Adapter.
            AndroidApplication = ApplicationContext as AndroidApplication;

            _formsApp = new SettingsApp();
            LoadApplication(_formsApp);
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Subscribing here and removing in OnPause means the handler runs only while the
            // activity is in the foreground, and repeated resumes never attach it twice.
            _formsApp.ExitPage += FormsAppOnExitPage;
        }

        protected override void OnPause()
        {
            base.OnPause();

            _formsApp.ExitPage -= FormsAppOnExitPage;
        }

        /// <summary>
        /// Each write is awaited in turn, so devices are updated one after another before Finish
        /// runs.
        /// </summary>
        private async void FormsAppOnExitPage(object sender, EventArgs eventArgs)
        {
            if (AndroidApplication.Adapter.ConnectedDevices.Count > 0)
            {
                foreach (var device in AndroidApplication.Adapter.ConnectedDevices)
                {
                    // Entries with a null value are skipped.
                    if (device.Value != null)
                    {
                        // Failures are caught per device, so one failed write is logged and the
                        // loop goes on to the next device.
                        try
                        {
                            // 15-compressions support is read from a new SeldetoDevice wrapper for
                            // this device and passed next to the stored Use15Compressions
                            // preference.
                            await SettingsManager.WriteSettingsToDeviceAsync
                            (
                                device.Value,
                                Settings.Use5PreVents,
                                Settings.EnableAudio,
                                false,
                                new SeldetoDevice(device.Value).Supports15CompressionsMode,
                                Settings.Use15Compressions
                            );

                            Log.Debug("Wrote guidelines", "FormsAppOnExitPage");
                        }
                        catch (Exception ex)
                        {
                            Log.Debug("Failed to write guidelines: " + ex.Message, "FormsAppOnExitPage");
                        }
                    }
                }
            }

            // Reached once the loop ends, whether the writes succeeded, failed, or no device was
            // connected.
            Finish();
        }
    }




    /// <summary>
    /// Unlike SettingsActivity, this activity is locked to portrait orientation.
    /// </summary>
    [Activity(MainLauncher = false, Theme = "@style/Theme.Zalrevel", ScreenOrientation = ScreenOrientation.Portrait)]
    public class MigrationActivity : FormsApplicationActivity
    {
        private MigrationApp _migrationApp;
        
        protected override void OnCreate(Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);

            Xamarin.Forms.Forms.Init(this, bundle);

            _migrationApp = new MigrationApp();
            LoadApplication(_migrationApp);
        }

        /// <summary>
        /// Only calls the base behaviour.
        /// </summary>
        public override void OnBackPressed()
        {
            base.OnBackPressed();
        }
    }
}
