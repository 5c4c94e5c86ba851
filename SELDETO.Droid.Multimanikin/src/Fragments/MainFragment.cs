/*
 * Runs the main training screen. It inflates the layout, fills any missing shared session state on
 * the application object, and wires the buttons, seek bar and adapter disconnect event. A start
 * tap stores the session type on the shared SessionEvent. GoToConnectScreen then checks Bluetooth
 * and location and replaces that event with a fresh one holding the type and the seek-bar length.
 * It opens a session activity if any device collection is CONNECTED, and otherwise opens the
 * connection activity once permissions pass. OnCreateView must run first, because it assigns
 * _mainActivity, which nearly every other method reads.
 */
using Android.Bluetooth;
using Android.Content;
using Android.Locations;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Util;
using Android.Views;
using Android.Widget;
using Zalrevel.PCL.Bluetooth.BLE;
using Zalrevel.PCL.Common.Helpers;
using SELDETO.PCL.Forms.Common.Settings;
using SELDETO.Droid.Bluetooth.LE;
using SELDETO.Droid.Common;
using SELDETO.Droid.Common.Fragments;
using SELDETO.Droid.Helpers;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SELDETO.PCL.Models;
using Log = Zalrevel.PCL.Common.Helpers.Log;

namespace SELDETO.Droid.Multimanikin.Fragments
{
    public class MainFragment : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Assigned from the default adapter only inside GoToConnectScreen, so it stays null until
        /// a start button has been tapped.
        /// </summary>
        protected BluetoothAdapter BluetoothAdapter;
        /// <summary>
        /// Kept in a field so the dismiss handler can unsubscribe from the same dialog instance
        /// that BLEActivate subscribed to.
        /// </summary>
        private DialogContinueCancel _bluetoothConfirmedDialog;
        private const string ActionString = "ACTION - MainActivity - MainFragment - {0}";
        private MainActivity _mainActivity;
        private Button _manageButton;
        private SeekBar _timeseekBar;
        private Switch _race_toggle;
        TextView _selectedSessionTime;
        TextView _noOfConnectedManikin;
        ImageView _startCompressions;
        ImageView _startThirtyTwo;
        const string PageString = "PAGE: MainActivity - MainFragment";
        /// <summary>
        /// Minutes picked on the seek bar. It starts at 1 to match the initial label text set in
        /// InitializeView, and becomes 0 for the no-limit positions.
        /// </summary>
        long _sessionLength = 1;
        /// <summary>
        /// Detaching on dismissal means the handler runs once per dialog, and the dialog's event no
        /// longer references this fragment.
        /// </summary>
        private void OnBlueToothDialogDismissed(object sender, bool e)
        {
            _bluetoothConfirmedDialog.Dismissed -= OnBlueToothDialogDismissed;
        }

        /// <summary>
        /// Creates only the shared objects that are null and leaves existing ones as they are, so
        /// connected devices, sessions and guidelines survive when the fragment view is rebuilt.
        /// BluetoothHandled is reset only when the SessionEvent itself had to be created.
        /// </summary>
        public void recreateInstance()
        {
            if (_mainActivity.AndroidApplication.SessionEvent == null)
            {
                _mainActivity.AndroidApplication.SessionEvent = new SessionEvent();
                _mainActivity.AndroidApplication.BluetoothHandled = false;
            }
            if (_mainActivity.AndroidApplication.Characteristics == null)
            {
                _mainActivity.AndroidApplication.Characteristics = new List<ICharacteristic>();
            }

            if (_mainActivity.AndroidApplication.SessionEvents == null)
            {
                _mainActivity.AndroidApplication.SessionEvents = new List<SessionEvent>();
            }
            if (_mainActivity.AndroidApplication.DeviceCells == null)
            {
                _mainActivity.AndroidApplication.DeviceCells = new List<DeviceCell>();
            }
            if (_mainActivity.AndroidApplication.DevicesToNotUpdateNow == null)
            {

                _mainActivity.AndroidApplication.DevicesToNotUpdateNow = new List<Guid>();
            }
            // Both dictionaries are keyed by device Guid. Entries are removed with TryRemove in
            // the manage button handler and in the disconnect callback.
            if (_mainActivity.AndroidApplication.ConnectedDeviceCollections == null)
            {
                _mainActivity.AndroidApplication.ConnectedDeviceCollections = new ConcurrentDictionary<Guid, DeviceCollection>();
            }
            if (_mainActivity.AndroidApplication.TrackConnectedDeviceCollections == null)
            {
                _mainActivity.AndroidApplication.TrackConnectedDeviceCollections = new ConcurrentDictionary<Guid, ConnectInitiation>();
            }
            if (_mainActivity.AndroidApplication.Guidelines == null)
            {
                // Built from the Default of every guideline component, and only when no guidelines
                // exist yet, so an existing instance is never overwritten here.
                _mainActivity.AndroidApplication.Guidelines = new SELDETO.Guidelines.Guidelines(SELDETO.Guidelines.GuidelinesDescription.Default, SELDETO.Guidelines.GuidelinesStatus.Default, SELDETO.Guidelines.GuidelinesAvailable.Default,
                                                                SELDETO.Guidelines.Compression.CompressionCountBaseGuideline.Default, SELDETO.Guidelines.Compression.CompressionCycleGuideline.Default, SELDETO.Guidelines.Compression.CompressionDepthGuideline.Default, SELDETO.Guidelines.Compression.CompressionDetection.Default, SELDETO.Guidelines.Compression.CompressionInactivityGuideline.Default,
                                                                SELDETO.Guidelines.Compression.CompressionRateLimits.Default, SELDETO.Guidelines.Compression.CompressionReleaseGuideline.Default, SELDETO.Guidelines.Compression.HandPositionGuideline.Default,
                                                                SELDETO.Guidelines.Ventilation.VentilationCountGuideline.Default, SELDETO.Guidelines.Ventilation.VentilationCyclesGuideline.Default, SELDETO.Guidelines.Ventilation.VentilationDetection.Default, SELDETO.Guidelines.Ventilation.VentilationInactivityGuideline.Default, SELDETO.Guidelines.Ventilation.VentilationInflationTimeGuideline.Default, SELDETO.Guidelines.Ventilation.VentilationRateGuideline.Default, SELDETO.Guidelines.Ventilation.VentilationVolumeGuideline.Default,
                                                                 SELDETO.Guidelines.Ventilation.PreVentilationGuideline.Default);
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
          Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            // attachToRoot is false because the fragment manager attaches the returned view to the
            // container itself.
            View view = inflater.Inflate(Resource.Layout.MainLayout, container, false);

            // Assigned before the try block so the error handler below has an activity to show its
            // message on.
            _mainActivity = (MainActivity)Activity;

            Log.Info(PageString, new System.Collections.Generic.Dictionary<string, string> { { "", "" } }, "OnCreateView");

            // InitializeView runs before recreateInstance. Its count refresh may therefore find
            // ConnectedDeviceCollections still null, which shows "0". If any step throws, the
            // error is shown but the view is still returned, possibly only partly wired.
            try
            {
                InitializeView(view);
                recreateInstance();
                AttachCallbacks();
            }
            catch (Exception e)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem initializing the buttons on the main fragment", e, _mainActivity, "DDA1000");
            }
            return view;
        }

        

        private void InitializeView(View view)
        {
            _mainActivity.SetToolbarTitle(SELDETOTranslation.AppResources.Localization.SELDETOTraining);


            _manageButton = view.FindViewById<Button>(Resource.Id.manageButton);
            _manageButton.Click += _manageButton_Click;

            _selectedTimeLabel = view.FindViewById<TextView>(Resource.Id.SetTimeTextView);
            _selectedTimeLabel.Text = SELDETOTranslation.AppResources.Localization.SetTime;

            _selectedSessionTime = view.FindViewById<TextView>(Resource.Id.SelectedTimeTextView);
            // Matches seek bar position 0, which TimeseekBar_ProgressChanged also maps to one
            // minute.
            _selectedSessionTime.Text = "1" + SELDETOTranslation.AppResources.Localization.Min;

            _noOfConnectedManikin = view.FindViewById<TextView>(Resource.Id.noConnectedManikin);

            _connectedManikin = view.FindViewById<TextView>(Resource.Id.ConnectedManikins);
            _connectedManikin.Text = SELDETOTranslation.AppResources.Localization.ConnectedManikins;

            // Uses the same resource id as _manageButton, so both fields refer to one Button. This
            // line sets its text.
            _manageManikin = view.FindViewById<Button>(Resource.Id.manageButton);
            _manageManikin.Text = SELDETOTranslation.AppResources.Localization.ManageManikins;

            _compressionOnly = view.FindViewById<TextView>(Resource.Id.CompressionOnly);
            _compressionOnly.Text = SELDETOTranslation.AppResources.Localization.CompressionsOnly;

            _startNow1 = view.FindViewById<TextView>(Resource.Id.startNow1);
            _startNow1.Text = SELDETOTranslation.AppResources.Localization.Start;

            _ventilationOnly = view.FindViewById<TextView>(Resource.Id.VentilationOnly);
            _ventilationOnly.Text = "CPR";

            _startNow2 = view.FindViewById<TextView>(Resource.Id.startNow2);
            _startNow2.Text = SELDETOTranslation.AppResources.Localization.Start;

            // The views looked up after this call are not needed by it. It only touches
            // _noOfConnectedManikin, which is already assigned.
            UpdateNumberOfConnectedManikins();

            _startCompressions = view.FindViewById<ImageView>(Resource.Id.startCompressions);
            _startCompressions.Click += _startCompressions_Click;
            _startThirtyTwo = view.FindViewById<ImageView>(Resource.Id.startThirtyTwo);
            _startThirtyTwo.Click += _startThirtyTwo_Click;
            _timeseekBar = view.FindViewById<SeekBar>(Resource.Id.setTimeSeekBar);
            _timeseekBar.ProgressChanged += TimeseekBar_ProgressChanged;
            _layoutImage = view.FindViewById<LinearLayout>(Resource.Id.layoutImage);

            // Phones get a larger top margin on the image row (100 versus 50, in pixels as
            // SetMargins takes them) and larger text (14 and 18 sp versus 12 and 15 sp).
            if (_mainActivity.AndroidApplication.IsPhone)
            {
                LinearLayout.LayoutParams LayoutParameters = new LinearLayout.LayoutParams(
                LinearLayout.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                LayoutParameters.SetMargins(0, 100, 0, 10);
                _layoutImage.LayoutParameters = LayoutParameters;

                _selectedTimeLabel.SetTextSize(ComplexUnitType.Sp, 14);

                _manageButton.SetTextSize(ComplexUnitType.Sp, 18);

            }
            else
            {
                LinearLayout.LayoutParams LayoutParameters = new LinearLayout.LayoutParams(
                LinearLayout.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                LayoutParameters.SetMargins(0, 50, 0, 10);
                _layoutImage.LayoutParameters = LayoutParameters;

                _selectedTimeLabel.SetTextSize(ComplexUnitType.Sp, 12);

                _manageButton.SetTextSize(ComplexUnitType.Sp, 15);

            }



        }

        #region temporary task for multi and deliberate practice


        private async Task GoToConnectScreen()
        {
            try
            {
                // The adapter state is read right after the activation request. If it still reads
                // Off, the method returns without navigating, and the user has to tap the start
                // button again.
                _mainActivity.ActivateBluetooth();

                BluetoothAdapter = BluetoothAdapter.DefaultAdapter;

                if (BluetoothAdapter.State == State.Off)
                {
                    return;
                }

                // Location is checked only after Bluetooth, so at most one prompt is shown per
                // tap.
                if (!CheckIfLocationIsEnabled())
                {
                    ShowLocationOptionDialog();
                    return;
                }

                // The new event copies only the type just set by the click handler and the length
                // chosen on the seek bar. Every other value of the previous shared event is
                // dropped.
                SessionEvent sessionEvent = new SessionEvent
                {
                    SessionType = _mainActivity.AndroidApplication.SessionEvent.SessionType,
                    SessionLength = _mainActivity.AndroidApplication.SessionLengthForSession
                };
                _mainActivity.AndroidApplication.SessionEvent = sessionEvent;

                // A single CONNECTED entry is enough to skip the connection screen. Race mode
                // opens RaceActivity with no extras. Otherwise the compression activity opens with
                // a Previous_Page extra, and the connected-device count is logged.
                if (_mainActivity.AndroidApplication.ConnectedDeviceCollections != null &&
                    _mainActivity.AndroidApplication.ConnectedDeviceCollections
                    .Values.Any(x => x.ConnectionState == Theme.ConnectionState.CONNECTED))
                {
                    if (_mainActivity.AndroidApplication.RaceMode)
                    {
                        _mainActivity.NavigateToActivity(typeof(SELDETO.Droid.Multimanikin.FormsActivities.RaceActivity), null);
                    }
                    else
                    {
                        _mainActivity.NavigateToActivity(typeof(MultimanikinCompressionActivity),
                            new System.Collections.Generic.Dictionary<string, string> { { "Previous_Page", "Main Page" } }
                            );
                        Log.Info("Starting session", new System.Collections.Generic.Dictionary<string, string>
                    { { "Number of devices",  _mainActivity.AndroidApplication.ConnectedDeviceCollections
                            .Values.Count(x => x.ConnectionState == Theme.ConnectionState.CONNECTED ).ToString() } },
                    "GoToConnectScreen");
                    }
                }
                else
                {
                    // With no connected manikin the user goes to the connection activity, tagged
                    // "CompressionClick".
                    GotoManageConnectionsAsync("CompressionClick");
                }
                // Reached on both branches once navigation has been requested, so settings are
                // saved after every start attempt that passes the Bluetooth and location checks.
                await _mainActivity.SaveSettings();
            }
            catch (Exception e)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem going to the connection screen", e, null, "IT102");
            }
        }
        #endregion temporary task for multi and deliberate practice


        /// <summary>
        /// True when at least one connected device, each wrapped from its adapter entry, reports
        /// 15-compression support. It is false for an empty device set.
        /// </summary>
        private bool IsConnectedDeviceSupports15Compression()
        {
            return _mainActivity.AndroidApplication.Adapter.ConnectedDevices.Any(connectedDevice => new SeldetoDevice(connectedDevice.Value).Supports15CompressionsMode);
        }

        /// <summary>
        /// The type must be set before GoToConnectScreen, because that method copies it into the
        /// replacement SessionEvent. Settings.Use15Compressions picks 15:2 instead of 30:2.
        /// </summary>
        private async void _startThirtyTwo_Click(object sender, EventArgs e)
        {
            _mainActivity.AndroidApplication.SessionEvent.SessionType =
                Settings.Use15Compressions
                    ? SessionType.FifteenTwo
                    : SessionType.ThirtyTwo;
            Log.Info("Action: Main View Compressions Only button touched", null, "_startThirtyTwo_Click");
            await GoToConnectScreen();
        }

        /// <summary>
        /// Sets compressions-only on the shared event, which GoToConnectScreen then copies.
        /// </summary>
        private async void _startCompressions_Click(object sender, EventArgs e)
        {
            _mainActivity.AndroidApplication.SessionEvent.SessionType = SessionType.CompressionsOnly;

            Log.Info("Action - Click to start a 30:2 session", null, "_startCompressions_Click");
            await GoToConnectScreen();
        }

        /// <summary>
        /// Returns without change while the label or activity is not yet assigned. Only CONNECTED
        /// entries are counted; for example, three entries with two CONNECTED show "2". The label
        /// update is posted to the UI thread because the disconnect callback also calls this
        /// method.
        /// </summary>
        public void UpdateNumberOfConnectedManikins()
        {
            try
            {
                if (_noOfConnectedManikin != null && _mainActivity != null)
                {
                    if (_mainActivity.AndroidApplication.ConnectedDeviceCollections != null && _mainActivity.AndroidApplication.ConnectedDeviceCollections.Count > 0)
                    {
                        // The count is turned into a string before posting, so the UI lambda shows
                        // the value taken at this moment.
                        var noOfConnectedManikin = _mainActivity.AndroidApplication.ConnectedDeviceCollections.Values
                            .Count(x => x.ConnectionState == Theme.ConnectionState.CONNECTED).ToString();
                        _mainActivity.RunOnUiThread(() => _noOfConnectedManikin.Text = noOfConnectedManikin);

                    }
                    else
                    {
                        _mainActivity.RunOnUiThread(() => _noOfConnectedManikin.Text = "0");
                    }
                }
            }
            catch (Exception e)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem while calling UpdateNumberOfConnectedManikins", e, _mainActivity, "QM71");
            }
        }


        /// <summary>
        /// Maps seek bar progress to a session length. Progress 0 and 1 both give one minute, 2 to
        /// 10 give that many minutes, and above 10 means no limit. In that case
        /// SessionLengthForSession receives the raw progress cast to Length (for example 11) while
        /// _sessionLength becomes 0.
        /// </summary>
        private void TimeseekBar_ProgressChanged(object sender, SeekBar.ProgressChangedEventArgs e)
        {
            string selectedSession = "";
            if (e.Progress > 10)
            {
                selectedSession = _mainActivity.ApplicationContext.Resources.GetString(Resource.String.noLimit);
                _mainActivity.AndroidApplication.SessionLengthForSession = (Length)e.Progress;
                _sessionLength = 0;
            }

            else
            {
                if (e.Progress == 0)
                {
                    selectedSession = (e.Progress + 1) + " " + SELDETOTranslation.AppResources.Localization.Min;
                    _sessionLength = e.Progress + 1;
                }

                else
                {
                    selectedSession = e.Progress + " " + SELDETOTranslation.AppResources.Localization.Min;
                    _sessionLength = e.Progress;
                }
                _mainActivity.AndroidApplication.SessionLengthForSession = (Length)_sessionLength;

            }

            _selectedSessionTime.Text = selectedSession;

        }


        /// <summary>
        /// Shows a statement dialog asking the user to turn on Bluetooth. It has a close button and
        /// closes automatically.
        /// </summary>
        public void BLEActivate()
        {
            _bluetoothConfirmedDialog = new DialogContinueCancel(new string[] { SELDETOTranslation.AppResources.Localization.ActivateBluetooth })
            {
                ShowCloseButton = true,
                IsStatement = true,
                AutoClose = true
            };
            _bluetoothConfirmedDialog.Dismissed += OnBlueToothDialogDismissed;
            _mainActivity.ShowNotification(_bluetoothConfirmedDialog);
        }


        private void _manageButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                //clean up connecting and disconnected renegade devices. Only connected devices should be there.
                Log.Info("Action - Manage button in MainActivity-MainFragment screen clicked", null, "_manageButton_Click");
                // Drops entries that are NOT_CONNECTED or DISCONNECTED_LIVE_BUT_SHOWING before the
                // connection screen opens. Their IDs are copied into a list first and then removed
                // one at a time.
                var renegadeDevices = _mainActivity.AndroidApplication.ConnectedDeviceCollections.Values.Where(x => x.ConnectionState == Theme.ConnectionState.NOT_CONNECTED || x.ConnectionState == Theme.ConnectionState.DISCONNECTED_LIVE_BUT_SHOWING).Select(x => x.ID).ToList();
                foreach (var r in renegadeDevices)
                {
                    _mainActivity.AndroidApplication.ConnectedDeviceCollections.TryRemove(r, out DeviceCollection tempDeviceCollection);

                }

                // Each tap handles only the first unmet condition in this order: Bluetooth, then
                // location, then navigation to the connection activity tagged "ManageButton".
                if (!CheckIfBluetoothIsEnabled())
                {
                    _mainActivity.ActivateBluetooth();
                }
                else if (!CheckIfLocationIsEnabled())
                {
                    ShowLocationOptionDialog();
                }
                else
                {
                    GotoManageConnectionsAsync("ManageButton");
                }

            }
            catch (Exception ex)
            {
                Log.Error("There was a problem to proceed the app, please restart the app", ex, "MF20180827");
                // Any failure shows a message from the textForNoUber string array with every
                // button hidden.
                var errorDialog = new DialogContinueCancel(_mainActivity.Resources.GetStringArray(Resource.Array.textForNoUber))
                {
                    ShowCloseButton = false,
                    ShowLeftButton = false,
                    ShowMiddleButton = false,
                    ShowRightButton = false
                };
                _mainActivity.ShowNotification(errorDialog);
            }
        }

        /// <summary>
        /// Requests the app to allow the user to enable their location.
        /// </summary>
        private void ShowLocationOptionDialog()
        {
            var answerConfirmedDialog = new DialogContinueCancel(new string[] { SELDETOTranslation.AppResources.Localization.AccessDeviceLocation })
            {
                ShowCloseButton = false,
                ShowLeftButton = true,
                LeftButtonText = SELDETOTranslation.AppResources.Localization.Deny,
                ShowMiddleButton = false,
                ShowRightButton = true,
                RightButtonText = SELDETOTranslation.AppResources.Localization.Allow,
                IsStatement = true
            };

            _mainActivity.ShowNotification(answerConfirmedDialog);
            // Only Allow has a handler, and it asks the activity to turn on location. Deny
            // attaches nothing here.
            answerConfirmedDialog.RightButtonClick += (object o, bool b) =>
            {
                _mainActivity.ActivateLocation();
            };
        }

        /// <summary>
        /// Starts the connection activity.
        /// </summary>
        /// <param name="nextAction">Contains the string with the action passed to the new activity.</param>
        private async Task GotoManageConnectionsAsync(string nextAction)
        {
            // When the permission check returns false, no activity is started.
            var checkPermissionsResult = await _mainActivity.AskPermissionsAndShowErrorIfNotGiven();

            if (checkPermissionsResult)
            {
                var newIntent = new Intent(_mainActivity, typeof(ConnectDetailActivity));
                // The receiving activity reads "My_Data" to learn where the request came from:
                // "CompressionClick" or "ManageButton".
                newIntent.PutExtra("My_Data", nextAction);
                newIntent.SetFlags(ActivityFlags.NewTask);
                StartActivity(newIntent);
            }
        }

        /// <summary>
        /// Checks to see if bluetooth is enabled.
        /// </summary>
        /// <returns>True if bluetooth is on. Otherwise, false.</returns>
        private bool CheckIfBluetoothIsEnabled()
        {
            // A device without Bluetooth has no default adapter, and that is reported as disabled.
            BluetoothAdapter vBluetoothAdapter = BluetoothAdapter.DefaultAdapter;
            if (vBluetoothAdapter == null || !vBluetoothAdapter.IsEnabled)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks to see if the location is enabled.
        /// </summary>
        /// <returns>True if the location is on. Otherwise, false.</returns>
        private bool CheckIfLocationIsEnabled()
        {
            // Below Lollipop this always returns false, so the location dialog appears on every
            // start or manage tap on those versions. On newer versions either the GPS or the
            // network provider counts as enabled.
            if ((int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.Lollipop)
            {
                LocationManager locationManager = (LocationManager)_mainActivity.GetSystemService(Context.LocationService);
                if (locationManager.IsProviderEnabled(LocationManager.GpsProvider)
                    || locationManager.IsProviderEnabled(LocationManager.NetworkProvider))
                {
                    return true;
                }
            }
            return false;
        }

        private void AttachCallbacks()
        {
            // Removing before adding keeps exactly one subscription on the shared adapter, even if
            // OnCreateView runs again for this fragment instance.
            Adapter.Current.DeviceDisconnected -= DeviceDisconnected;
            Adapter.Current.DeviceDisconnected += DeviceDisconnected;
        }

        /// <summary>
        /// LostConnection(false) runs for every disconnect event, whether or not the device was
        /// tracked. The count label is refreshed only when the device's entry was actually removed.
        /// </summary>
        private void DeviceDisconnected(object sender, DeviceConnectionEventArgs e)
        {
            try
            {
                _mainActivity.LostConnection(false);

                var isRemoved = _mainActivity.AndroidApplication.ConnectedDeviceCollections.TryRemove(e.Device.ID, out DeviceCollection tempDeviceCollection);

                if (isRemoved)
                {
                    UpdateNumberOfConnectedManikins();
                }

            }
            catch (Exception ex)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem disconnecting device", ex, _mainActivity, "QM701");
            }
        }

        #region cleanup methods
        public override void OnDestroy()
        {
            // The adapter handler is detached first because Adapter.Current is shared and would
            // otherwise keep calling into this fragment. The null checks cover an InitializeView
            // that failed before assigning the views.
            base.OnDestroy();
            try
            {
                Adapter.Current.DeviceDisconnected -= DeviceDisconnected;

                if (_manageButton != null)
                {
                    _manageButton.Click -= _manageButton_Click;
                }

                if (_timeseekBar != null)
                {
                    _timeseekBar.ProgressChanged -= TimeseekBar_ProgressChanged;
                }

                ViewHelper.CleanUpView(_manageButton);
                ViewHelper.CleanUpView(_timeseekBar);
                ViewHelper.CleanUpView(_noOfConnectedManikin);
            }
            catch (Exception e)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem cleaning the main fragment", e, _mainActivity, "DDA1001");
            }

        }
        #endregion cleanup methods
        #region 30:2Only
        /// <summary>
        /// Label and layout views that InitializeView looks up to set their text, text size or
        /// margins. Nothing else reads them afterwards.
        /// </summary>
        TextView _selectedTimeLabel;
        TextView _connectedManikin;
        Button _manageManikin;

        LinearLayout _layoutImage;

        TextView _compressionOnly;
        TextView _startNow1;

        TextView _ventilationOnly;
        TextView _startNow2;
        #endregion 30:2Only
    }
}
