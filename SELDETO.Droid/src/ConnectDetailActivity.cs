/*
 * Finds, connects to and prepares a manikin over Bluetooth LE, and runs firmware updates when the
 * device needs or offers one. OnCreate starts a loop of scans, and a 2-second timer. Discovered
 * devices are filtered in DeviceDiscovered, which keeps the strongest signal as the candidate.
 * Each timer tick tries to connect to that candidate. DeviceConnected sets up services and either
 * runs a recovery firmware update or reads battery level and authenticates. On success it writes
 * settings and navigates onward. The flags _isScanning, _isConnecting and _isUpdatingFirmware
 * coordinate the scan loop, the timer thread and the adapter's events.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;
using Zalrevel.PCL.BLE.Authentication;
using Zalrevel.PCL.BLE.DFU;
using Zalrevel.PCL.Bluetooth.BLE;
using Zalrevel.PCL.Common.Helpers;
using Zalrevel.PCL.Common.J2N;
using Zalrevel.PCL.Common.Objects;
using SELDETO.Droid.Common;
using SELDETO.Droid.Common.DFU;
using SELDETO.Droid.Common.Fragments;
using SELDETO.Droid.Fragments;
using SELDETO.Guidelines;
using SELDETO.Helpers;
using SELDETO.PCL.Forms.Common.Settings;
using SELDETO.PCL.Helpers;
using SeldetoSettings = SELDETO.PCL.Forms.Common.Settings.Settings;


namespace SELDETO.Droid
{
    [Activity(Theme = "@style/Theme.Zalrevel",
        ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait,
        ConfigurationChanges = Android.Content.PM.ConfigChanges.Keyboard | Android.Content.PM.ConfigChanges.Orientation)
    ]
    public class ConnectDetailActivity : BaseActionBarActivity, View.IOnClickListener
    {
        /// <summary>
        /// While true, the scan loop keeps running and timer ticks may start a connection.
        /// ConsiderConnectingToDevice and Finish clear it.
        /// </summary>
        private bool _isScanning;
        /// <summary>
        /// Set once a device has connected. From then on DeviceDisconnected calls LostConnection.
        /// </summary>
        bool _onConnectedView;
        private string _moduleName = "";
        public string FirmwareVersion;
        public BleConstants.BatteryLevel BatteryLevel;
        private ConnectedFragment _connectedFragment;
        private DialogContinueCancel _dialogUpdating;
        /// <summary>
        /// Set for the whole of StartFirmwareUpdateAsync, so that timer ticks do not start a new
        /// connection in the middle of an update.
        /// </summary>
        private bool _isUpdatingFirmware;
        /// <summary>
        /// Blocks overlapping connections. The scan loop stops, ConsiderConnectingToDevice returns
        /// early, and DeviceConnected ignores extra events while this flag is set.
        /// </summary>
        private bool _isConnecting;
        /// <summary>
        /// A System.Timers.Timer raises Elapsed on a thread pool thread. Its handlers therefore use
        /// RunOnUiThread for UI work.
        /// </summary>
        private System.Timers.Timer _considerConnectingTimer;
        private FirmwareUpgradeManager _firmwareManager;
        private SELDETO.Helpers.SeldetoCharacteristicsHelper _seldetoCharacteristicsHelper;
        private DateTime _startedScanningForDevices;
        private ConnectFragment _fragment;
        /// <summary>
        /// Kept as fields so that Finish can cancel a connection attempt that is still pending.
        /// </summary>
        private CancellationTokenSource _connectToDeviceTokenSource;
        private CancellationToken _connectToDeviceToken;
        private Stopwatch _stopWatch;

        /// <summary>
        /// Filled in by the StartedNewFirmwareUpdate event and combined in Progress_ProgressChanged
        /// into one overall percentage. The starting value of 1 keeps that division's divisor
        /// nonzero until the first event arrives.
        /// </summary>
        private int _numberOfFiles = 1;
        private int _totalProgress;
        private int _updateIndex;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            _stopWatch = new Stopwatch();
            SetContentView(Resource.Layout.ConnectDetail);

            // Cleared so that NavigateIfAuthenticationIsOk accepts the first successful
            // authentication on this screen.
            AndroidApplication.Authenticated = false;

            _fragment = new ConnectFragment();
            SupportFragmentManager.BeginTransaction().Add(Resource.Id.fragment, _fragment).Commit();

            CreateToolbar();
            EnableToolbarBackButton();
            Toolbar.SetNavigationOnClickListener(this);

            // The interval is 2000 ms: the time scans have to gather candidates before each
            // connection attempt.
            _considerConnectingTimer = new System.Timers.Timer { Interval = 2000 };

            // Clears the adapter's connected-device map under a lock on that map, so IsConnected
            // and Finish start from an empty set.
            lock (AndroidApplication.Adapter.ConnectedDevices)
            {
                AndroidApplication.Adapter.ConnectedDevices.Clear();
            }

            UpdateConnectButtonState();

            // This call is not awaited. The scan loop runs on while OnCreate returns.
            StartScanningForDevices();
            MenuLayout.SetDrawerLockMode(DrawerLayout.LockModeLockedClosed);
            SetToolbarButtonVisibility(false);

            AndroidApplication.UpdatingDevices.Clear();
            _firmwareManager = new FirmwareUpgradeManager();
            // Subscribing before any update runs lets the progress fields be set for each file of
            // a multi-file update.
            _firmwareManager.StartedNewFirmwareUpdate += _firmwareManager_StartedNewFirmwareUpdate;
        }

        void AttachCallbacks()
        {
            // Removing the handlers first means that repeated OnResume calls leave each handler
            // subscribed only once.
            DetachCallbacks();

            AndroidApplication.Adapter.DeviceConnected += DeviceConnected;
            AndroidApplication.Adapter.DeviceDisconnected += DeviceDisconnected;
            AndroidApplication.Adapter.DeviceConnectTimeout += DeviceConnectTimeout;
            AndroidApplication.Adapter.DeviceDiscovered += DeviceDiscovered;
            AndroidApplication.Adapter.ScanTimeoutElapsed += ScanTimeoutElapsed;
        }

        private async Task StopRunningSessionResusciManikin(IDevice device)
        {
            var mgr = new SessionsManager(device);

            await mgr.StopRunningSessionResusciManikinAsync();
        }

        /// <summary>
        /// After a failed connection attempt, clears the connecting flag and restarts the scan
        /// loop. The timer can then try the candidate again.
        /// </summary>
        void DeviceConnectTimeout(object sender, DeviceConnectionEventArgs e)
        {
            Log.Info("device_connection.connect_timeout", new Dictionary<string, string> { { "device_id", e.Device.DisplayName } });

            _isConnecting = false;

            StartScanningForDevices();
        }

        /// <summary>
        /// Each pass starts a scan, waits 2500 ms and stops the scan. The loop ends when scanning
        /// is switched off, a connection starts, or the activity is finishing. Errors in a pass are
        /// reported and the loop goes on.
        /// </summary>
        private async Task StartScanningForDevices()
        {
            _isScanning = true;
            _startedScanningForDevices = DateTime.Now;
            _considerConnectingTimer.Elapsed -= ConsiderConnectingTimerTick;
            _considerConnectingTimer.Elapsed += ConsiderConnectingTimerTick;
            _considerConnectingTimer.Start();
            // Up to 501 passes, i from 0 to 500. That is at least 501 × 2500 ms, about 21 minutes,
            // of scanning before the timeout.
            for (var i = 0; i <= 500; i++)
            {
                if (!_isScanning || _isConnecting || IsFinishing)
                {
                    break;
                }
                try
                {
                    await AndroidApplication.Adapter.StartScanningForDevices(false);
                    await Task.Delay(2500);
                    AndroidApplication.Adapter.StopScanningForDevices();
                }
                catch (Exception e)
                {
                    ErrorHandling.ShowErrorMessageAndLog("There was a problem starting scanning for devices", e, this, "AT6092912235");
                }

                // Reached only if no earlier pass broke out of the loop. It runs the same handler
                // the adapter uses for its own scan timeout.
                if (i == 500) //Time out
                {
                    ScanTimeoutElapsed(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Handles the cancel button of the no-device dialog. It stops the timer and scanning, then
        /// leaves the screen.
        /// </summary>
        void OnShouldCancel(object sender, bool e)
        {
            _considerConnectingTimer.Elapsed -= ConsiderConnectingTimerTick;
            _considerConnectingTimer.Stop();
            AndroidApplication.Adapter.StopScanningForDevices();
            GoHome();
        }

        /// <summary>
        /// Stops all scanning activity, clears the app's busy flag, and asks the user to retry or
        /// cancel. Retry runs the scan loop again and restarts the timer.
        /// </summary>
        void ScanTimeoutElapsed(object sender, EventArgs e)
        {
            if (IsFinishing) return;

            _considerConnectingTimer.Elapsed -= ConsiderConnectingTimerTick;
            _considerConnectingTimer.Stop();
            AndroidApplication.Adapter.StopScanningForDevices();
            AndroidApplication.IsBusy = false;

            DialogContinueCancel dialogContinueCancel = new DialogContinueCancel(Resources.GetStringArray(Resource.Array.no_device_found))
            {
                ShowLeftButton = true,
                ShowRightButton = true,
                LeftButtonText = Resources.GetString(Resource.String.cancel),
                RightButtonText = Resources.GetString(Resource.String.retry),
                IsStatement = true
            };
            // Retry starts a fresh scan loop without awaiting it.
            dialogContinueCancel.RightButtonClick += (senderBtn, retry) =>
            {
                if (retry)
                {
                    StartScanningForDevices();
                }
            };
            dialogContinueCancel.LeftButtonClick += OnShouldCancel;
            ShowNotification(dialogContinueCancel);
        }

        /// <summary>
        /// Disconnects of devices listed in UpdatingDevices are only logged. Any other disconnect
        /// refreshes the connect button and, once connected, is reported as a lost connection.
        /// </summary>
        private void DeviceDisconnected(object sender, DeviceConnectionEventArgs e)
        {
            if (AndroidApplication.UpdatingDevices.Any(x => (x.Equals(e.Device?.ID))))
            {
                Log.Info("lost_connection.has_updating_devices", 
                    new Dictionary<string, string> 
                    {
                        { 
                            "device_ids", string.Join(",", AndroidApplication.UpdatingDevices.Select(x => x.ToString()))
                        },
                        {
                            "device_id", e.Device?.ID.ToString()
                        }
                    });
                return;
            }

            RunOnUiThread(UpdateConnectButtonState);

            if (_onConnectedView)
            {
                LostConnection(false);
            }
        }

        /// <summary>
        /// Runs on each DeviceConnected event. Only the first event while nothing is connecting
        /// proceeds. Any unhandled failure is reported and the device is disconnected. The
        /// connecting flag is released in the outer finally.
        /// </summary>
        private async void DeviceConnected(object sender, DeviceConnectionEventArgs e)
        {
            // Records whether this call set _isConnecting. A call that returned early then does
            // not clear a flag owned by another call.
            var ownsConnecting = false;
            try
            {
                _stopWatch.Stop();
                Log.Debug("Connected to device " + e.Device.DisplayName);
                AndroidApplication.Authenticated = false;
                if (IsFinishing || _isConnecting)
                {
                    return;
                }

                Log.Debug($"DeviceConnected for device {e.Device.DisplayName}");
                _isConnecting = true;
                ownsConnecting = true;

                var deviceHelper = new SeldetoServiceHelper();

                _onConnectedView = true;

                var deviceConnected = e.Device;

                // Services and characteristics must be discovered before the firmware manager, the
                // device wrapper and the characteristic helper can use the device.
                var services = await deviceHelper.FindAndAddServicesAndCharacteristicsAsync(deviceConnected);

                Log.Debug("Device setup with {0} characteristics", services.Count);
                _firmwareManager.SetDevice(deviceConnected);

                var seldetoDevice = new SeldetoDevice(deviceConnected);

                // A device in bootloader mode, or with an invalid main CPU state or a corrupt
                // module, goes straight to the firmware update flow. It skips the normal battery
                // and settings path.
                if (deviceConnected.isBootloaderMode || await deviceConnected.isResusciMainCpuStateInvalid || await seldetoDevice.isResusciModuleCorruptAsync())
                {
                    // Authentication is done only outside bootloader mode.
                    if (!deviceConnected.isBootloaderMode)
                        await seldetoDevice.AuthenticateAsync();

                    try
                    {
                        Log.Info("Device in bootloader mode. Found Services: " + deviceConnected.Services.Count);
                        await ProcessFirmwareUpdate(e.Device);


                        // After the recovery flow ends, by update or by cancel, the device is
                        // disconnected and the app goes home. A failure shows the DFU error dialog
                        // instead.
                        deviceConnected.Disconnect();
                        GoHome();
                        
                    }
                    catch (Exception ex)
                    {
                        deviceConnected.Disconnect();
                        CloseDialogs();
                        ShowError(ex.Message);                  
                    }
                    return;
                }

                // Normal path: read the firmware version, create the callback helper, check the
                // battery, then authenticate and navigate.
                _seldetoCharacteristicsHelper = new SeldetoCharacteristicsHelper(deviceConnected.Characteristics);
                AndroidApplication.FirmwareVersion = await _seldetoCharacteristicsHelper.GetFirmwareVersion();

                AndroidApplication.CallbackHelper = new SeldetoCallbackHelper(AndroidApplication.Adapter, deviceConnected);
                try
                {
                    // The battery reading runs before authentication. An exception in this block
                    // is reported here and does not reach the outer disconnect.
                    CheckBatteryLevel(await seldetoDevice.ReadBatteryLevelAsync(AndroidApplication.CallbackHelper));

                    var status = await seldetoDevice.AuthenticateAsync();

                    await NavigateIfAuthenticationIsOk(deviceConnected, status);
                }
                catch (Exception ex)
                {
                    ErrorHandling.ShowErrorMessageAndLog("There was a problem finding the battery level characteristic", ex, this, "QD70419");
                }
                finally
                {
                    _stopWatch.Stop();
                    Log.Info($"Setup time for device after connected took {TimeSpan.FromMilliseconds(_stopWatch.ElapsedMilliseconds).Seconds} seconds");
                }
            }
            catch (Exception exception)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem connecting to the device, please try again", exception, this, "DDA1018");
                Log.Info("Disconnecting device because of problems in connecting", new Dictionary<string, string> { { "Device", e.Device.ToString() } });
                await AndroidApplication.Adapter.DisconnectDeviceAsync(e.Device);
            }
            finally
            {
                if (ownsConnecting)
                {
                    _isConnecting = false;
                }
            }
        }

        /// <summary>
        /// Stores each file's total count, index and module name for the progress calculation.
        /// </summary>
        private void _firmwareManager_StartedNewFirmwareUpdate(object sender, UpdateInfo status)
        {
            _numberOfFiles = status.TotalFiles;
            _updateIndex = status.UpdateIndex;
            _moduleName = status.ModuleName;
        }

        /// <summary>
        /// Acts only on the first successful authentication. It stops any running session on the
        /// manikin, offers a firmware update, writes settings to the device and navigates. Failures
        /// are reported and the update dialog is closed.
        /// </summary>
        private async Task NavigateIfAuthenticationIsOk(IDevice device, AuthenticationStatus authStatus)
        {
            try
            {
                // The Authenticated flag makes a repeated success report a no-op.
                if (authStatus == AuthenticationStatus.OperationSuccessful && !AndroidApplication.Authenticated)
                {
                    AndroidApplication.Authenticated = true;
                    // Short 20 ms pauses surround the stop-session command.
                    await Task.Delay(20);
                    await StopRunningSessionResusciManikin(device);
                    await Task.Delay(20);

                    Guidelines.Guidelines guidelines;

                    if (await _firmwareManager.IsUpdateAvailable())
                    {
                        try
                        {
                            var result = await ProcessFirmwareUpdate(device);
                            // A completed update disconnects the device and goes home. If the user
                            // cancelled, setup goes on with the current firmware.
                            if (!result.IsUpdateCanceledByUser)
                            {
                                device.Disconnect();
                                GoHome();
                                return;
                            }
                        }
                        catch (Exception updateException)
                        {
                            device.Disconnect();
                            CloseDialogs();
                            ShowError(updateException.Message);
                            return;
                        }
                    }

                    var seldetoDevice = new SeldetoDevice(device);
                    // Writes the stored settings and whether 15-compression mode is supported. The
                    // guidelines returned are kept app-wide for later screens.
                    guidelines = await SettingsManager.WriteSettingsToDeviceAsync(device,
                        SeldetoSettings.Use5PreVents,
                        SeldetoSettings.EnableAudio,
                        true,
                        seldetoDevice.Supports15CompressionsMode,
                        SeldetoSettings.Use15Compressions,
                        false);

                    Log.Debug("Guidelines returned as object: {0}", guidelines != null);

                    AndroidApplication.Guidelines = guidelines;

                    if (AndroidApplication.SessionEvent != null)
                    {
                        AndroidApplication.SessionEvent.is15CompressionsPerCycleSupported = seldetoDevice.Supports15CompressionsMode;
                    }

                    RunOnUiThread(UpdateConnectButtonState);

                    // A live session continues inside this activity through ConnectedFragment.
                    // Otherwise ConnectedInfoActivity is opened.
                    if (AndroidApplication.GoingToLiveSession)
                    {
                        NavigateToConnectedFragment();
                    }
                    else
                    {
                        NavigateToActivity(typeof(ConnectedInfoActivity));
                    }

                    Log.Info("ConnectDetailActivity - Authentication with manikin completed with success");
                }
                else
                {
                    Log.Info("ConnectDetailActivity - Authentication with manikin failed", new Dictionary<string, string> { { "Authentication", authStatus.ToString() } });
                }
            }
            catch (Exception exception)
            {
                ErrorHandling.ShowErrorMessageAndLog("Connection error. If this problems persists, please reboot the manikin.", exception, this, "QD70411");
                CloseDialogs();
            }
        }

        /// <summary>
        /// Shows a non-cancelable alert on the UI thread. Its only button leaves for the home
        /// screen.
        /// </summary>
        private void ShowError(string message)
        {
            RunOnUiThread(() =>
            {
                new AlertDialog.Builder(this)
                    .SetTitle("DFU Error")
                    .SetMessage(message)
                    .SetCancelable(false)
                    .SetPositiveButton("OK", (sender, args) =>
                    {
                        GoHome();
                    })
                    .Show();
            });
        }
        
        private void NavigateToConnectedFragment()
        {
            _connectedFragment = new ConnectedFragment();
            ReplaceFragment(_connectedFragment, Resource.Id.fragment, false);
        }

        /// <summary>
        /// Called from timer ticks. It does nothing while connecting or updating, or if the device
        /// is already connected. Otherwise it stops the timer and scanning, and clears _isScanning
        /// so that the scan loop ends on its next check, before connecting.
        /// </summary>
        private void ConsiderConnectingToDevice(IDevice device)
        {
            try
            {
                Log.Info("ConnectDetailActivity: Consider Connecting Timer Tick", new Dictionary<string, string> { { "device", device.ToString() } });

                if (_isConnecting || _isUpdatingFirmware) return;

                if (!IsConnected(device))
                {
                    _considerConnectingTimer.Stop();
                    RunOnUiThread(() => { AndroidApplication.Adapter.StopScanningForDevices(); });
                    _isScanning = false;
                    AndroidApplication.Adapter.StopScanningForDevices();
                    Log.Debug("DfuOpertaionMode for " + device.DisplayName);
                    ConnectToDevice(device);
                }
            }
            catch (Exception exception)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem considering to connecting to device", exception, this, "AT6092912236");
            }
        }

        /// <summary>
        /// A device counts as connected when the adapter's ConnectedDevices map holds its ID.
        /// </summary>
        private bool IsConnected(IDevice device)
        {
            return AndroidApplication.Adapter.ConnectedDevices.ContainsKey(device.ID);
        }

        /// <summary>
        /// The device the next timer tick will try to connect to. It is replaced as
        /// better-signalled devices are discovered.
        /// </summary>
        private IDevice _candidateForConnecting;

        /// <summary>
        /// Chooses the connection candidate from scan results. Devices that fail the connection
        /// criteria are ignored, and among those that pass, the higher Rssi wins.
        /// </summary>
        private void DeviceDiscovered(object sender, DeviceDiscoveredEventArgs deviceDeviceDiscoveredEvent)
        {
            try
            {
                // A device named "dfuTarg" becomes the candidate before any filtering, so it stays
                // the candidate even if it then fails the criteria below.
                if (deviceDeviceDiscoveredEvent.Device.Name == "dfuTarg")
                {
                    _candidateForConnecting = deviceDeviceDiscoveredEvent.Device;
                }

                // In debug mode with a non-empty ManikinConnectionFilter, only devices whose names
                // are in the filter pass. Otherwise the helper decides using the whole seconds
                // elapsed since scanning started and the fixed value -48.
                if (SeldetoSettings.DebugMode && SeldetoSettings.ManikinConnectionFilter.Any())
                {
                    if (!ConnectionHelper.AssertConnectionCriteriaForDevice(deviceDeviceDiscoveredEvent.Device, x => SeldetoSettings.ManikinConnectionFilter.Contains(x.Name)))
                        return;
                }
                else if (!ConnectionHelper.AssertConnectionCriteriaForDevice(deviceDeviceDiscoveredEvent.Device, (int)(DateTime.Now - _startedScanningForDevices).TotalSeconds, -48))
                {
                    return;
                }

                // Example: if the candidate has Rssi -60, a newly passing device with -55 replaces
                // it, while one with -70 does not.
                if (_candidateForConnecting == null)
                {
                    _candidateForConnecting = deviceDeviceDiscoveredEvent.Device;
                }
                else if (deviceDeviceDiscoveredEvent.Device.Rssi > _candidateForConnecting.Rssi)
                {
                    _candidateForConnecting = deviceDeviceDiscoveredEvent.Device;
                }
            }
            catch (Exception exception)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem with a discovered device", exception, this, "AT6092912237");
            }
        }

        private void ConsiderConnectingTimerTick(object sender, ElapsedEventArgs e)
        {
            try
            {
                // Ticks before any device has been discovered, or after scanning has stopped, do
                // nothing.
                if (_candidateForConnecting != null && _isScanning)
                {
                    ConsiderConnectingToDevice(_candidateForConnecting);
                }
            }
            catch (Exception exception)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem when the time was up for considering connecting", exception, this, "AT60929122372");
            }
        }

        /// <summary>
        /// Restarts the stopwatch used to log setup time. It then starts the connection on the UI
        /// thread with a fresh cancellation token. The result arrives through the DeviceConnected
        /// or DeviceConnectTimeout events.
        /// </summary>
        private void ConnectToDevice(IDevice device)
        {
            _stopWatch.Restart();
            Log.Info("ConnectDetailActivity - Connect to device", new Dictionary<string, string> { { "device name", device.Name } });

            RunOnUiThread(async () =>
            {
                _fragment.ProgressColor(Color.LightBlue);
                _connectToDeviceTokenSource = new CancellationTokenSource();
                _connectToDeviceToken = _connectToDeviceTokenSource.Token;
                await AndroidApplication.Adapter.ConnectToDeviceAsync(device, _connectToDeviceToken);
            });
        }

        public void OnClick(View v)
        {
            GoHome();
        }

        /// <summary>
        /// Runs cleanup after base.Finish: it stops scanning, disconnects the device when exactly
        /// one is in ConnectedDevices, cancels a pending connection, clears the flags, unsubscribes
        /// the adapter events and stops the timer. Errors are only logged.
        /// </summary>
        public override void Finish()
        {
            base.Finish();
            try
            {
                if (_isScanning)
                {
                    AndroidApplication.Adapter.StopScanningForDevices();
                }

                if (_isConnecting || AndroidApplication.Adapter.ConnectedDevices.Count == 1)
                {
                    if (AndroidApplication.Adapter.ConnectedDevices.Count == 1)
                    {
                        AndroidApplication.Adapter.DisconnectDevice(AndroidApplication.Adapter.ConnectedDevices.First().Value);
                    }
                }
                _connectToDeviceTokenSource?.Cancel();
                _isScanning = false;
                _isConnecting = false;
                DetachCallbacks();
                _considerConnectingTimer.Elapsed -= ConsiderConnectingTimerTick;
                _considerConnectingTimer.Stop();
            }
            catch (Exception e)
            {
                Log.Error("Exception while finish screen Connect Detail Activity", e, "FE01");
            }
        }

        /// <summary>
        /// The returned task completes with true for continue and false for cancel.
        /// </summary>
        private Task<bool> PresentUserWithUnstableAndroidDfuRescueCombinationDialogue()
        {
            var tcs = new TaskCompletionSource<bool>();
            DialogContinueCancel dialog = new DialogContinueCancel(Resources.GetStringArray(Resource.Array.android_unstable_dfu_update_popup_text))
            {
                ShowLeftButton = true,
                ShowRightButton = true,
                HeaderText = Resources.GetString(Resource.String.important_information),
                LeftButtonText = Resources.GetString(Resource.String.cancel),
                RightButtonText = Resources.GetString(Resource.String.continueString),
            };
            dialog.RightButtonClick += (o, b) =>
            {
                tcs.SetResult(true);
            };
            dialog.LeftButtonClick += (sender, e) =>
            {
                tcs.SetResult(false);
            };

            ShowNotification(dialog);
            return tcs.Task;
        }

        /// <summary>
        /// Both buttons complete the task with false. An awaiting caller therefore learns only that
        /// the dialog was closed.
        /// </summary>
        private Task<bool> PresentUserWithDeniedUpdateDialogue(string[] dialogText)
        {
            var tcs = new TaskCompletionSource<bool>();
            DialogContinueCancel dialog = new DialogContinueCancel(dialogText)
            {
                ShowLeftButton = true,
                ShowRightButton = true,
                HeaderText = Resources.GetString(Resource.String.important_information),
                RightButtonText = Resources.GetString(Resource.String.ok),
            };
            dialog.RightButtonClick += (sender, e) =>
            {
                tcs.SetResult(false);
            };
            dialog.LeftButtonClick += (sender, e) =>
            {
                tcs.TrySetResult(false);
            };

            ShowNotification(dialog);
            return tcs.Task;
        }

        /// <summary>
        /// Asks the user to confirm a firmware update and completes with the device and whether the
        /// update was cancelled. An exception thrown by the update is passed on to the awaiting
        /// caller through the task.
        /// </summary>
        private async Task<ProcessFirmwareUpdateStatus> ProcessFirmwareUpdate(IDevice device)
        {
            var tcs = new TaskCompletionSource<ProcessFirmwareUpdateStatus>();

            // With an unknown battery level the update is refused. After the notice is closed, the
            // result is cancelled.
            if (BatteryLevel == BleConstants.BatteryLevel.Unknown)
            {
                Log.Info("android_low_battery_dfu_update.app_reject", new Dictionary<string, string> { { "device_Id", device.ID.ToString() } });
                await PresentUserWithDeniedUpdateDialogue(Resources.GetStringArray(Resource.Array.low_battery_level_unknown));
                tcs.TrySetResult(new ProcessFirmwareUpdateStatus(device, true));
                return await tcs.Task;
            }

            var stringArray = Resources.GetStringArray(Resource.Array.firmware_update_warning_android);

            DialogContinueCancel dialog = new DialogContinueCancel(stringArray)
            {
                ShowLeftButton = true,
                ShowRightButton = true,
                HeaderText = string.Format(Resources.GetString(Resource.String.firmwareUpdateTitle), device.DisplayName),
                LeftButtonText = Resources.GetString(Resource.String.cancel),
                RightButtonText = Resources.GetString(Resource.String.continueString),
            };

            // Required means bootloader mode, an invalid main CPU state or a corrupt module. Only
            // in that case does cancelling also disconnect the device.
            var isRequiredUpdate = true;
            if (device.isBootloaderMode)
            {
                dialog.HeaderText = "Device " + device.DisplayName + " is in bootloader mode";
            }
            else if (await device.isResusciMainCpuStateInvalid)
            {
                dialog.HeaderText = "Device " + device.DisplayName + " Main module is in invalid mode";
            }
            else if (await new SeldetoDevice(device).isResusciModuleCorruptAsync())
            {
                dialog.HeaderText = "Device " + device.DisplayName + " module is in invalid mode";
            }
            else
            {
                isRequiredUpdate = false;
            }

            // When the update is for an unstable combination and the continue flag is false, the
            // result is cancelled. Otherwise the update runs and the dialog closes.
            dialog.RightButtonClick += async (senderDialog, clickedContinue) =>
            {
                var isUnstableCombination = _firmwareManager.IsUpdateForUnstableCombination();
                if (isUnstableCombination && !clickedContinue)
                {
                    tcs.TrySetResult(new ProcessFirmwareUpdateStatus(device, true));
                    return;
                }

                try
                {
                    device = await StartFirmwareUpdateAsync(device);

                    CloseDialogs();
                    tcs.TrySetResult(new ProcessFirmwareUpdateStatus(device, false));
                }
                catch (Exception e)
                {
                    tcs.TrySetException(e);
                }
            };

            // TrySetResult makes a second completion of the task a no-op.
            dialog.LeftButtonClick += (sender, e) =>
            {
                if (isRequiredUpdate)
                {
                    RunOnUiThread(() => AndroidApplication.Adapter.DisconnectDevice(device));
                }

                tcs.TrySetResult(new ProcessFirmwareUpdateStatus(device, true));
            };

            ShowNotification(dialog);

            return await tcs.Task;
        }

        /// <summary>
        /// Runs the update through the firmware manager and shows a progress dialog the user cannot
        /// cancel. It returns the device the manager reports after the update. The dfuMode flag
        /// picks the dialog text.
        /// </summary>
        private async Task<IDevice> StartFirmwareUpdateAsync(IDevice device, bool dfuMode = false)
        {
            _isUpdatingFirmware = true;
            CloseDialogs();
            // Adapter events are unsubscribed and scanning is stopped, so the connect and
            // disconnect events the update causes reach none of this screen's handlers.
            DetachCallbacks();
            AndroidApplication.Adapter.StopScanningForDevices();

            _dialogUpdating = new DialogContinueCancel(Resources.GetStringArray(dfuMode ? Resource.Array.firmware_updating_dfutarg : Resource.Array.firmware_updating))
            {
                HeaderText = Resources.GetString(Resource.String.firmwareUpdating),
                ShowProgressBar = true,
                AutoClose = false,
                NotCancelable = true,
                ProgressIndeterminate = true,
            };

            ShowNotification(_dialogUpdating);

            var progress = new Progress<Tuple<DfuState, DfuProgress>>();
            // Each reported step updates the dialog's progress value and module name.
            progress.ProgressChanged += Progress_ProgressChanged;

            try
            {
                device = await _firmwareManager.StartFirmwareUpdateAsync(progress);
                Log.Info("Device Updated: " + device);
            }
            finally
            {
                // The manager is disposed and the flag cleared whether the update succeeds or
                // throws. The exception still reaches the caller.
                _firmwareManager.Dispose();
                _isUpdatingFirmware = false;
            }

            return device;
        }

        private void Progress_ProgressChanged(object sender, Tuple<DfuState, DfuProgress> e)
        {
            RunOnUiThread(() =>
            {
                // Overall percent = (files done × 100 + current file percent) / total files.
                // Example: index 1, 50% through the file, 2 files gives (100 + 50) / 2 = 75.
                _totalProgress = ((_updateIndex * 100) + e.Item2.ProgressPercent) / _numberOfFiles;
                _dialogUpdating.SetProgress(_totalProgress, _moduleName);
            });
        }

        /// <summary>
        /// True on API levels 21 and 22.
        /// </summary>
        bool IsAndroid5 => Build.VERSION.SdkInt == BuildVersionCodes.Lollipop || Build.VERSION.SdkInt == BuildVersionCodes.LollipopMr1;
        
        /// <summary>
        /// Dismisses the update progress dialog on the UI thread, but only if it exists and is
        /// visible.
        /// </summary>
        private void CloseDialogs()
        {
            RunOnUiThread(() =>
            {
                if (_dialogUpdating != null && _dialogUpdating.IsVisible)
                {
                    _dialogUpdating?.Dismiss();
                }
            });
        }

        /// <summary>
        /// Adapter events are handled only while the activity is in the foreground; OnPause
        /// detaches them again.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            SetToolbarTitle(Resources.GetString(Resource.String.connectToManikin));
            AttachCallbacks();
        }

        /// <summary>
        /// After a 2000 ms wait, opens a new instance of this activity.
        /// </summary>
        private async Task ReloadActivityAfter2Seconds()
        {
            await Task.Delay(2000);

            NavigateToActivity(typeof(ConnectDetailActivity));
        }

        /// <summary>
        /// A failure while unsubscribing is reported rather than thrown.
        /// </summary>
        protected override void OnPause()
        {
            base.OnPause();
            try
            {
                DetachCallbacks();
            }
            catch (Exception exception)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem when pausing the ConnectDetailActivity", exception, this, "DDA1014");
            }
        }

        /// <summary>
        /// Removing a handler that is not subscribed has no effect. That makes this call safe to
        /// run before AttachCallbacks and repeatedly.
        /// </summary>
        private void DetachCallbacks()
        {
            AndroidApplication.Adapter.DeviceConnected -= DeviceConnected;
            AndroidApplication.Adapter.DeviceDisconnected -= DeviceDisconnected;
            AndroidApplication.Adapter.DeviceConnectTimeout -= DeviceConnectTimeout;
            AndroidApplication.Adapter.DeviceDiscovered -= DeviceDiscovered;
            AndroidApplication.Adapter.ScanTimeoutElapsed -= ScanTimeoutElapsed;
        }
    }
}
