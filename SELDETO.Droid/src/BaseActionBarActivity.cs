/*
 * Shared base for the app's toolbar-and-drawer activities, layered on the common base activity.
 * OnCreate caches the AndroidApplication, a FragmentHelper and the default BluetoothAdapter;
 * subclasses then call CreateToolbar and CreateMenu after setting a layout that contains the
 * expected view IDs. Bluetooth enabling goes through the system request intent, and
 * OnActivityResult routes replies by request code: code 1 reports location state to a stored
 * callback, while every other code marks Bluetooth as handled, completes a pending confirmation
 * task and may resume a deferred navigation to ConnectDetailActivity. It also loads, saves and
 * deletes settings and session results through LocalStorageBase, and shows lost-connection,
 * storage and location dialogs through ShowNotification.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.Graphics;
using Android.OS;
using AndroidX.DrawerLayout.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using Android.Views;
using Android.Widget;
using SELDETO.PCL.Helpers;
using Zalrevel.Common.PCL;
using SELDETO.PCL.Models;
using SELDETO.Droid.Multimanikin.Resources.Actions;
using SELDETO.Droid.Common;
using SELDETO.Droid.Multimanikin.Resources.Adapters;
using SELDETO.Droid.Common.Fragments;
using SELDETO.Droid.Helpers;
using Android.Views.InputMethods;
using Zalrevel.PCL.Bluetooth.BLE;
using System.Collections.Generic;
using Zalrevel.PCL.Common;
using Zalrevel.PCL.Common.Models;
using System.Collections.ObjectModel;
using System.Diagnostics;
using Zalrevel.PCL.Common.Helpers;
using Object = System.Object;
using Console = System.Console;
using View = Android.Views.View;
using Android.Locations;
using Android.Runtime;
using SELDETO.Droid.Multimanikin;
using SELDETO.Droid.Multimanikin.Fragments;

namespace SELDETO.Droid
{
    public class BaseActionBarActivity : SELDETO.Droid.Common.BaseActionBarActivity
    {
        #region Properties

        /// <summary>
        /// Set to true when LostConnection shows its dialog; nothing in this class resets it.
        /// </summary>
        public bool IsDisconnected;

        public IMenu ActionBarMenu { get; set; }
        public AndroidApplication AndroidApplication;

        protected Toolbar Toolbar;
        protected FragmentHelper FragmentHelper;
        public Guidelines.Guidelines Guidelines;

        protected DrawerLayout MenuLayout;
        protected internal MenuAdapter MenuAdapter;
        protected ListView Menu;
        protected ActionBarDrawerToggle DrawerToggle;

        protected internal Zalrevel.PCL.Common.Models.MenuItem SeldetoItem;
        protected internal Zalrevel.PCL.Common.Models.MenuItem SavedResultsItem;
        protected internal Zalrevel.PCL.Common.Models.MenuItem StepByStepItem;
        protected internal Zalrevel.PCL.Common.Models.MenuItem JoinAClassItem;
        protected internal Zalrevel.PCL.Common.Models.MenuItem SettingsMenuItem;
        protected internal Zalrevel.PCL.Common.Models.MenuItem TutorialMenuItem;
        protected internal Zalrevel.PCL.Common.Models.MenuItem HelpMenuItem;
        protected internal Zalrevel.PCL.Common.Models.MenuItem AboutMenuItem;
        protected BluetoothAdapter BluetoothAdapter;
        /// <summary>
        /// Created anew by each ActivateBluetoothAsync and completed by OnActivityResult; a reply
        /// to a prompt started by CheckIfBluetoothIsEnabled targets the previous task, which
        /// TrySetResult ignores once it already has a result.
        /// </summary>
        private TaskCompletionSource<Result> _bluetoothConfirmationTcs;

        public ActionMode ActionMode;
        private TextView _toolbarTitle;
        private ImageView _toolbarConnectButton;
        private bool _ssxFailed;
        /// <summary>
        /// Set when the connect flow finds Bluetooth off; the next non-location activity result
        /// with Bluetooth on clears it and opens ConnectDetailActivity.
        /// </summary>
        private bool _startNavigation;
        /// <summary>
        /// Only one pending location callback is kept; a second ActivateLocation call replaces the
        /// first.
        /// </summary>
        private Action<bool> _locationCallback;
        /// <summary>
        /// Request code that OnActivityResult separates from Bluetooth prompts, which are started
        /// with code 0.
        /// </summary>
        private const int LocationRequestCode = 1;
        #endregion
        static BaseActionBarActivity()
        {
            // Lets AppCompat load vector drawables from resources on older Android versions; being
            // static it runs once, before any instance is built.
            AppCompatDelegate.CompatVectorFromResourcesEnabled = true;
        }

        public BaseActionBarActivity()
        {
        }

        protected BaseActionBarActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Raised by the drawer toggle's open callback wired in CreateToolbar.
        /// </summary>
        public event EventHandler DrawerOpened;

        /// <summary>
        /// True when the content container shows a SavedResultsFragment or any ScoreBaseFragment.
        /// </summary>
        public bool IsSavedResultCurrentFragment => SupportFragmentManager.FindFragmentById(Resource.Id.content) is SavedResultsFragment or ScoreBaseFragment;

        /// <summary>
        /// Filled by LoadResults from local storage; readonly, so anything bound to it keeps the
        /// same collection instance.
        /// </summary>
        public readonly ObservableCollection<SaveableSessionEvent> Results = new ObservableCollection<SaveableSessionEvent>();

        /// <summary>
        /// Empty hook that CreateMenu subscribes to MenuAdapter.SelectedItem; subclasses override
        /// it to act on a selection.
        /// </summary>
        public virtual void SelectedMenuItem(object sender, int e)
        {
        }

        protected override void OnCreate(Bundle bundle)
        {
            // Any exception is shown and logged instead of propagating, in which case the fields
            // assigned below may stay unset.
            try
            {
                base.OnCreate(bundle);
                // ApplicationContext is the AndroidApplication instance through which all
                // activities share device and session state.
                AndroidApplication = ApplicationContext as AndroidApplication;
                FragmentHelper = new FragmentHelper(this);
                // DefaultAdapter is null on hardware without Bluetooth; CheckIfBluetoothIsEnabled
                // and BluetoothEnabled test for that.
                BluetoothAdapter = BluetoothAdapter.DefaultAdapter;
            }
            catch (Exception e)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem creating base action bar activity", e, this, "AT61205");
            }
        }

        /// <summary>
        /// Must run after the layout is set, since every view is looked up by ID and the title and
        /// connect button are dereferenced at once.
        /// </summary>
        protected void CreateToolbar()
        {
            _toolbarTitle = FindViewById<TextView>(Resource.Id.toolbarTitle);
            _toolbarTitle.Visibility = ViewStates.Visible;
            _toolbarConnectButton = FindViewById<ImageView>(Resource.Id.connectDevice);
            _toolbarConnectButton.Click += OnConnectedButtonClick;
            MenuLayout = FindViewById<DrawerLayout>(Resource.Id.mainContent);

            Toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);

            // The toggle ties the toolbar's home button to the drawer and raises DrawerOpened when
            // the drawer opens; the listener is skipped when the layout has no drawer.
            DrawerToggle = new MyActionBarDrawerToggle(this, MenuLayout, Toolbar, Resource.String.openDrawer, Resource.String.closeDrawer, () => DrawerOpened?.Invoke(this, EventArgs.Empty));
            MenuLayout?.SetDrawerListener(DrawerToggle);

            // SupportActionBar is null until this call and EnableToolbarNavigation does nothing
            // without it, so the order matters; it also needs DrawerToggle from above.
            SetSupportActionBar(Toolbar);
            EnableToolbarNavigation();
        }

        protected void UpdateConnectButtonState()
        {
            // Connected icon when the adapter reports at least one connected device, otherwise the
            // not-connected icon; skipped before CreateToolbar has found the button.
            _toolbarConnectButton?.SetImageResource(AndroidApplication.Adapter.ConnectedDevices.Count > 0 ? Resource.Drawable.icon_status_connected : Resource.Drawable.icon_status_notconnected);
        }

        public void SetToolbarButtonVisibility(bool visible)
        {
            _toolbarConnectButton.Visibility = visible ? ViewStates.Visible : ViewStates.Invisible;
        }

        protected override void OnResume()
        {
            base.OnResume();
            UpdateConnectButtonState();

            // BluetoothHandled is set by the first non-location activity result, so after that,
            // resumes no longer check or prompt.
            if (!AndroidApplication.BluetoothHandled)
            {
                CheckIfBluetoothIsEnabled();
            }
        }

        public void LostConnection(bool canContinue, bool stayOnPage = false)
        {
            // While any device is listed in UpdatingDevices, a connection loss is only logged with
            // their IDs and no dialog appears.
            if (AndroidApplication.UpdatingDevices.Any())
            {
                Log.Info("lost_connection.has_updating_devices", new Dictionary<string, string>
                {
                    {"device_ids", string.Join(",", AndroidApplication.UpdatingDevices.Select(x => x.ToString())) }
                }, "LostConnection");
                return;
            }

            try
            {
                IsDisconnected = true;
                // The button icon is refreshed on the UI thread, reading the adapter's connected
                // count at that moment.
                RunOnUiThread(UpdateConnectButtonState);
               
                DialogContinueCancel dialog;
                // With canContinue the user gets Cancel, which leads to GoHome, and Continue,
                // which has no handler; without it only Continue is offered, and it goes home
                // unless stayOnPage is true.
                if (canContinue)
                {
                    dialog = new DialogContinueCancel(Resources.GetStringArray(Resource.Array.lost_connection))
                    {
                        ShowLeftButton = true,
                        ShowRightButton = true,
                        LeftButtonText = Resources.GetString(Resource.String.cancel),
                        RightButtonText = Resources.GetString(Resource.String.continue_text)
                    };
                    dialog.LeftButtonClick += OnCancelSession;
                }
                else
                {
                    dialog = new DialogContinueCancel(Resources.GetStringArray(Resource.Array.lost_connection))
                    {
                        RightButtonText = Resources.GetString(Resource.String.continue_text),
                        ShowRightButton = true
                    };
                    if (!stayOnPage)
                        dialog.RightButtonClick += OnCancelSession;
                }

                dialog.IsStatement = true;
                ShowNotification(dialog);
            }
            catch (Exception e)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem presenting the disconnected dialog", e, this, "DDA1017");
            }
        }

        private void CheckIfBluetoothIsEnabled()
        {
            bool hasBluetoothLe = PackageManager.HasSystemFeature(Android.Content.PM.PackageManager.FeatureBluetoothLe);
            // No adapter or no BLE feature means the hardware cannot talk to a manikin, so an
            // incompatibility notice with a close button is shown instead of an enable prompt.
            if (BluetoothAdapter == null || !hasBluetoothLe)
            {
                DialogContinueCancel dialog = new DialogContinueCancel(Resources.GetStringArray(Resource.Array.bluetooth_not_supported_on_devices))
                {
                    HeaderText = Resources.GetString(Resource.String.incompatible_device),
                    ShowCloseButton = true,
                };
                ShowNotification(dialog);
            }
            else if (!BluetoothAdapter.IsEnabled && !IsFinishing && Running)
            {
                ActivateBluetooth();
            }
        }

        public void ActivateBluetooth()
        {
            var turnOn = new Intent(BluetoothAdapter.ActionRequestEnable);
            // Request code 0 makes OnActivityResult treat the reply as a Bluetooth result.
            StartActivityForResult(turnOn, 0);
        }

        public bool BluetoothEnabled()
        {
            // False both when the hardware has no adapter and when Bluetooth is switched off.
            return BluetoothAdapter != null && BluetoothAdapter.IsEnabled;
        }

        public bool IsLocationServiceActivated()
        {
            var locationManager = (LocationManager)GetSystemService(LocationService);
            // Either the GPS or the network provider being enabled counts as location being on.
            return locationManager.IsProviderEnabled(LocationManager.GpsProvider) || locationManager.IsProviderEnabled(LocationManager.NetworkProvider);
        }

        public void ShowLocationOptionDialog(Action<bool> callback)
        {
            var locationDialog = new DialogContinueCancel(new[] { SELDETOTranslation.AppResources.Localization.AccessDeviceLocation })
            {
                ShowLeftButton = true,
                LeftButtonText = SELDETOTranslation.AppResources.Localization.Deny,
                ShowRightButton = true,
                RightButtonText = SELDETOTranslation.AppResources.Localization.Allow,
                IsStatement = true
            };
            // Only Allow opens the settings screen; Deny has no handler, so callback is not
            // invoked in that case.
            locationDialog.RightButtonClick += (o, b) => ActivateLocation(callback);
            ShowNotification(locationDialog);
        }

        public void ActivateLocation(Action<bool> callback = null)
        {
            _locationCallback = callback;
            // Opens the system location settings; when the user returns, OnActivityResult calls
            // the callback with IsLocationServiceActivated, whatever result code the screen gave.
            StartActivityForResult(new Intent(Android.Provider.Settings.ActionLocationSourceSettings), LocationRequestCode);
        }

        private Task<Result> ActivateBluetoothAsync()
        {
            // The task completes with the Result that OnActivityResult receives, so callers can
            // await the user's choice.
            _bluetoothConfirmationTcs = new TaskCompletionSource<Result>();
            ActivateBluetooth();
            return _bluetoothConfirmationTcs.Task;
        }

        public void HideToolbar()
        {
            // Toolbar is assigned in CreateToolbar, which has to run before this and ShowToolbar.
            Toolbar.Visibility = ViewStates.Gone;
        }

        public void ShowToolbar()
        {
            Toolbar.Visibility = ViewStates.Visible;
        }

        public void SetToolbarTitle(string headerText)
        {
            _toolbarTitle.Text = headerText;
        }

        public void DisableToolbarNavigation()
        {
            // Turning the drawer indicator off makes the toggle show the up arrow instead of the
            // drawer icon; nothing happens before a support action bar is set.
            if (SupportActionBar != null)
            {
                DrawerToggle.DrawerIndicatorEnabled = false;
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                SupportActionBar.SetHomeButtonEnabled(true);
            }
        }
        public void EnableToolbarNavigation()
        {
            if (SupportActionBar != null)
            {
                // Hides the default title, since the custom toolbarTitle view carries it.
                SupportActionBar.SetDisplayShowTitleEnabled(false);
                DrawerToggle.DrawerIndicatorEnabled = true;
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                SupportActionBar.SetHomeButtonEnabled(true);
                // Replaces the home indicator with the settings icon tinted grey; SrcIn keeps the
                // icon's shape and paints it in the filter color.
                Android.Graphics.Drawables.Drawable drawable = Resources.GetDrawable(Resource.Drawable.settings_light_24dp);
                drawable.SetColorFilter(Resources.GetColor(Resource.Color.grey), PorterDuff.Mode.SrcIn);
                SupportActionBar.SetHomeAsUpIndicator(drawable);
            }
        }
        public void EnableToolbarBackButton()
        {
            if (SupportActionBar != null)
            {
                // Only swaps the indicator to a black back arrow; the drawer indicator flag stays
                // as it was.
                Android.Graphics.Drawables.Drawable drawable = Resources.GetDrawable(Resource.Drawable.back);
                drawable.SetColorFilter(Resources.GetColor(Resource.Color.black), PorterDuff.Mode.SrcIn);
                SupportActionBar.SetHomeAsUpIndicator(drawable);
            }
        }

        public void CreateMenu()
        {
            Menu = FindViewById<ListView>(Resource.Id.left_drawer);
            // Layouts without a left_drawer list skip both the menu and the version label.
            if (Menu != null)
            {
                MenuAdapter = new MenuAdapter(this, InitializeMenuItems());
                Menu.Adapter = MenuAdapter;
                MenuAdapter.SelectedItem += SelectedMenuItem;

                // The label reads the localized Version text, a space, then the package version
                // name from AndroidApplication.
                FindViewById<TextView>(Resource.Id.versionLabel).Text = GetText(Resource.String.Version) + " " + AndroidApplication.Version;
            }
        }
        public void GoHome()
        {
            // Finishes this activity, then starts MainActivity as the root of a new task with the
            // back stack cleared.
            Finish();
            Intent intent = new Intent(this, typeof(MainActivity));
            intent.SetFlags(ActivityFlags.ClearTask | ActivityFlags.NewTask);
            StartActivity(intent);
        }

        public void CleanUpConnectedDevices()
        {
            try
            {
                Log.Info("Clean up connected devices", null, "CleanUpConnectedDevices");
                // Each device is copied to a local before the lambda, so the posted disconnect
                // calls keep their device after the dictionary is cleared below; the disconnects
                // are started unawaited under a lock on the dictionary, and Clear runs here right
                // after they are queued.
                if (AndroidApplication.Adapter.ConnectedDevices != null && AndroidApplication.Adapter.ConnectedDevices.Any())
                {
                    foreach (var Device in AndroidApplication.Adapter.ConnectedDevices)
                    {
                        var device = Device.Value;
                        RunOnUiThread(() =>
                        {
                            lock (AndroidApplication.Adapter.ConnectedDevices)
                            {
                                AndroidApplication.Adapter.DisconnectDeviceAsync(device);
                            }
                        });
                    }
                    AndroidApplication.Adapter.ConnectedDevices.Clear();
                }
            }
            catch (Exception e)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem cleaning up the connected devices", e, this, "AT60929121");
            }
        }

        public void NavigateToActivity(Type type, IDictionary<string, string> extras = null)
        {
            try
            {
                Intent intent = new Intent(this, type);
                // A null extras dictionary is treated as empty; every value is put as a string
                // extra, and NewTask is set on every navigation made through this method.
                foreach (var extra in extras ?? new Dictionary<string, string>())
                    intent.PutExtra(extra.Key, extra.Value);
                intent.SetFlags(ActivityFlags.NewTask);

                StartActivity(intent);
            }
            catch (Exception e)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem navigating to activity", e, this, "AT61202143");
            }           
        }

        public async Task LoadResults()
        {
            try
            {
                var sw = new Stopwatch();
                sw.Start();
                // Loads every file from the Results folder into Results; the console line reports
                // the elapsed Seconds component and the resulting count.
                await LocalStorageBase.LoadLocalFilesIntoCollectionAsync("Results", Results);
                sw.Stop();
                Console.WriteLine($"Stopwatch took: {sw.Elapsed.Seconds} - Count: {Results.Count}");
            }
            catch (Exception e)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem loading results", e, this, "AT6120214");
            }

        }
        public async Task LoadSettings()
        {
            try
            {
                // A null result keeps the defaults installed by the AndroidApplication
                // constructor.
                var item = await LocalStorageBase.LoadInternalFileAsync<ApplicationSettings>("applicationsettings", "Settings");
                if (item != null)
                {
                    AndroidApplication.ApplicationSettings = item;
                }
            }
            catch (Exception e)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem loading settings", e, this, "AT612021443");
            }
            // Called after success, a missing file or a caught exception alike, so subclasses get
            // the hook once per load.
            SettingsLoaded();
        }

        public virtual void SettingsLoaded()
        { }

        public async Task SaveSettings()
        {
            try
            {
                // Writes the current AndroidApplication.ApplicationSettings to the Settings
                // folder; failures are shown and logged, not rethrown.
                await LocalStorageBase.WriteFileToLocalStorageAsync(AndroidApplication.ApplicationSettings, "Settings");
            }
            catch (Exception e)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem saving settings", e, this, "QD70420");
            }
        }

        public async Task<bool> DeleteResult(SaveableSessionEvent score)
        {
            // GetExternalFolder serves only as a check that external storage can be opened; when
            // it returns null the method returns false without showing anything.
            if (GetExternalFolder() != null)
            {
                try
                {
                    await LocalStorageBase.DeleteFileAsync(score, "Results");
                    return true;
                }
                catch (Exception e)
                {
                    // Every button is hidden on this failure notice, and false tells the caller
                    // the file was not deleted.
                    var dialog = new DialogContinueCancel(Resources.GetStringArray(Resource.Array.cannot_save_file))
                    {
                        ShowCloseButton = false,
                        ShowLeftButton = false,
                        ShowMiddleButton = false,
                        ShowRightButton = false,
                        IsStatement = true
                    };
                    ShowNotification(dialog);
                    ErrorHandling.ShowErrorMessageAndLog("There was a problem deleting the result", e, this, "AT6092912122");
                    return false;
                }
            }
            return false;
        }

        public async Task<bool> DeleteAllResult(ObservableCollection<SaveableSessionEvent> results)
        {
            // Iterates over a copy so the source collection may change during deletion; stops at
            // the first failure and returns false, leaving earlier deletions done, while an empty
            // collection returns true.
            foreach (var score in results.ToList())
            {
                if (!await DeleteResult(score))
                    return false;
            }
            return true;
        }

        public async Task SaveResult(Button saveButton, SaveableSessionEvent score)
        {
            if (GetExternalFolder() != null)
            {
                try
                {
                    // Date and Filename are stamped just before writing; the name uses two-digit
                    // year, month and day, then hours, minutes and seconds, hyphen-separated with
                    // one space between the two groups.
                    score.Date = DateTime.Now;
                    score.Filename = score.Date.ToString("yy-MM-dd hh-mm-ss");

                    await LocalStorageBase.WriteFileToLocalStorageAsync(score, "Results");

                    DialogContinueCancel dialog = new DialogContinueCancel(Resources.GetStringArray(Resource.Array.file_saved))
                    {
                        ShowCloseButton = true,
                        AutoClose = true
                    };
                    dialog.IsStatement = true;
                    ShowNotification(dialog);

                    // On success the save button is disabled and the current session event is
                    // marked saved; on failure the button is re-enabled so the user can retry.
                    saveButton.Enabled = false;
                    AndroidApplication.SessionEvent.Saved = true;
                }
                catch (Exception e)
                {
                    DialogContinueCancel dialog = new DialogContinueCancel(Resources.GetStringArray(Resource.Array.cannot_save_file))
                    {
                        IsStatement = true
                    };

                    saveButton.Enabled = true;
                    ShowNotification(dialog);
                    ErrorHandling.ShowErrorMessageAndLog("There was a problem saving the result", e, this, "AT609291220");
                }
            }
            else
            {
                // Shown when the external folder could not be created.
                DialogContinueCancel dialog = new DialogContinueCancel(Resources.GetStringArray(Resource.Array.external_storage_not_present))
                {
                    IsStatement = true
                };
                ShowNotification(dialog);
            }

        }

        static ExternalStorageFolder GetExternalFolder()
        {
            ExternalStorageFolder folder;
            try
            {
                // Targets the Downloads directory; any exception is logged without an activity and
                // the caller gets null.
                folder = new ExternalStorageFolder(Android.OS.Environment.DirectoryDownloads);               
            }
            catch (Exception e)
            {
                folder = null;
                ErrorHandling.ShowErrorMessageAndLog("There was a problem getting the external folder", e, null, "AT609291222");
            }
            return folder;
        }

        public void ReplaceFragment(object fragment, int fragmentToBeReplaced)
        {
            // Shorthand that never adds the transaction to the back stack.
            ReplaceFragment(fragment, fragmentToBeReplaced, false);
        }

        public void AddFragment(object fragment, int fragmentToBeAdded, bool addToBackStack)
        {
            FragmentHelper.AddFragment(fragment, fragmentToBeAdded, addToBackStack);
        }

        public void ReplaceFragment(object fragment, int fragmentToBeReplaced, bool addToBackStack)
        {
            try
            {
                FragmentHelper.ReplaceFragment(fragment, fragmentToBeReplaced, addToBackStack);
            }
            catch (Exception e)
            {
                // Errors are logged with no activity passed, unlike most handlers in this class.
                ErrorHandling.ShowErrorMessageAndLog("There was a problem navigating to the new fragment", e, null, "AT909291222");
            }           
        }

        protected override void OnPause()
        {
            base.OnPause();
            // Applies the platform fade-in and fade-out animations to the transition away from
            // this activity.
            OverridePendingTransition(Android.Resource.Animation.FadeIn, Android.Resource.Animation.FadeOut);
        }
        protected override void OnStart()
        {
            base.OnStart();
            // Running is read by CheckIfBluetoothIsEnabled so no prompt is started while the
            // activity is stopped.
            Running = true;
        }

        protected override void OnStop()
        {
            base.OnStop();
            Running = false;
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Location replies are handled first and return early, so they never touch
            // BluetoothHandled, the Bluetooth task or the deferred navigation.
            if (requestCode == LocationRequestCode)
            {
                _locationCallback?.Invoke(IsLocationServiceActivated());
                return;
            }
            AndroidApplication.BluetoothHandled = true;
            
            // TrySetResult does nothing when no task exists or it already has a result, so an
            // extra reply does not throw.
            _bluetoothConfirmationTcs?.TrySetResult(resultCode);

            // Resumes the navigation deferred by NavigateToConnectActivity once Bluetooth is on;
            // the flag is cleared first so it fires once.
            if (BluetoothAdapter != null && BluetoothAdapter.IsEnabled && _startNavigation)
            {
                _startNavigation = false;
                NavigateToActivity(typeof(ConnectDetailActivity));
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // The drawer toggle handles the home button first, opening or closing the drawer;
            // other items go to the base handler.
            return DrawerToggle.OnOptionsItemSelected(item) || base.OnOptionsItemSelected(item);
        }

        public void CheckBatteryLevel(BleConstants.BatteryLevel batteryLevel)
        {
            // Only BatteryLevel.Low sets the shared flag; any other level clears it.
            AndroidApplication.BatteryLevelLow = batteryLevel == BleConstants.BatteryLevel.Low;
        }
        
        private ObservableCollection<Zalrevel.PCL.Common.Models.MenuItem> InitializeMenuItems()
        {
            // Value numbers are not list positions: the list order is 0, 1, 5, 8, 6, 7, so
            // Settings appears before Help and About.
            SeldetoItem = new Zalrevel.PCL.Common.Models.MenuItem { Text = Resources.GetString(Resource.String.CPR_Performance), Value = 0, FontIcon = Icon.Cpr, Enabled = true };
            SavedResultsItem = new Zalrevel.PCL.Common.Models.MenuItem { Text = Resources.GetString(Resource.String.Saved_Results), Value = 1, FontIcon = Icon.SavedResults, Enabled = true };
            TutorialMenuItem = new Zalrevel.PCL.Common.Models.MenuItem { Text = Resources.GetString(Resource.String.Tutorial), Value = 5, FontIcon = Icon.Tutorial, Enabled = true };
            HelpMenuItem = new Zalrevel.PCL.Common.Models.MenuItem { Text = Resources.GetString(Resource.String.Help), Value = 6, FontIcon = Icon.Help, Enabled = true };
            AboutMenuItem = new Zalrevel.PCL.Common.Models.MenuItem { Text = Resources.GetString(Resource.String.About), Value = 7, FontIcon = Icon.Legal, Enabled = true };
            SettingsMenuItem = new Zalrevel.PCL.Common.Models.MenuItem { Text = Resources.GetString(Resource.String.Setting), Value = 8, FontIcon = Icon.Settings, Enabled = true };

            ObservableCollection<Zalrevel.PCL.Common.Models.MenuItem> list = new ObservableCollection<Zalrevel.PCL.Common.Models.MenuItem>();

            list.Add(SeldetoItem);
            list.Add(SavedResultsItem);
            list.Add(TutorialMenuItem);
            list.Add(SettingsMenuItem);
            list.Add(HelpMenuItem);
            list.Add(AboutMenuItem);

            return list;
        }

        private void OnCancelSession(object sender, bool tryAgain)
        {
            // Both sender and tryAgain are ignored; any cancel leads home.
            GoHome();
        }

        private async void OnConnectedButtonClick(object sender, EventArgs e)
        {
            // Always sends the system enable request first and waits for the reply; anything other
            // than Result.Ok stops here.
            var result = await ActivateBluetoothAsync();
            Log.Debug("result {0}", result);
            if (result != Result.Ok)
            {
                return;
            }

            await NavigateToConnectActivity();
        }

        private async Task NavigateToConnectActivity()
        {
            try
            {
                // A false result from the permission check ends the flow.
                if (!await AskPermissionsAndShowErrorIfNotGiven())
                {
                    return;
                }
                if (BluetoothAdapter != null && BluetoothAdapter.IsEnabled)
                {
                    // Both branches open ConnectDetailActivity; with no connected device
                    // GoingToLiveSession is reset to false first.
                    if (AndroidApplication.Adapter.ConnectedDevices.Count > 0)
                    {
                        NavigateToActivity(typeof(ConnectDetailActivity));
                    }
                    else
                    {
                        AndroidApplication.GoingToLiveSession = false;
                        NavigateToActivity(typeof(ConnectDetailActivity));
                    }
                }
                else
                {
                    // Bluetooth is not on, so navigation waits for the next Bluetooth reply
                    // handled in OnActivityResult.
                    _startNavigation = true;
                }
            }
            catch (Exception e)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem on connected button click", e, this, "AT61205094");
            }
        }
       
    }
}
