/*
 * Hosts the app's main screen with a drawer menu and a fragment container. OnCreate initializes
 * Xamarin.Forms and App Center, adds MainFragment, builds the toolbar and menu, and starts
 * MigrationActivity. OnResume subscribes to device disconnects and back stack changes, and OnPause
 * removes the same handlers, so each resume attaches them once. Back presses and menu choices
 * switch fragments or start other activities based on the current fragment type or the menu index.
 * NavigateToConnectActivity checks permissions and Bluetooth, and when Bluetooth is off it defers
 * navigation through _startNavigation until OnActivityResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Plugin.CurrentActivity;
using Zalrevel.PCL.Common;
using Zalrevel.PCL.Common.Helpers;
using Zalrevel.PCL.Common.Models;
using Zalrevel.PCL.Bluetooth.BLE;
using SELDETO.Droid.Actions;
using SELDETO.Droid.Adapters;
using SELDETO.Droid.Common;
using SELDETO.Droid.Fragments;
using SELDETO.Droid.FormsActivities;
using SELDETO.PCL;
using SELDETO.PCL.Common;
using SELDETO.PCL.Forms.Common.Migration;
using SELDETO.PCL.Models;

namespace SELDETO.Droid   //DO NOT CHANGE THIS NAMESPACE UNDER ANY CIRCUMSTANCES
{
    /// <summary>
    /// Portrait only. Because Keyboard and Orientation are listed in ConfigurationChanges, Android
    /// calls OnConfigurationChanged for them instead of recreating the activity.
    /// </summary>
    [Activity(Theme = "@style/Theme.Zalrevel",
        ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, ConfigurationChanges = Android.Content.PM.ConfigChanges.Keyboard | Android.Content.PM.ConfigChanges.Orientation)]
    public class MainActivity : BaseActionBarActivity
    {
        /// <summary>
        /// Set when the connect flow stopped because Bluetooth was missing or off. OnActivityResult
        /// clears it and resumes navigation once Bluetooth is enabled.
        /// </summary>
        private bool _startNavigation;
        private MigrationApp _migrationApp;

        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                base.OnCreate(bundle);

                // Xamarin.Forms is initialized with this activity before any Forms content is
                // used.
                Xamarin.Forms.Forms.Init(this, bundle);
                AppCenter.Start("APPCENTER_APP_SECRET", typeof(Analytics), typeof(Crashes));

                SetContentView(Resource.Layout.activity_main);

                // MainFragment is added without a back stack entry, so on the main screen
                // BackStackEntryCount is 0 and OnBackPressed falls through to the default
                // behavior.
                SupportFragmentManager.BeginTransaction()
                    .Add(Resource.Id.fragment_container, new MainFragment())
                    .Commit();

                CreateToolbar();

                CreateMenu();
                MenuAdapter.SetSelectedItem(0);

                // MigrationActivity is started on top once the main screen is set up, on every
                // OnCreate that gets this far.
                StartActivity(new Intent(this, typeof(MigrationActivity)));

            }
            catch (Exception ex)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem on create in the MainActivity", ex, this, "AT612");
            }
        }

        private void UploadManufacturerData()
        {
            var androidDataGatherer = new DroidPlatformDataGatherer();
            // Collects platform data for this application and context under the given tag, then
            // writes it to the log under manufacturer_data.
            var platformData = androidDataGatherer.GetPlatformData(Application, ApplicationContext, "anroid_learner");

            Log.Info("manufacturer_data", platformData);
        }

        private void SupportFragmentManagerOnBackStackChanged(object sender, EventArgs eventArgs)
        {
            var currentFragment = SupportFragmentManager.FindFragmentById(Resource.Id.fragment_container);
            
            // Only the arrival of SavedResultsFragment in the container has an effect; other back
            // stack changes are ignored.
            if (currentFragment is SavedResultsFragment)
                ShowToolbar(); //opening saved results
        }

        protected override void OnResume()
        {
            try
            {
                base.OnResume();
                // Paired with the removals in OnPause. Subscribing here rather than in OnCreate
                // keeps exactly one handler attached while the activity is in the foreground.
                AndroidApplication.Adapter.DeviceDisconnected += DeviceDisconnected;
                SupportFragmentManager.BackStackChanged += SupportFragmentManagerOnBackStackChanged;
            }
            catch (Exception ex)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem on resume", ex, this, "AT6120");
            }
        }

        private async Task LoadSavedResults()
        {
            try
            {
                // Loads results only when none are held yet and storage access is granted.
                // ConfigureAwait(false) lets the code after LoadResults continue off the UI
                // thread.
                if (Results.Count >= 1) return;
                if (await PermissionChecker.HasStorageAccess())
                    await LoadResults()
                        .ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                ErrorHandling.ShowErrorMessageAndLog("Failed to check and ask for permissions", ex, this,
                    "CHKPRM01");
            }
        }

        /// <summary>
        /// controls what happens when back is pressed on the activity
        /// </summary>
        public override void OnBackPressed()
        {
            // With nothing on the back stack, the default back behavior applies.
            if (SupportFragmentManager.BackStackEntryCount == 0)
            {
                base.OnBackPressed();
                return;
            }

            var currentFragment = SupportFragmentManager.FindFragmentById(Resource.Id.fragment_container);

            // ScoreDetailFragment is checked before ScoreBaseFragment, so it takes its own branch:
            // saved results are shown again through menu item 1 instead of popping. Other
            // ScoreBaseFragment screens pop one entry and return to the screen beneath, and
            // anything else goes back to the main screen through menu item 0.
            if (currentFragment is ScoreDetailFragment)
            {
                //back to saved results
                SelectedMenuItem(this, 1);
                ShowToolbar();
            } else if (currentFragment is ScoreBaseFragment)
            {
                //back to saved results
                SupportFragmentManager.PopBackStackImmediate();
            } else
            {
                SelectedMenuItem(this, 0);
                ShowToolbar();
            }
        }
        
        public override void SelectedMenuItem(object sender, int value)
        {
            switch (value)
            {
                // Item 0 returns to the main screen: the back stack is popped through
                // FragmentHelper, the toolbar button is shown and the title is set to the connect
                // string.
                case 0:
                    FragmentHelper.PopBackStack();
                    SetToolbarButtonVisibility(true);
                    SetToolbarTitle(Resources.GetText(Resource.String.connect));
                    MenuAdapter.SetSelectedItem(0);
                    break;

                case 1:
                    ReplaceFragment(new SavedResultsFragment(), Resource.Id.fragment_container, true);
                    break;

                case 5:
                    Intent intent = new Intent(this, typeof(TutorialActivity));
                    // Sets comingFromMenu to true on the intent so TutorialActivity can read it.
                    intent.PutExtra("comingFromMenu", true);
                    StartActivity(intent);
                    break;

                case 6:
                    StartActivity(new Intent(this, typeof(HelpActivity)));
                    break;

                case 7:
                    StartActivity(new Intent(this, typeof(AboutActivity)));
                    break;

                case 8:
                    StartActivity(new Intent(this, typeof(SettingsActivity)));
                    break;
            }

            // Runs for every value, including those without a case, so any selection closes the
            // drawer.
            MenuLayout.CloseDrawers();
        }
        //connect to device button is pressed
        public async Task NavigateToConnectActivity()
        {
            // Returns early when AskPermissionsAndShowErrorIfNotGiven reports false.
            if (!await AskPermissionsAndShowErrorIfNotGiven()) return;
            SELDETO.Droid.Common.ContinentResolver.InitPreventsSettingFromLocation();//have to be initialized before BluetoothAdapter.IsEnabled is called because it requires location permission

            // With no adapter, or with Bluetooth off, the flag is set and the method returns;
            // OnActivityResult then continues to ConnectDetailActivity once Bluetooth is on.
            if (BluetoothAdapter == null || !BluetoothAdapter.IsEnabled)
            {
                _startNavigation = true;
                return;
            }

            AndroidApplication.GoingToLiveSession = true;

            // A connection without authentication is cleaned up first. The count is read again
            // below, so if the cleanup empties the list the user goes to ConnectDetailActivity.
            // For example, one connected and authenticated device leads to CompressionActivity,
            // while no devices lead to ConnectDetailActivity.
            if (AndroidApplication.Adapter.ConnectedDevices.Count > 0 && !AndroidApplication.Authenticated)
            {
                CleanUpConnectedDevices();
            }

            var navigationType =
                AndroidApplication.Adapter.ConnectedDevices.Count > 0 && AndroidApplication.Authenticated
                    ? typeof(CompressionActivity)
                    : typeof(ConnectDetailActivity);

            NavigateToActivity(navigationType);
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // requestCode and resultCode are not checked; only the Bluetooth state and the flag
            // decide. The flag is cleared before navigating, so this runs once per deferred
            // request.
            if (BluetoothAdapter != null && BluetoothAdapter.IsEnabled && _startNavigation)
            {
                _startNavigation = false;
                NavigateToActivity(typeof(ConnectDetailActivity));
            }
        }

        public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            // Keeps the drawer toggle in step with the new configuration.
            DrawerToggle.OnConfigurationChanged(newConfig);
        }

        public override bool OnOptionsItemSelected(Android.Views.IMenuItem item)
        {
            // The drawer toggle handles the item first, and the base handler is asked only when
            // the toggle does not.
            return DrawerToggle.OnOptionsItemSelected(item) || base.OnOptionsItemSelected(item);
        }

        private void DeviceDisconnected(object sender, DeviceConnectionEventArgs e)
        {
            //Ignore disconnect event if device was updating (disconnects after updating)
            if (AndroidApplication.UpdatingDevices.Any(x => x.Equals(e.Device?.ID)))
            {
                // Before ignoring the event, logs the ids of the updating devices, joined by
                // commas, next to the id of the disconnected device.
                Log.Info("lost_connection.has_updating_devices", new Dictionary<string, string> {
                    { "device_ids", string.Join(",", AndroidApplication.UpdatingDevices.Select(x => x.ToString())) },
                    { "device_id", e.Device?.ID.ToString() }
                });
                return;
            }

            if(!IsFinishing)//otherwise it crashes when closing app by the mobile Share App button
            {
                // The toolbar change goes through RunOnUiThread because views may only be changed
                // on the UI thread; LostConnection is called directly on the event's thread.
                RunOnUiThread(() => {
                    SetToolbarButtonVisibility(true);
                });

                LostConnection();
            }
        }

        protected override void OnPause()
		{
			// base.OnPause runs first, outside the try. Removing a handler that was never added
			// leaves the event unchanged.
			base.OnPause();

			try
			{
				AndroidApplication.Adapter.DeviceDisconnected -= DeviceDisconnected;
				SupportFragmentManager.BackStackChanged -= SupportFragmentManagerOnBackStackChanged;
			}
            catch (Exception ex)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem when pausing the MainActivity", ex, this, "DDA1015");
            }
		}
    }
}
