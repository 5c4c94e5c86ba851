/*
 * Hosts the app's main screen. OnCreate initialises Xamarin.Forms and logging, builds the toolbar
 * and side menu, and shows the main page fragment. OnResume and OnPause subscribe and unsubscribe
 * the BLE disconnect and back-stack handlers as a pair. First-run popups run at most once per
 * process and are chosen from shared preferences. The toolbar manikin icon shows the number of
 * connected collections and leads, after Bluetooth, location and permission checks, to the
 * connection screen in ManageButton mode. Menu choices and Back swap fragments in the content
 * container or start other activities.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using AndroidX.Fragment.App;
using Zalrevel.PCL.Bluetooth.BLE;
using Zalrevel.PCL.Common.Helpers;
using Zalrevel.PCL.Common.JsonEventHub;
using JsonEvents.CPREvents.Enums;
using Zalrevel.Droid.BLE;
using SELDETO.Droid.Bluetooth.LE;
using SELDETO.Droid.Common;
using SELDETO.Droid.Common.Fragments;
using SELDETO.Droid.Multimanikin.Fragments;
using SELDETO.Droid.Multimanikin.FormsActivities;
using SELDETO.PCL.Forms.Common.Help;
using SELDETO.PCL.Forms.Common.Tutorial.PageView;
using System.Linq;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;
using Fragment = AndroidX.Fragment.App.Fragment;
using RelativeLayout = Android.Widget.RelativeLayout;
using Xamarin.Forms;
using SELDETO.PCL.Forms.Common.Settings;
using Xamarin.Forms.Platform.Android;
using Android.Views;
using Android.Preferences;
using Android.Net;
using JsonEvents.CPREvents.DataModel;
using Android.Locations;
using AndroidX.DrawerLayout.Widget;
using Android.Hardware;
using Java.IO;
using AndroidView = Android.Views.View;
using Android.Bluetooth;
using Android.Graphics;
using SELDETO.PCL.Forms.Common;
using SELDETOTranslation;
using Console = Android.Util.Log;
using Android.Views.InputMethods;
using AndroidX.Core.App;
using Zalrevel.PCL.Common.JsonEventHub;
using Android.Content.Res;
using PCLStorage;
using JsonEvents.CPREvents.Enums;
using Android.Runtime;
using Java.Util;
using SELDETO.Race;
using SELDETO.Race.Droid;
using Microsoft.AppCenter.Crashes;
using Xamarin.Essentials;
using Zalrevel.Droid.Common;
using SELDETO.PCL.JsonEventHub;
using SELDETO.PCL.Models;

namespace SELDETO.Droid.Multimanikin
{
    /// <summary>
    /// Locked to portrait. Orientation and keyboard changes are delivered to OnConfigurationChanged
    /// instead of recreating the activity.
    /// </summary>
    [Activity(Theme = "@style/Theme.Zalrevel", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.Keyboard )]
    public class MainActivity : BaseActionBarActivity, ILockDrawerInterface
    {
        private ImageView _connectedManikin;
        private RelativeLayout _toolbarRLayout;
        /// <summary>
        /// Static, so it survives activity recreation within the same process, and LoadPopups does
        /// its work only once per process.
        /// </summary>
        private static bool _hasShownPrivacyPolicy;
        private TextView _connectedNumber;

        public MainActivity()
        {

        }

        /// <summary>
        /// Constructor used by the Xamarin runtime when wrapping an existing Java instance of this
        /// activity.
        /// </summary>
        protected MainActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {

        }

        /// <summary>
        /// Forms is initialised before any Forms page is turned into a fragment. Failures while
        /// setting up logging are logged and swallowed so the rest of creation continues. Any other
        /// failure in creation is shown to the user and logged.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                base.OnCreate(bundle);

                Xamarin.Forms.Forms.SetFlags("CollectionView_Experimental");
                Xamarin.Forms.Forms.Init(this, bundle);

                HelpPage.SupportedManikinsText = "Little Baby SELDETO, Little Junior SELDETO, Little Anne SELDETO, Resusci Baby SELDETO, Resusci Junior SELDETO, Resusci Anne SELDETO.";
                try
                {
                    Log.SetupEventHub(
                        "",
                        "",
                        "Endpoint=sb://analytics-events.example/;SharedAccessKeyName=RootManageSharedAccessKey;SharedAccessKey=<SHARED_ACCESS_KEY>",
                        "analytics-dev-seldeto-inst-events"
                    );
                    // Guarded because the handler is static and may already be set up from an
                    // earlier creation.
                    if (!EventHubHandler.IsEventHubInitialized)
                        EventHubHandler.Init(
                            "Endpoint=sb://analytics-events.example/;SharedAccessKeyName=RootManageSharedAccessKey;SharedAccessKey=<SHARED_ACCESS_KEY>",
                            "analytics-dev-seldeto-inst-events",
                            null,
                            Guid.NewGuid().ToString(),
                            1000
                        );
                }
                catch (Exception e)
                {
                    Log.Error($"Failed to initialize logging.", e, "INTLOG01");
                }

                SetContentView(Resource.Layout.main);

                CreateToolbar();
                CreateMenu();


                _connectedManikin = FindViewById<ImageView>(Resource.Id.connectedMannequin);
                _toolbarRLayout = FindViewById<RelativeLayout>(Resource.Id.toolbarRLayout);
                _connectedNumber = FindViewById<TextView>(Resource.Id.connectedNumber);

                // The count badge starts hidden; UpdateDeviceCountLabel in OnResume shows it when
                // collections are connected.
                _connectedNumber.Visibility = ViewStates.Gone;
                _toolbarRLayout.Visibility = ViewStates.Visible;
                _connectedManikin.Visibility = ViewStates.Visible;
                _connectedManikin.Click += ConnectManikin_Click;

                // Passed to the main page fragment. Opening the drawer cancels that toast if the
                // main page is the current fragment.
                var showChokingToast = Intent.GetBooleanExtra("ShowChokingToast", false);

                ReplaceFragment(new Fragments.MainPageFragment(showChokingToast), Resource.Id.content);


                DrawerOpened += (s, e) =>
                {
                    var currentFragment = SupportFragmentManager.FindFragmentById(Resource.Id.content);

                    if (currentFragment is MainPageFragment mainPageFragment)
                        mainPageFragment.CancelChokingToast();
                };
                MenuAdapter.SetSelectedItem(0);
            }
            catch (Exception exception)
            {
                ErrorHandling.ShowErrorMessageAndLog(
                    "There was a problem on create in the MainActivity",
                    exception,
                    this,
                    "AT612");
            }
        }

        /// <summary>
        /// Only the saved results fragment restores the toolbar here; other back-stack changes
        /// leave it as it is.
        /// </summary>
        private void SupportFragmentManagerOnBackStackChanged(object sender, EventArgs eventArgs)
        {
            var fragment = SupportFragmentManager.FindFragmentById(Resource.Id.content);

            if (fragment is SavedResultsFragment)
                ShowToolbar();
        }

        /// <summary>
        /// Shows at most one first-run item, in priority order. If the privacy policy has not been
        /// read, it is shown; else the Forms popup page is shown while its counter is below 5; else
        /// the tutorial is shown if not yet seen. For example, a counter of 2 shows the popup and
        /// stores 3. Once the counter reaches 5, the tutorial check is reached.
        /// </summary>
        private void LoadPopups()
        {
            // Cancels loading popups if already loaded once.
            if (_hasShownPrivacyPolicy)
                return;
            // Set before the try, so a failure below still stops the popups from being retried on
            // the next resume.
            _hasShownPrivacyPolicy = true;

            try
            {
                var sharedPrefs = PreferenceManager.GetDefaultSharedPreferences(this);
                ISharedPreferencesEditor editor = sharedPrefs.Edit();

                bool hasSeenNamePopup = sharedPrefs.GetBoolean("ReadPrivacyPolicy", false);
                bool hasSeenTutorialHelp = sharedPrefs.GetBoolean("Seen_Tutorial", false);
                int anniewherePopupCount = sharedPrefs.GetInt("AnniewherePopup_Count", 0);

                // The read flag is saved right after the dialog is shown, so the policy counts as
                // read even if the app closes before dismissal. On dismissal, permissions are
                // requested; whatever their outcome, results loading, the location-based setting
                // and the tutorial follow.
                if (!hasSeenNamePopup)
                {
                    Settings.UseMultipleConnectionScreen = false;

                    var startupPopup = new DialogContinueCancel(
                        SELDETOTranslation.AppResources.Localization.ZalrevelFullPrivacyPolicy)
                    {
                        ShowRightButton = true,
                        HeaderText = SELDETOTranslation.AppResources.Localization.PrivacyPolicy,
                        RightButtonText = SELDETOTranslation.AppResources.Localization.Ok
                    };

                    startupPopup.Dismissed += (sender, b) =>
                    {
                        AskPermissionsAndShowErrorIfNotGiven().ContinueWith(task =>
                        {
                            LoadResults().ConfigureAwait(false);

                            ContinentResolver.InitPreventsSettingFromLocation();

                            var tutorialIntent = new Intent(this, typeof(TutorialActivity));
                            tutorialIntent.PutExtra("comingFromMenu", false);

                            // Seen_Tutorial is stored here so the later tutorial branch does not
                            // start it again on a future run.
                            editor.PutBoolean("Seen_Tutorial", true);
                            editor.Apply();

                            StartActivity(tutorialIntent);
                        });
                    };
                    ShowNotification(startupPopup);

                    editor.PutBoolean("Seen_NewNamePopup", true);
                    editor.PutBoolean("ReadPrivacyPolicy", true);
                    editor.Apply();
                }
                else if (anniewherePopupCount < 5)
                {
                    // The Forms page is wrapped as a support fragment inside a dialog fragment.
                    // Closing the page dismisses the dialog, and link requests open an external
                    // viewer through ACTION_VIEW.
                    var page = new AnniewherePopupPage();
                    Fragment fragment = page.CreateSupportFragment(this);

                    var customFormsDialog = new CustomFormsDialogFragment();
                    customFormsDialog.SetCustomFormFragment(fragment);

                    page.PageClosed += (sender, e) =>
                    {
                        customFormsDialog.Dismiss();
                    };

                    page.GotoUrl += (sender, url) =>
                    {
                        var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));
                        StartActivity(intent);
                    };
                    customFormsDialog.Show(SupportFragmentManager.BeginTransaction(), "LittleBaby");

                    // The counter goes up as soon as the popup is shown, however it is later
                    // closed.
                    var newCount = anniewherePopupCount + 1;
                    editor.PutInt("AnniewherePopup_Count", newCount);
                    editor.Apply();
                }
                else if (!hasSeenTutorialHelp)
                {
                    var intentTutorial = new Intent(this, typeof(TutorialActivity));
                    intentTutorial.PutExtra("comingFromMenu", false);

                    StartActivity(intentTutorial);

                    editor.PutBoolean("Seen_Tutorial", true);
                    editor.Apply();
                }
            }
            catch (Exception exception)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem on resume",
                    exception,
                    this,
                    "AT6120");
            }
        }

        /// <summary>
        /// The subscriptions made here are removed in OnPause, so handlers do not pile up across
        /// resumes. Results are loaded only when none are held yet.
        /// </summary>
        protected override void OnResume()
        {
            try
            {
                base.OnResume();

                UpdateDeviceCountLabel();

                Adapter.Current.DeviceDisconnected += DeviceDisconnected;
                SupportFragmentManager.BackStackChanged += SupportFragmentManagerOnBackStackChanged;

                SetToolbarTitle(SELDETOTranslation.AppResources.Localization.SELDETOTraining);

                LoadPopups();

                AndroidApplication.SetLocation();

                if (Results.Count < 1)
                    LoadResults();
            }
            catch (Exception exception)
            {
                Log.Error("Error in resume app", exception, "ERRMA002");
            }
        }

        /// <summary>
        /// Shows the filled icon and a numeric badge when any collection is connected; for example,
        /// three connected gives the badge text "3". Otherwise it shows the empty icon and hides
        /// the badge. Nothing happens if the icon view is null.
        /// </summary>
        private void UpdateDeviceCountLabel()
        {
            try
            {
                if (_connectedManikin != null)
                {
                    if (AndroidApplication.ConnectedDeviceCollections.Count > 0)
                    {
                        _connectedManikin.SetImageResource(Resource.Drawable.connect_manikin_page_mannequin_100pct);
                        _connectedNumber.Text = AndroidApplication.ConnectedDeviceCollections.Count.ToString();
                        _connectedNumber.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        _connectedManikin.SetImageResource(Resource.Drawable.connect_manikin_page_mannequin_0pct);
                        _connectedNumber.Text = "0";
                        _connectedNumber.Visibility = ViewStates.Gone;
                    }
                }
            }
            catch (Exception exception)
            {
                Log.Error("Error in updating device count", exception, "ERRMA001");
            }
        }

        /// <summary>
        /// With an empty back stack, Back falls through to the default behaviour. Otherwise a score
        /// detail returns to saved results and unlocks the drawer, another score fragment pops one
        /// entry, and anything else goes to the main page.
        /// </summary>
        public override void OnBackPressed()
        {
            if (SupportFragmentManager.BackStackEntryCount == 0)
            {
                base.OnBackPressed();
            }
            else
            {
                var fragment = SupportFragmentManager.FindFragmentById(Resource.Id.content);
                if (fragment is ScoreDetailFragment)
                {
                    SelectedMenuItem(this, (int) MainMenuAction.ViewSavedResults);
                    ShowToolbar();
                    unlockDrawer();
                }
                else if (fragment is ScoreBaseFragment)
                {
                    SupportFragmentManager.PopBackStackImmediate();
                }
                else
                {
                    SelectedMenuItem(this, (int) MainMenuAction.GotoMainPage);
                    ShowToolbar();
                }
            }
        }

        /// <summary>
        /// ILockDrawerInterface members: this one locks the drawer closed, and unlockDrawer allows
        /// it to open again.
        /// </summary>
        public void lockDrawer()
        {
            MenuLayout.SetDrawerLockMode(DrawerLayout.LockModeLockedClosed);
        }

        public void unlockDrawer()
        {
            MenuLayout.SetDrawerLockMode(DrawerLayout.LockModeUnlocked);
        }

        /// <summary>
        /// Handles side-menu choices. The main page choice pops the back stack and replaces the
        /// content only if the main page is not already showing. Saved results replaces the content
        /// fragment, and the other choices start separate activities. The drawer is closed for
        /// every value, including unknown ones.
        /// </summary>
        public override void SelectedMenuItem(object sender, int value)
        {
            switch (value)
            {
                case (int) MainMenuAction.GotoMainPage:
                    FragmentHelper.PopBackStack();
                    SetToolbarTitle(SELDETOTranslation.AppResources.Localization.SELDETOTraining);
                    MenuAdapter.SetSelectedItem((int) MainMenuAction.GotoMainPage);
                    var fragment = SupportFragmentManager.FindFragmentById(Resource.Id.content);
                    if (!(fragment is MainPageFragment))
                        ReplaceFragment(new MainPageFragment(), Resource.Id.content);
                    break;

                case (int) MainMenuAction.ViewSavedResults:
                    Fragment savedResultsFragment = new SavedResultsFragment();
                    ReplaceFragment(savedResultsFragment, Resource.Id.content);
                    SetToolbarTitle(SELDETOTranslation.AppResources.Localization.SavedResults);
                    break;

                case (int) MainMenuAction.Tutorial:
                    var intent = new Intent(this, typeof(TutorialActivity));
                    intent.PutExtra("comingFromMenu", true);
                    StartActivity(intent);
                    break;

                case (int) MainMenuAction.Settings:
                    StartActivity(new Intent(this, typeof(SettingsActivity)));
                    break;

                case (int) MainMenuAction.Help:
                    StartActivity(new Intent(this, typeof(HelpActivity)));
                    break;

                case (int) MainMenuAction.About:
                    StartActivity(new Intent(this, typeof(AboutActivity)));
                    break;
            }
            MenuLayout.CloseDrawers();
        }

        /// <summary>
        /// Forwarded so the drawer toggle keeps its state, since these changes do not recreate the
        /// activity.
        /// </summary>
        public override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            DrawerToggle.OnConfigurationChanged(newConfig);
        }

        /// <summary>
        /// The drawer toggle gets the first chance to handle the item before the base class does.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            return DrawerToggle.OnOptionsItemSelected(item)
                   || base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// Handles adapter disconnect events while the activity is resumed. It reports the lost
        /// connection, then removes the matching collection from the connected map and refreshes
        /// the badge on the UI thread. A lookup failure is shown and ends the handler, and nothing
        /// happens once the activity is finishing.
        /// </summary>
        private void DeviceDisconnected(object sender, DeviceConnectionEventArgs e)
        {
            if (!IsFinishing)
            {
                LostConnection(false, IsSavedResultCurrentFragment);

                DeviceCollection deviceToRemove;
                try
                {
                    deviceToRemove = AndroidApplication.ConnectedDeviceFromID(e.Device.ID);
                }
                catch (Exception exception)
                {
                    ErrorHandling.ShowErrorMessageAndLog("There was a problem finding device to remove",
                        exception,
                        this,
                        "QM7");
                    return;
                }

                // If the id is no longer in the map, TryRemove returns false and the badge is not
                // refreshed.
                if (deviceToRemove != null && AndroidApplication.ConnectedDeviceCollections.TryRemove(deviceToRemove.ID, out _))
                {
                    RunOnUiThread(() => { UpdateDeviceCountLabel(); });
                }
            }
        }

        /// <summary>
        /// base.OnPause is called first, outside the try; the handlers added in OnResume are then
        /// detached.
        /// </summary>
        protected override void OnPause()
        {
            base.OnPause();

            try
            {
                Adapter.Current.DeviceDisconnected -= DeviceDisconnected;
                SupportFragmentManager.BackStackChanged -= SupportFragmentManagerOnBackStackChanged;
            }
            catch (Exception exception)
            {
                ErrorHandling.ShowErrorMessageAndLog(
                    "There was a problem when pausing the MainActivity",
                    exception,
                    this,
                    "DDA1015");
            }
        }

        private void ConnectManikin_Click(object sender, EventArgs e)
        {
            EventHubHandler.LogEvents(
                JsonEventDataFactory.GetUserInteractionData("Main Page", "Manage manikins", "Click", "Open connection page"));

            // Not awaited; the called method catches and reports its own exceptions.
            _ = ValidateAndGotoManageConnectionsAsync("ManageButton");
        }

        /// <summary>
        /// Nothing happens if Bluetooth is still off after ActivateBluetooth. If location services
        /// are off, the user is asked, and navigation happens only if they enable them.
        /// </summary>
        private async Task ValidateAndGotoManageConnectionsAsync(string nextAction)
        {
            try
            {
                ActivateBluetooth();

                if (!BluetoothEnabled())
                    return;


                if (!IsLocationServiceActivated())
                    ShowLocationOptionDialog(async enable =>
                    {
                        if (enable)
                            await GotoConnectionsAsync(nextAction);
                    });
                else
                    await GotoConnectionsAsync(nextAction);
            }
            catch (Exception exception)
            {
                ErrorHandling.ShowErrorMessageAndLog("Error in navigation to connection page",
                    exception,
                    this,
                    "DDA1016");
            }
        }

        /// <summary>
        /// Opens the connection screen only once permissions are granted. It first cancels the main
        /// page toast, then passes the mode in the My_Data extra.
        /// </summary>
        private async Task GotoConnectionsAsync(string nextAction)
        {
            if (await AskPermissionsAndShowErrorIfNotGiven())
            {
                var currentFragment = SupportFragmentManager.FindFragmentById(Resource.Id.content);

                if (currentFragment is MainPageFragment mainPageFragment)
                    mainPageFragment.CancelChokingToast();

                var intent = new Intent(this, typeof(ConnectDetailActivity));
                intent.PutExtra("My_Data", nextAction);
                intent.SetFlags(ActivityFlags.NewTask);
                StartActivity(intent);
            }
        }
    }
}
