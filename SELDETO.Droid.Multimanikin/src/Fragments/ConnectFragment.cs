/*
 * Runs the screen for connecting several manikins at once. It scans for nearby Bluetooth LE
 * devices and lists them through MultiManikinConnectedViewHelper. When a device connects, the code
 * authenticates it, reads its details, offers a firmware update and writes settings to it. Adapter
 * events reach DeviceDiscovered, DeviceConnected, DeviceDisconnected and the timeout handlers only
 * while AttachCallbacks has subscribed them; OnPause, OnDestroy and a running firmware update
 * unsubscribe them again. A one-second timer removes listed devices that discovery has not
 * refreshed for ten seconds. Connected devices are also recorded in the application-wide
 * ConnectedDeviceCollections and ManikinGuidelinesList, and dialog buttons are turned into
 * awaitable results with TaskCompletionSource.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.Fragment.App;
using JsonEvents;
using SELDETO.Droid.Bluetooth.LE;
using SELDETO.Droid.Common;
using SELDETO.Droid.Common.DFU;
using SELDETO.Droid.Common.Fragments;
using SELDETO.Droid.Multimanikin.Helpers;
using SELDETO.PCL;
using SELDETO.PCL.Common;
using SELDETO.PCL.DFU;
using SELDETO.PCL.Forms.Common.Settings;
using SELDETO.PCL.Helpers;
using Zalrevel.Common.PCL;
using Zalrevel.PCL.BLE.Authentication;
using Zalrevel.PCL.BLE.DFU;
using Zalrevel.PCL.Bluetooth.BLE;
using Zalrevel.PCL.Common.Helpers;
using Zalrevel.PCL.Common.JsonEventHub;
using SELDETO.Guidelines;
using SELDETO.PCL.JsonEventHub;
using JsonEventModels = SELDETO.PCL.JsonEventHub.JsonEventModels;

namespace SELDETO.Droid.Multimanikin.Fragments
{
    /// <summary>
    /// Fragment hosted by ConnectDetailActivity; MasterActivity is cast to that type in
    /// OnCreateView, so every later handler relies on that cast having succeeded.
    /// </summary>
    public class ConnectFragment : BaseDetailFragment
    {        
        #region Declarations
        private const string PageString = "PAGE: Connection";
        /// <summary>
        /// Guards writes to the application-wide ConnectedDeviceCollections from the rename handler
        /// and FinishConnectingAsync, which can run concurrently for different devices.
        /// </summary>
        private object _deviceLock = new object();
        /// <summary>
        /// Ticks every 1000 ms to purge devices that have gone quiet; it is started in OnResume,
        /// stopped in OnPause and disposed in OnDestroy.
        /// </summary>
        private readonly System.Timers.Timer _staleCheckTimer = new System.Timers.Timer {Interval = 1000};
        /// <summary>
        /// UTC time each device ID was last discovered; the stale timer removes entries older than
        /// ten seconds, and DeviceConnected drops a device's entry so it is not purged.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, DateTime> _deviceLastSeenTime = new ConcurrentDictionary<Guid, DateTime>();
        /// <summary>
        /// RGB colour for the enabled OK button text.
        /// </summary>
        private static readonly Color SelectedColor = new Color(66, 150, 180);
        private static readonly Color NotSelectedColor = new Color(115, 115, 115);
        /// <summary>
        /// RGB colour for the disabled OK button text, used when no device is connected.
        /// </summary>
        private static readonly Color DisabledColor = new Color(188, 188, 188);
        /// <summary>
        /// Module name of the firmware part currently being flashed, set by
        /// StartedNewFirmwareUpdate and shown beside the progress bar.
        /// </summary>
        private string _moduleName = "";
        private SeldetoServiceHelper _serviceHelper;
        /// <summary>
        /// Total firmware files in the current update; it divides the progress sum, so it starts at
        /// 1 and is replaced by each StartedNewFirmwareUpdate report.
        /// </summary>
        private int _numberOfFiles = 1;
        public BleConstants.BatteryLevel BatteryLevel;
        private MultiManikinConnectedViewHelper _multiManikinConnectedViewHelper;
        /// <summary>
        /// True while this fragment believes a scan is running; SetUIAfterDeviceDisconnected
        /// restarts scanning only when it is false.
        /// </summary>
        private bool _isScanning;
        protected INordicDfu _nordicDfuUpdater;
        /// <summary>
        /// ID of the device being flashed, or Guid.Empty; RemoveDevice skips this ID so the stale
        /// timer cannot drop the device mid-update.
        /// </summary>
        private Guid deviceUpdatingId = Guid.Empty;
        /// <summary>
        /// Non-cancelable progress dialog shown during a firmware update and updated by
        /// Progress_ProgressChanged.
        /// </summary>
        private DialogContinueCancel _dialogUpdating;
        /// <summary>
        /// Set for the duration of StartFirmwareUpgradeAsync so disconnects caused by the update do
        /// not restart scanning.
        /// </summary>
        private bool _isUpdatingFirmware;
        /// <summary>
        /// Set by DisconnectAllDevices; DeviceDisconnected switches to the single-connection screen
        /// once the last device drops and then clears it.
        /// </summary>
        private bool _shouldSwitchToSingleConnectionFragment;
        private bool _finishedDfuWhileInBackground;
        private DialogContinueCancel _retryFirmwareUpdatedialog;
        /// <summary>
        /// JSON passed in the "Data" argument, handed to the view helper and forwarded again as
        /// "My_Data" when the activity is reloaded.
        /// </summary>
        private string stringData;
        private BluetoothStateChangeService bluetoothStateChangeService;
        /// <summary>
        /// One manager is shared by all connections; DeviceConnected points it at each new device
        /// with SetDevice before upgrade checks.
        /// </summary>
        private FirmwareUpgradeManager _firmwareManager;
        /// <summary>
        /// Combined percentage across all firmware files, recomputed on each progress report.
        /// </summary>
        private int _totalProgress;
        private int _updateIndex;
        /// <summary>
        /// Latch so only the first Bluetooth-off notification clears state for this fragment
        /// instance; the shown code never resets it.
        /// </summary>
        private bool _isBluetoothState;
        #endregion
        #region Constructors
        public ConnectFragment() { }

        /// <summary>
        /// Constructor used by the Xamarin runtime when it wraps an existing Java object.
        /// </summary>
        public ConnectFragment(IntPtr javaReference, JniHandleOwnership transfer): base(javaReference, transfer) { }

        /// <summary>
        /// Builds the view, wires the stale timer, the Bluetooth state service and the firmware
        /// manager, and marks the multiple-connection screen as the preferred one. Helper setup has
        /// its own try block, so a failure there shows an error but still returns the inflated
        /// view.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            HasOptionsMenu = true;
            View view = null;
            try
            {
                MasterActivity = (ConnectDetailActivity) Activity;

                // Subscribed here, not in OnResume, so it is added once per view creation;
                // OnDestroy removes it again.
                _staleCheckTimer.Elapsed += _staleTimerElapsed;
                view = inflater.Inflate(Resource.Layout.fragment_connect, container, false);
                
                // Clears the connect-start times so GetTimeTakenToConnect measures only attempts
                // started from this screen.
                MasterActivity.AndroidApplication.TrackConnectedDeviceCollections.Clear();
                MasterActivity.AndroidApplication.IsEditManikinDialogOpened = false;

                bluetoothStateChangeService = new BluetoothStateChangeService(MasterActivity);
                // Removing before adding keeps a single subscription if this code runs again on
                // the same service instance.
                bluetoothStateChangeService.BluetoothStateChange -= BluetoothStateChange;
                bluetoothStateChangeService.BluetoothStateChange += BluetoothStateChange;


                try
                {
                    // The view helper receives this JSON; it is the same value
                    // SwitchToSingleConnectionFragment and ReloadActivityAfter2Seconds carry under
                    // other keys.
                    stringData = Arguments.GetString("Data");
                    _serviceHelper = new SeldetoServiceHelper();
                    _multiManikinConnectedViewHelper = new MultiManikinConnectedViewHelper(MasterActivity, view, stringData);
                    // The same handler is also called directly from the numbering dialog in
                    // CheckManikinNameEndsWithZero.
                    _multiManikinConnectedViewHelper.DeviceNumberEdit += _multiManikinConnectedControllerViewHelper_DeviceNumberEdit;

                    _multiManikinConnectedViewHelper.RedrawGrids();
                }
                catch (Exception ex)
                {
                    ErrorHandling.ShowErrorMessageAndLog("There was a problem initializing the buttons on the connect fragment", ex, MasterActivity, "DDA1004");
                }

                // Log
                Log.Info(PageString, new Dictionary<string, string> { { "Connection Page Type", "Multiple Connection Page" } });
            }
            catch (Exception e)
            {
                // Outer failures are only logged, so the code below still runs and may return a
                // null view.
                Log.Error(nameof(ConnectFragment) + " while " + nameof(OnCreateView), e, "OL20180827");
            }

            // Created outside the try blocks, so the firmware manager exists even when view setup
            // failed.
            _firmwareManager = new FirmwareUpgradeManager();
            _firmwareManager.StartedNewFirmwareUpdate += _firmwareManager_StartedNewFirmwareUpdate;

            // Persists the choice of the multiple-connection screen so later navigation opens this
            // screen.
            Settings.UseMultipleConnectionScreen = true;
            MasterActivity.EnableOptionMenu();

            return view;
        }

        /// <summary>
        /// Reacts to the adapter being switched off by dropping every record of connected devices,
        /// stopping the scan and letting the activity handle the lost connection. States other than
        /// Off are ignored, and so is any Off after the first.
        /// </summary>
        private void BluetoothStateChange(object sender, EventArgs e)
        {
            var args = e as BluetoothStateEventArgs;
            var state= args.bluetoothState;
            if (state == BluetoothState.Off && !_isBluetoothState)
            {
                _isBluetoothState = true;
                // Clears the adapter's own connected-device map as well as the application
                // collections, because no further disconnect events are expected once Bluetooth is
                // off.
                Adapter.Current.ConnectedDevices.Clear();
                MasterActivity.AndroidApplication.ConnectedDeviceCollections.Clear();
                MasterActivity.AndroidApplication.ManikinGuidelinesList.Clear();
                MasterActivity.AndroidApplication.IsConnecting = false;
                StopScanningForDevices();
                MasterActivity.LostConnection(false, false);
            }
        }



        #endregion

        #region Lifecycle
        #region Options Menu
        /// <summary>
        /// Disables the single/multiple switch and the connection item while a connection attempt
        /// is in progress, so the screen cannot be left mid-connect.
        /// </summary>
        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.connect_actionbar_menu, menu);
            if (MasterActivity.AndroidApplication.IsConnecting)
            {
                menu.FindItem(Resource.Id.ButtonManageConnectionSwitchAction_SingleMultiple).SetEnabled(false);
                menu.FindItem(Resource.Id.ActionBarConnectionItem).SetEnabled(false);
            }
            else
            {
                menu.FindItem(Resource.Id.ButtonManageConnectionSwitchAction_SingleMultiple).SetEnabled(true);
                menu.FindItem(Resource.Id.ActionBarConnectionItem).SetEnabled(true);
            }
            base.OnCreateOptionsMenu(menu, inflater);
        }
        /// <summary>
        /// Returning false for the connection item lets normal Android menu processing continue, so
        /// another handler deals with it; the switch item is consumed here.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.ActionBarConnectionItem:
                    return false;
                case Resource.Id.ButtonManageConnectionSwitchAction_SingleMultiple:
                    ShouldSwitchToSingleManikinFragment();
                    return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }
        }
        /// <summary>
        /// With devices still connected, the user must confirm a disconnect first; otherwise the
        /// screen switches at once.
        /// </summary>
        private void ShouldSwitchToSingleManikinFragment()
        {
            if (Adapter.Current.ConnectedDevices.Values.Count > 0)
            {
                ShowUserConfirmationDialog();
            }
            else
            {
                SwitchToSingleConnectionFragment();
            }
        }

        /// <summary>
        /// Continue disconnects every manikin, and the switch happens later in DeviceDisconnected;
        /// Cancel only logs.
        /// </summary>
        private void ShowUserConfirmationDialog()
        {
            var header = SELDETOTranslation.AppResources.Localization.DisconnectManikins;
            var cancelDialogBody = SELDETOTranslation.AppResources.Localization.DisconnectManikinsConfirmation;

            var dialog = new DialogContinueCancel(new[] { cancelDialogBody })
            {
                ShowLeftButton = true,
                ShowRightButton = true,
                HeaderText = header,
                LeftButtonText = SELDETOTranslation.AppResources.Localization.Cancel,
                RightButtonText = SELDETOTranslation.AppResources.Localization.Continue
            };
            dialog.LeftButtonClick += (o, s) =>
            {
                Log.Debug("Cancel Pressed", nameof(ShowUserConfirmationDialog));
            };
            dialog.RightButtonClick += (o, s) =>
            {
                Log.Debug("Ok Pressed", nameof(ShowUserConfirmationDialog));
                DisconnectAllDevices();
            };
            MasterActivity.ShowNotification(dialog);
        }

        /// <summary>
        /// Raises the switch flag before any disconnect so DeviceDisconnected can act when the
        /// count reaches zero. Each device gets its own 500 ms delayed task, and all delays start
        /// together, so the disconnects run at about the same time on thread-pool threads rather
        /// than one after another.
        /// </summary>
        private void DisconnectAllDevices()
        {
            _shouldSwitchToSingleConnectionFragment = true;
            foreach (var connectedDevice in Adapter.Current.ConnectedDevices.Values)
            {
                Task.Delay(500).ContinueWith(t =>
                {
                    connectedDevice.Disconnect();
                });
            }
        }

        /// <summary>
        /// Copies the activity's "My_Data" extra into the "Data" argument that
        /// SingleConnectFragment reads, then replaces this fragment in the tab content area.
        /// </summary>
        private void SwitchToSingleConnectionFragment()
        {
            // Get JSON data from connect view
            var jsonBluetoothDevice = MasterActivity.Intent.GetStringExtra("My_Data");

            var args = new Bundle();
            args.PutString("Data", jsonBluetoothDevice);
            var fragment = new SingleConnectFragment { Arguments = args };
            
            MasterActivity.ReplaceFragment(fragment, Resource.Id.real_tabcontent, false);
        }
        #endregion

        /// <summary>
        /// Writes an edited manikin name to the device's name characteristic, updates the stored
        /// name, then disconnects the device and registers it for reconnection. The method is async
        /// void, so every failure is handled by the catch below, which hides the overlay and shows
        /// a message. First throws if the characteristic list has no DeviceName entry, which also
        /// lands in that catch.
        /// </summary>
        private async void _multiManikinConnectedControllerViewHelper_DeviceNumberEdit(object sender, DeviceCollection currentDeviceT)
        {
            try
            {
                _multiManikinConnectedViewHelper.showOverlay(Theme.OverlayState.UPDATING);

                Log.Info("Action - Name changed", new Dictionary<string, string> { { "e", currentDeviceT.DeviceName } });
                var deviceNameCharacteristic = currentDeviceT.Characteristics
                                                .First(x =>
                                                    x.ID.Equals(SELDETO.PCL.Common.SeldetoConstants.Characteristic.ZalrevelDeviceService.DeviceName));

                // The name is sent as UTF-8 bytes; for example "07" becomes two bytes.
                var data = System.Text.Encoding.UTF8.GetBytes(currentDeviceT.DeviceName);
                var writeEventArgs = await deviceNameCharacteristic.WriteAsync(data);

                if (!string.IsNullOrWhiteSpace(writeEventArgs.Error))
                {
                    // A non-empty error string is turned into an exception so the catch block
                    // reports it and skips the reconnect.
                    throw new Exception(writeEventArgs.Error);
                }

                if (writeEventArgs.Status == 0) // Android GattCallbackStatus.Success == 0
                {
                    // Purges cached manufacturer data so the renamed device is not shown with its
                    // old advertised name.
                    currentDeviceT.Device.Adapter.PurgeManufacturerData(currentDeviceT.Device);
                    lock (_deviceLock)
                    {
                        var macthingDeviceCollection = MasterActivity.AndroidApplication.ConnectedDeviceCollections[currentDeviceT.ID];

                        if (macthingDeviceCollection != null)
                        {
                            macthingDeviceCollection.DeviceName = currentDeviceT.DeviceName;
                            Log.Debug($" Updated mankin name :- {macthingDeviceCollection.DeviceName} ", nameof(_multiManikinConnectedControllerViewHelper_DeviceNumberEdit));
                        }
                    }
                }

                // Runs after any write that reported no error, whatever its status, so the device
                // reconnects and advertises the new name.
                _multiManikinConnectedViewHelper.DisconnectAndRegisterForReConnect(currentDeviceT);
                
                _multiManikinConnectedViewHelper.RedrawGrids();
            }
            catch (Exception ex)
            {
                if (_multiManikinConnectedViewHelper != null)
                {
                    _multiManikinConnectedViewHelper.hideOverlay();
                }
                ErrorHandling.ShowErrorMessageAndLog("There has been an error, could not change name", ex, null, "II1333");
            }
        }

        /// <summary>
        /// Runs on the timer's thread-pool thread. A device seen at 12:00:00 is removed on the
        /// first tick at or after 12:00:10 unless it was rediscovered. Enumerating a
        /// ConcurrentDictionary does not throw when RemoveDevice deletes entries during the loop.
        /// </summary>
        private void _staleTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            foreach (var device in _deviceLastSeenTime.Where(x => (DateTime.UtcNow - x.Value).TotalSeconds >= 10))
            {
                RemoveDevice(device.Key);
            }
        }

        /// <summary>
        /// Removes a device from the available list unless it is connected or being flashed. Its
        /// last-seen entry is also deleted only when the helper already knows it, so an unknown ID
        /// is left in the map and checked again on the next tick.
        /// </summary>
        public void RemoveDevice(Guid guid)
        {
            if (guid.Equals(deviceUpdatingId) || Adapter.Current.ConnectedDevices.ContainsKey(guid))
            {
                return;
            }
            if (_multiManikinConnectedViewHelper.HasDeviceSeenBefore(guid))
            {
                _multiManikinConnectedViewHelper.RemoveFromAvailableDevices(guid);
                _multiManikinConnectedViewHelper.RedrawGrids();
                _deviceLastSeenTime.TryRemove(guid, out var _);
                Log.Debug($"Removed  the device:{guid} and grid refresh", nameof(RemoveDevice));
            }
        }

        /// <summary>
        /// Unhooks the timer before disposing it and detaches adapter events, so no callback
        /// reaches this fragment after destruction. Because the timer field is readonly and now
        /// disposed, this instance cannot restart it.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            try
            {
                MasterActivity.AndroidApplication.IsEditManikinDialogOpened = false;
                if (_staleCheckTimer != null)
                {
                    _staleCheckTimer.Elapsed -= _staleTimerElapsed;
                    _staleCheckTimer.Dispose();
                }
                DetachCallbacks();
                if (_multiManikinConnectedViewHelper != null)
                {
                    _multiManikinConnectedViewHelper.CleanupViews();
                }

            }
            catch (Exception ex)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem cleaning the ConnectFragment", ex, MasterActivity, "CDDA20180828");
            }
        }
        /// <summary>
        /// Stops the purge timer and event handling while the screen is hidden. It calls the
        /// adapter directly rather than StopScanningForDevices, so _isScanning keeps its previous
        /// value.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();
            try
            {
                _staleCheckTimer.Stop();
                DetachCallbacks();

                Adapter.Current.StopScanningForDevices();
            }
            catch (Exception ex)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem when pausing the ConnectDetailActivity", ex, MasterActivity, "DDA1014");
            }
        }

        /// <summary>
        /// Reattaches adapter events before starting the timer and the scan, so discoveries from
        /// the new scan reach DeviceDiscovered. The scan task is not awaited.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            {
                MasterActivity.SetToolbarTitle(SELDETOTranslation.AppResources.Localization.ManageManikins);
                MasterActivity.HideConnectionIcon();

                AttachCallbacks();

                _staleCheckTimer.Start();
                StartScanningForDevices();

                if (_finishedDfuWhileInBackground)
                {
                    // Not awaited; the reload starts about two seconds later.
                    ReloadActivityAfter2Seconds();
                }
            }
        }

        /// <summary>
        /// Detaching first means repeated calls never subscribe a handler twice, which would
        /// otherwise make every event run twice.
        /// </summary>
        private void AttachCallbacks()
        {
            DetachCallbacks();
            Adapter.Current.DeviceConnected += DeviceConnected;
            Adapter.Current.DeviceDisconnected += DeviceDisconnected;
            Adapter.Current.DeviceConnectTimeout += DeviceConnectTimeout;
            Adapter.Current.DeviceDiscovered += DeviceDiscovered;
            Adapter.Current.ScanTimeoutElapsed += ScanTimeoutElapsed;
        }
        #endregion


        #region BleDeviceCallbacks
        /// <summary>
        /// Clearing the flag lets the next disconnect restart scanning.
        /// </summary>
        private void ScanTimeoutElapsed(object sender, EventArgs e)
        {
            _isScanning = false;
            Adapter.Current.StopScanningForDevices();
        }

        /// <summary>
        /// Only the exact message "Connection timeout" is handled; any other error message is
        /// ignored here. The overlay is hidden on the UI thread, then a one-button statement dialog
        /// names the device.
        /// </summary>
        private void DeviceConnectTimeout(object sender, DeviceConnectionEventArgs e)
        {
            if (e.ErrorMessage == "Connection timeout")
            {
                MasterActivity.RunOnUiThread(() =>
                {
                    if (_multiManikinConnectedViewHelper != null)
                    {
                        _multiManikinConnectedViewHelper.hideOverlay();
                    }
                });
                
                    var dialog = new DialogContinueCancel(new[]
                    {
                        SELDETOTranslation.AppResources.Localization.FaliledToConnect
                    })
                {
                    ShowHeader = true,
                    HeaderText = e.Device.DisplayName,
                    ShowLeftButton = false,
                    ShowRightButton = false,
                    ShowMiddleButton = true,
                    MiddleButtonText = SELDETOTranslation.AppResources.Localization.Ok,
                    IsStatement = true,
                };
                MasterActivity.ShowNotification(dialog);
                Log.Info("Connection attempt timed out:", new Dictionary<string, string>
                {
                    {"Device", $"{e.Device.ID}({e.Device.Name})" }
                });
            }
        }

        /// <summary>
        /// Refreshes the UI for the lost device first, then completes a pending switch to the
        /// single-connection screen once no adapter connections remain.
        /// </summary>
        private void DeviceDisconnected(object sender, DeviceConnectionEventArgs e)
        {
            SetUIAfterDeviceDisconnected(e.Device);
            if (Adapter.Current.ConnectedDevices.Values.Count == 0 && _shouldSwitchToSingleConnectionFragment)
            {
                SwitchToSingleConnectionFragment();
                _shouldSwitchToSingleConnectionFragment = false;
            }
        }

        /// <summary>
        /// Clears the connecting state, drops the device's guidelines, marks it disconnected in the
        /// grid and restarts scanning unless a scan or firmware update is running. The OK button is
        /// enabled only while the adapter still reports a connected device. Failures are shown, and
        /// the disconnect is always logged.
        /// </summary>
        private void SetUIAfterDeviceDisconnected(IDevice device)
        {
            try
            {
                MasterActivity.AndroidApplication.IsConnecting = false;
                MasterActivity.EnableOptionMenu();

                // A minimal collection holding only the device is enough for the helper to find
                // the entry by its device ID.
                var lostConnectionDeviceCollection = new DeviceCollection
                {
                    Device = device
                };

                MasterActivity.AndroidApplication.ManikinGuidelinesList.Remove(lostConnectionDeviceCollection.Device.ID);
                _multiManikinConnectedViewHelper.SetDeviceAsDisconnected(lostConnectionDeviceCollection);

                if (!_isScanning && !_isUpdatingFirmware)
                {
                    // Not awaited; the continuation only writes a console line once the scan call
                    // finishes.
                    StartScanningForDevices().ContinueWith(x => { Console.WriteLine("Scan started after disconnect"); });
                }

                if (Adapter.Current.ConnectedDevices.Values.Count == 0)
                {
                    MasterActivity.RunOnUiThread(() =>
                    {
                        if (_multiManikinConnectedViewHelper.OkButton != null)
                        {
                            _multiManikinConnectedViewHelper.OkButton.Enabled = false;
                            _multiManikinConnectedViewHelper.OkButton.SetTextColor(DisabledColor);
                        }
                    });
                }
                else if(Adapter.Current.ConnectedDevices.Values.Count> 0)
                {
                    MasterActivity.RunOnUiThread(() =>
                   {
                       _multiManikinConnectedViewHelper.OkButton.Enabled = true;
                       _multiManikinConnectedViewHelper.OkButton.SetTextColor(SelectedColor);
                   });
                }
                Log.Debug($"DISCONNECTED FROM {device.Name}", nameof(SetUIAfterDeviceDisconnected));
            }
            catch (Exception e)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem disconnecting device", e, null, "II61124");
            }
            finally
            {
                Log.Info("device_disconnected", new Dictionary<string, string> { { "device_Id", device.ID.ToString() } });
            }
        }
        /// <summary>
        /// Handles each new connection. Devices in bootloader mode, with an invalid main CPU state
        /// or a corrupt module are offered a firmware update and are never added as connected.
        /// Other devices are checked against the connection limit, authenticated and read for
        /// firmware, serial number and battery, then finished by FinishConnectingAsync. The method
        /// is async void; the outer catch logs failures and the finally block always hides the
        /// overlay.
        /// </summary>
        private async void DeviceConnected(object sender, DeviceConnectionEventArgs e)
        {
            try
            {
                // The country is used only when country-specific firmware is enabled; for example,
                // with that setting off the upgrade check receives Country.None.
                var country = Settings.CountrySpecificFirmwareChange ? MasterActivity.AndroidApplication.Country : Country.None;
                UpgradeStatus upgradeStatus = new UpgradeStatus();
                var deviceId = e.Device.ID;
                Log.Debug("Connected to new device: " + e.Device.DisplayName, nameof(DeviceConnected));
                // A connected device must not be purged by the stale timer, so its last-seen entry
                // is dropped.
                _deviceLastSeenTime.TryRemove(deviceId, out _);

                var characteristics = await _serviceHelper.FindAndAddServicesAndCharacteristicsAsync(e.Device);
                // Must run before IsUpdateAvailable or StartFirmwareUpdateAsync, which act on the
                // device set here.
                _firmwareManager.SetDevice(e.Device, country);

                MasterActivity.AndroidApplication.IsConnecting = false;

                var seldetoDevice = new SeldetoDevice(e.Device);
                // The checks short-circuit, so the awaited CPU-state read and the module check run
                // only when the earlier checks are false.
                if (e.Device.isBootloaderMode || await e.Device.isResusciMainCpuStateInvalid || await seldetoDevice.isResusciModuleCorruptAsync())
                {
                    // A device in bootloader mode is not authenticated before the update prompt;
                    // the other two faulty states are.
                    if (!e.Device.isBootloaderMode)
                    {
                        await seldetoDevice.AuthenticateAsync();
                    }

                    try
                    {
                        Log.Info("Device in bootloader mode. Found Services: " + e.Device.Services.Count, null, nameof(DeviceConnected));
                    
                        var status = await CheckForFirmwareUpdate(e.Device);
                        if (status.IsUpdateCanceledByUser)
                        {
                            // On Not now, the dialog handler has already disconnected a device
                            // still in a faulty state.
                            return;
                        }

                        // With no returned device and no live connection, there will be nothing to
                        // disconnect, so the UI is reset directly.
                        if (status.Device == null && !Adapter.Current.isDeviceConnected(e.Device.Address))
                        {
                            SetUIAfterDeviceDisconnected(e.Device);
                            return;
                        }
                      
                        (status.Device ?? e.Device).Disconnect();
                        return;
                    }
                    catch (Exception ex)
                    {
                        // Either the UI is reset for an already lost device or the live one is
                        // disconnected, so the disconnect handler cleans up.
                        if (!Adapter.Current.isDeviceConnected(e.Device.Address))
                        {
                            SetUIAfterDeviceDisconnected(e.Device);
                        }
                        else
                        {
                            e.Device.Disconnect();
                        }

                        ErrorHandling.ShowErrorMessageAndLog(ex.Message, ex, MasterActivity, "IT1003");
                        return;
                    }
                }
                else
                {
                    DeviceCollection devColl = null;
                    var existingFirmwareVersion = "";
                    try
                    {
                        // Counts entries marked CONNECTED in the application collection. For
                        // example, with a limit of 6 and six already connected, the seventh device
                        // is removed from the list and disconnected.
                        if (MasterActivity.AndroidApplication.ConnectedDeviceCollections.Values.Count(x => x.ConnectionState == Theme.ConnectionState.CONNECTED) >= Theme.MaxConnections)
                        {
                            Log.Debug("Too many connected devices, disconnecting", nameof(DeviceConnected));
                            RemoveDevice(e.Device.ID);
                            DisconnectDevice(this, new DeviceCollection { Device = e.Device });
                            return;
                        }

                        // Returns null only when the device has no manufacturer data or building
                        // the collection throws.
                        devColl = AddDeviceCollection(e.Device);
                        if (devColl == null)
                        {
                            await devColl.Disconnect(MasterActivity, _multiManikinConnectedViewHelper, e.Device);
                            return;
                        }

                        //get the device services
                        Log.Info("Instructor : Find and add services.", new Dictionary<string, string> { { "device name", e.Device.Name } });
                        devColl.Characteristics = characteristics;

                        // Authentication must succeed before the information characteristics are
                        // read; a failure here propagates out of this try block.
                        await new SeldetoDevice(devColl.Device).AuthenticateAsync();
                        try
                        {
                            // An empty firmware string skips the upgrade check, so
                            // NewFirmwareUpgradeAvailable stays at its default.
                            devColl.FirmwareVersion = await GetFirmwareRevisionString(devColl);

                            devColl.SerialNumber = await GetSerialNumberString(devColl);

                            Log.Debug("Device Connected-Manikin version:", devColl.FirmwareVersion);
                            if (!string.IsNullOrWhiteSpace(devColl.FirmwareVersion))
                            {
                                upgradeStatus = await _firmwareManager.IsUpdateAvailable(country);
                                devColl.NewFirmwareUpgradeAvailable = upgradeStatus.UpgradeAvailable;
                            }
                            // Only a Low reading sets the flag; Unknown and other levels leave it
                            // false.
                            devColl.LowBattery = await GetBatteryLevel(devColl) == BleConstants.BatteryLevel.Low;
                        }
                        catch (Exception)
                        {
                            // A device whose details could not be read is disconnected if still
                            // connected, and the user sees a failed-to-connect dialog.
                            var containsKey = Adapter.Current.ConnectedDevices.ContainsKey(devColl.ID);
                            if (containsKey)
                            {
                                await devColl.Disconnect(MasterActivity, _multiManikinConnectedViewHelper, null);
                            }
                            Log.Info("Device can't Authenticate further since we are facing some issue while fetching FirmwareVersion,SerialNumber and LowBattery details", new Dictionary<string, string> { { "devColl name", e.Device.DisplayName } });
                            var dialog = new DialogContinueCancel(new[]
                                {
                                    SELDETOTranslation.AppResources.Localization.FaliledToConnect
                                })
                            {
                                ShowLeftButton = false,
                                ShowHeader = true,
                                ShowRightButton = false,
                                ShowMiddleButton = true,
                                HeaderText = e.Device.DisplayName,
                                MiddleButtonText = SELDETOTranslation.AppResources.Localization.Ok,
                                IsStatement = true,
                            };
                            MasterActivity.ShowNotification(dialog);
                            return;
                        }
                        finally
                        {
                            Log.Info("Final block -> Device fetching details :- FirmwareVersion,SerialNumber and LowBattery", new Dictionary<string, string> { { "devColl name", e.Device.DisplayName } });
                        }


                        Log.Info("connect_detail.authenticate_start");
                        // Built before FinishConnectingAsync removes the tracking entry, so the
                        // time-to-connect value here is still available.
                        var cpr_event = await ManikinConnectEvent.GetManikinConnectedInfo(e.Device, GetManikinData(devColl, seldetoDevice));
                        if (cpr_event != null)
                        {
                            await EventHubHandler.LogEvents(cpr_event);
                        }

                        await FinishConnectingAsync(devColl, upgradeStatus);
                        Log.Info("connect_detail.authenticate_done");

                        Log.Info("Finally the Instructor device connected", new Dictionary<string, string>
                        {
                            { "device name", e.Device.Name },
                            { "Serial Number", devColl.SerialNumber },
                            { "Firmware revision", devColl.FirmwareVersion }
                        });
                    }
                    catch (ZalrevelException ex)
                    {
                        if (_multiManikinConnectedViewHelper != null)
                        {
                            _multiManikinConnectedViewHelper.hideOverlay();
                        }
                        // A device stays connected only for session ID "QP7051" when the message
                        // does not contain "vital"; every other ZalrevelException disconnects it.
                        if (ex.sessionID != "QP7051" || ex._message.Contains("vital"))
                        {
                            _multiManikinConnectedViewHelper.Connecting = false;
                            await devColl.Disconnect(MasterActivity, _multiManikinConnectedViewHelper, null);
                        }

                        ErrorHandling.ShowErrorMessageAndLog("The application had a problem connecting the device. existingFirmwareVersion=" + existingFirmwareVersion, ex, MasterActivity, "QM7051");
                    }
                }

                MasterActivity.RunOnUiThread(() =>
                {
                    // The button is enabled only while the fragment is visible.
                    if (_multiManikinConnectedViewHelper.OkButton != null && IsVisible)
                    {
                        _multiManikinConnectedViewHelper.OkButton.Enabled = true;
                        _multiManikinConnectedViewHelper.OkButton.SetTextColor(SelectedColor);
                    }
                });
            }
            catch (Exception ex)
            {
                Log.Error("Connected event failed", ex, "CNCT010101");
            }
            finally
            {
                if (_multiManikinConnectedViewHelper != null)
                {
                    _multiManikinConnectedViewHelper.hideOverlay();
                }
            }
        }

        /// <summary>
        /// Bundles the serial number, firmware version, connect duration in whole milliseconds and
        /// the 15:2 compression support flag for the connect event.
        /// </summary>
        private JsonEventModels.ManikinData GetManikinData(DeviceCollection devColl, SeldetoDevice device)
        {
            var manikinData = new JsonEventModels.ManikinData()
            {
                DeviceSerialNumber = devColl.SerialNumber,
                FirmwareVersion = devColl.FirmwareVersion,
                TimeToConnect = Convert.ToInt64(GetTimeTakenToConnect(devColl.ID)),
                Supports15to2Compression = device.Supports15CompressionsMode
            };
            return manikinData;
        }

        #region DFUMethods
        /// <summary>
        /// Each new firmware file resets the values the progress formula uses, so progress is
        /// reported across all files.
        /// </summary>
        private void _firmwareManager_StartedNewFirmwareUpdate(object sender, UpdateInfo status)
        {
            _numberOfFiles = status.TotalFiles;
            _updateIndex = status.UpdateIndex;
            _moduleName = status.ModuleName;
        }

        /// <summary>
        /// Records the device as connected, moves it from the available grid to the connected grid
        /// and clears its connect-start entry. If an upgrade is available it offers the update;
        /// accepting disconnects the updated device and skips the rest. Otherwise it checks for a
        /// default name, writes settings to the device and stores the returned guidelines.
        /// </summary>
        private async Task FinishConnectingAsync(DeviceCollection deviceCollection, UpgradeStatus upgradeStatus)
        {
            try
            {
                Log.Info("Instructor device connected", new Dictionary<string, string> {
                    { "Connection Page Type", "Multiple Connection Page"},
                    { "device name", deviceCollection.Device.DisplayName },
                    { "Serial Number", deviceCollection.SerialNumber },
                    { "Firmware revision",deviceCollection.FirmwareVersion },
                    { "NewFirmwareUpgradeAvailable",deviceCollection.NewFirmwareUpgradeAvailable.ToString()},
                    { "Manikin Type", deviceCollection.Device.ManufacturerData.DeviceType.ToString()},
                    { "TimeToConnectMS", GetTimeTakenToConnect(deviceCollection.ID).ToString()} 
                });
                // The lock and the ContainsKey check keep the first stored collection for an ID; a
                // later one is not written over it.
                lock (_deviceLock)
                {
                    if (!MasterActivity.AndroidApplication.ConnectedDeviceCollections.ContainsKey(deviceCollection.ID))
                    {
                        MasterActivity.AndroidApplication.ConnectedDeviceCollections[deviceCollection.ID] = deviceCollection;
                    }
                }
                _multiManikinConnectedViewHelper.RemoveFromAvailableDevices(deviceCollection.ID);
                _multiManikinConnectedViewHelper.AddConnectedDevice(deviceCollection);
                if (_multiManikinConnectedViewHelper != null)
                {
                    _multiManikinConnectedViewHelper.RedrawGrids();
                }
                // After this, GetTimeTakenToConnect returns 0 for this device.
                MasterActivity.AndroidApplication.TrackConnectedDeviceCollections.TryRemove(deviceCollection.ID, out _);

                if (upgradeStatus.UpgradeAvailable)
                {
                    try
                    {
                        Log.Info("Finished connecting->Checking firmware version", new Dictionary<string, string> { { "devColl name", deviceCollection.DeviceName } });
                        // An exception from the update path disconnects the device or resets its
                        // UI, and then leaves the method.
                        var status = await CheckForFirmwareUpdate(deviceCollection.Device, upgradeStatus);
                        if (!status.IsUpdateCanceledByUser)
                        {
                            // After a successful update the updated device is disconnected, and
                            // the name check and settings write below do not run for this
                            // connection.
                            status.Device.Disconnect();
                            return;
                        }
                    }
                    catch (Exception ex)
                    {
                        if (!Adapter.Current.isDeviceConnected(deviceCollection.Device.Address))
                        {
                            SetUIAfterDeviceDisconnected(deviceCollection.Device);
                        }
                        else
                        {
                            deviceCollection.Device.Disconnect();
                        }

                        ErrorHandling.ShowErrorMessageAndLog(ex.Message, ex, MasterActivity, "IT1002");
                        return;
                    }
                }
                CheckManikinNameEndsWithZero(deviceCollection);

                // Returns the device's guidelines, which are stored under its ID so that
                // disconnect and Bluetooth-off handling can remove them.
                Guidelines.Guidelines ec = await SettingsManager
                    .WriteSettingsToDeviceAsync(deviceCollection.Device, Settings.Use5PreVents, Settings.EnableAudio,
                    true, false, false, false);

                MasterActivity.AndroidApplication.ManikinGuidelinesList.Add(deviceCollection.Device.ID, ec);

                MasterActivity.EnableOptionMenu();
            }
            catch (Exception ex)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem in FinishConnecting function", ex, null, "IT1002212");
            }
        }

        /// <summary>
        /// Fires only when the advertised name is exactly "00" or the display name is exactly "0".
        /// It then pauses scanning and offers the user a number for the manikin. Every way out of
        /// the dialogs restarts scanning and clears IsEditManikinDialogOpened.
        /// </summary>
        private void CheckManikinNameEndsWithZero(DeviceCollection deviceCollection)
        {
            if (deviceCollection.Device.Name.Equals("00") || deviceCollection.DeviceName.Equals("0"))
            {
                Log.Info("Finished connecting-> Ready to open Edit Manikinname", new Dictionary<string, string> { { "devColl name", deviceCollection.DeviceName } });
                // Scanning stops while the dialog is open so new discoveries do not change the
                // grid behind it.
                StopScanningForDevices();
                MasterActivity.AndroidApplication.IsEditManikinDialogOpened = true;

                var dialog = new DialogContinueCancel(new[]
                {
                    SELDETOTranslation.AppResources.Localization.NewManikinConnected + "\n\n" +
                    SELDETOTranslation.AppResources.Localization.EasyIdentificationNumber + "\n\n" +
                    SELDETOTranslation.AppResources.Localization.LabelYourManikin
                })
                {
                    ShowLeftButton = true,
                    ShowRightButton = true,
                    HeaderText = SELDETOTranslation.AppResources.Localization.Congratulations,
                    LeftButtonText = SELDETOTranslation.AppResources.Localization.Cancel,
                    RightButtonText = SELDETOTranslation.AppResources.Localization.Ok
                };

                dialog.LeftButtonClick += async (o, b) =>
                {
                    MasterActivity.AndroidApplication.IsEditManikinDialogOpened = false;
                    await StartScanningForDevices();
                };
                dialog.RightButtonClick += (o, b) =>
                {
                    // TryParse leaves number at 0 when the advertised name is not numeric, so the
                    // numbering dialog starts at 0.
                    int.TryParse(deviceCollection.Device.ManufacturerData.DeviceName, out var number);
                    var dialog = new DialogNumberManikin(number, deviceCollection)
                    {
                        ShowLeftButton = true,
                        ShowMiddleButton = false,
                        ShowRightButton = true,
                        LeftButtonText = SELDETOTranslation.AppResources.Localization.DoThisLater,
                        MiddleButtonText = "",
                        RightButtonText = SELDETOTranslation.AppResources.Localization.Ok,
                        IsStatement = false,
                        ShowHeader = true,
                        HeaderText = SELDETOTranslation.AppResources.Localization.NumberManikin
                    };
                    dialog.RightButtonClick += async (senderBtn, retry) =>
                    {
                        if (deviceCollection.Device.ManufacturerData.IsResusciManikin)
                        {
                            deviceCollection.DeviceName = dialog.GetResusciManikinName();
                            deviceCollection.Device.ManufacturerData.DeviceName = deviceCollection.DeviceName;
                        }
                        else
                        {
                            var newNumber = dialog.GetNumber();
                            // The "00" format pads to two digits; for example 7 becomes "07" and
                            // 12 stays "12".
                            deviceCollection.DeviceName = newNumber.ToString("00");
                            deviceCollection.Device.ManufacturerData.DeviceName = deviceCollection.DeviceName;
                        }
                        // Called directly rather than through the helper event; because it is
                        // async void, scanning restarts without waiting for the name write to
                        // finish.
                        _multiManikinConnectedControllerViewHelper_DeviceNumberEdit(this, deviceCollection);

                        await StartScanningForDevices();

                        dialog.ClearCompression();
                        MasterActivity.AndroidApplication.IsEditManikinDialogOpened = false;
                    };
                    dialog.LeftButtonClick += async (s, e) =>
                    {
                        await StartScanningForDevices();
                        dialog.ClearCompression();
                        MasterActivity.AndroidApplication.IsEditManikinDialogOpened = false;
                    };
                    MasterActivity.ShowNotification(dialog);
                };
                MasterActivity.ShowNotification(dialog);
            }
        }

        /// <summary>
        /// Shows an update prompt whose text names the faulty state, or a plain update notice for a
        /// healthy device, and waits for the user's choice through a TaskCompletionSource. Update
        /// returns the device produced by the update, or the update's exception. Not now, hidden
        /// when an update is forced, disconnects a still-faulty device and returns a status marked
        /// as canceled by the user.
        /// </summary>
        private async Task<ProcessFirmwareUpdateStatus> CheckForFirmwareUpdate(IDevice device)
        {
            var tcs = new TaskCompletionSource<ProcessFirmwareUpdateStatus>();

            var updateText = "";
            if (device.isBootloaderMode)
            {
                updateText = "Device is in bootloader mode";
            }
            else if (await device.isResusciMainCpuStateInvalid)
            {
                updateText = "Device Main module is in invalid mode";
            }
            else if(await new SeldetoDevice(device).isResusciModuleCorruptAsync())
            {
                updateText = "Device module is in invalid mode";
            }
            else
            {
                updateText = SELDETOTranslation.AppResources.Localization.UpdateAvailableForManikin;
            }

            // Format gets a string that is already fully built and no arguments, so it returns the
            // same text unchanged.
            var alertText = string.Format(device.DisplayName + "\n\n" + updateText + "\n\n" + SELDETOTranslation.AppResources.Localization.UpdateTakeFewMinutes);

            var dialog = new DialogContinueCancel(new[] { alertText})
            {
                IsHideRuler = true,
                IsSetButtonBackground = true,
                ShowLeftButton = !await _firmwareManager.IsForceUpdateRequired(),
                ShowRightButton = true,
                HeaderText = SELDETOTranslation.AppResources.Localization.Update,
                LeftButtonText = SELDETOTranslation.AppResources.Localization.Notnow,
                RightButtonText = SELDETOTranslation.AppResources.Localization.Update
            };

            dialog.RightButtonClick += async (o, b) =>
            {
                try
                {
                    var newDevice = await StartFirmwareUpgradeAsync(device);
                    tcs.SetResult(new ProcessFirmwareUpdateStatus(newDevice));
                }
                catch (Exception e)
                {
                    // TrySetException passes the update failure to the awaiting caller, which
                    // handles it in its own catch.
                    tcs.TrySetException(e);
                }
            };
            dialog.LeftButtonClick += async (sender, eventArgs) =>
            {
                if (device.isBootloaderMode || await device.isResusciMainCpuStateInvalid || await new SeldetoDevice(device).isResusciModuleCorruptAsync())
                {
                    device.Disconnect();
                }
                tcs.SetResult(new ProcessFirmwareUpdateStatus(device, true));
            };
            MasterActivity.ShowNotification(dialog);

            return await tcs.Task;
        }

        /// <summary>
        /// Offers a country-specific update using the manager's message. When the default firmware
        /// is to be updated, it falls back to the general prompt instead. Never turns off
        /// country-specific firmware changes and reports the choice as canceled by the user.
        /// </summary>
        private async Task<ProcessFirmwareUpdateStatus> CheckForFirmwareUpdate(IDevice device, UpgradeStatus upgradeStatus)
        {
            if (upgradeStatus.UpgradeAvailable && upgradeStatus.UpgradeDefaultFirmware)
            {
                return await CheckForFirmwareUpdate(device);
            }
            var tcs = new TaskCompletionSource<ProcessFirmwareUpdateStatus>();

            var alertText = string.Format(device.DisplayName + "\n\n" + upgradeStatus.UpgradeMessage + "\n\n" + SELDETOTranslation.AppResources.Localization.UpdateTakeFewMinutes);

            var dialog = new DialogContinueCancel(new[] { alertText })
            {
                IsHideRuler = true,
                IsSetButtonBackground = true,
                ShowLeftButton = !await _firmwareManager.IsForceUpdateRequired(),
                ShowRightButton = true,
                ShowMiddleButton = true,
                HeaderText = SELDETOTranslation.AppResources.Localization.Update,
                LeftButtonText = SELDETOTranslation.AppResources.Localization.Notnow,
                RightButtonText = SELDETOTranslation.AppResources.Localization.Update,
                MiddleButtonText = SELDETOTranslation.AppResources.Localization.Never
            };

            dialog.RightButtonClick += async (o, b) =>
            {
                try
                {
                    var newDevice = await StartFirmwareUpgradeAsync(device);
                    tcs.SetResult(new ProcessFirmwareUpdateStatus(newDevice));
                }
                catch (Exception e)
                {
                    tcs.TrySetException(e);
                }
            };
            dialog.LeftButtonClick += async (sender, eventArgs) =>
            {
                if (device.isBootloaderMode || await device.isResusciMainCpuStateInvalid || await new SeldetoDevice(device).isResusciModuleCorruptAsync())
                {
                    device.Disconnect();
                }
                tcs.SetResult(new ProcessFirmwareUpdateStatus(device, true));
            };
            dialog.MiddleButtonClick += async (sender, eventargs) =>
              {
                  Settings.CountrySpecificFirmwareChange = false;
                  tcs.SetResult(new ProcessFirmwareUpdateStatus(device, true));
              };

            MasterActivity.ShowNotification(dialog);

            return await tcs.Task;
        }

        /// <summary>
        /// Flashes the device currently set on the firmware manager while showing progress, then
        /// logs the result to the event hub. Scanning stops and adapter callbacks are detached for
        /// the whole update, so connects and disconnects caused by flashing do not go through the
        /// normal handlers. The success and failure paths both close the dialog, reattach
        /// callbacks, dispose the manager and clear the flags before returning or rethrowing.
        /// </summary>
        private async Task<IDevice> StartFirmwareUpgradeAsync(IDevice device)
        {
            StopScanningForDevices();
            _isUpdatingFirmware = true;
            CloseDialogs();
            _dialogUpdating = new DialogContinueCancel(new[] { SELDETOTranslation.AppResources.Localization.DontExitWhileUpdating })
            {
                IsHideRuler = true,
                HeaderText = SELDETOTranslation.AppResources.Localization.Updating,
                ShowProgressBar = true,
                AutoClose = false,
                NotCancelable = true,
                ProgressIndeterminate = true
            };
            MasterActivity.ShowNotification(_dialogUpdating);

            // Progress<T> raises ProgressChanged on the SynchronizationContext captured here, if
            // there is one.
            var progress = new Progress<Tuple<DfuState, DfuProgress>>();
            progress.ProgressChanged += Progress_ProgressChanged;

            // Stops RemoveDevice from purging this device while it reboots during the update.
            deviceUpdatingId = device.ID;

            DetachCallbacks();

            var currentFirmwareVersion = await device.GetFirmwareRevisionStringAsync();
            // An unparseable version string falls back to an empty Version, which is logged as
            // "0.0".
            Version installedFirmwareVersion = Version.TryParse(currentFirmwareVersion, out var parsedFirmwareVersion) ? parsedFirmwareVersion : new Version();

            try
            {
                var updatedDevice = await _firmwareManager.StartFirmwareUpdateAsync(progress);
                var events = DfuEventData.GetDfuEventData(installedFirmwareVersion.ToString(), 
                    _firmwareManager.LatestFirmwareVersion, _firmwareManager.ModuleName, 
                    device.ConnectId.ToString(),_firmwareManager.DfuId.ToString(),  true);
                await EventHubHandler.LogEvents(events);
                deviceUpdatingId = Guid.Empty;
                CloseDialogs();
                AttachCallbacks();
                Log.Debug("Device Updated: " + updatedDevice, nameof(StartFirmwareUpgradeAsync));
                _firmwareManager.Dispose();
                _isUpdatingFirmware = false;
                return updatedDevice;
            }
            catch (Exception ex)
            {
                var events = DfuEventData.GetDfuEventData(installedFirmwareVersion.ToString(), 
                    _firmwareManager.LatestFirmwareVersion, _firmwareManager.ModuleName, 
                    device.ConnectId.ToString(), _firmwareManager.DfuId.ToString(), false);
                await EventHubHandler.LogEvents(events);
                deviceUpdatingId = Guid.Empty;
                CloseDialogs();
                AttachCallbacks();
                _firmwareManager.Dispose();
                _isUpdatingFirmware = false;
                throw ex;
            }
        }

        private void Progress_ProgressChanged(object sender, Tuple<DfuState, DfuProgress> e)
        {
            // Integer percentage across files: with 3 files, file index 1 at 50 % gives (100 + 50)
            // / 3 = 50.
            _totalProgress = (_updateIndex * 100 + e.Item2.ProgressPercent) / _numberOfFiles;
            _dialogUpdating.SetProgress(_totalProgress, _moduleName);
        }
        #endregion

        /// <summary>
        /// Reads the battery characteristic and converts its bytes into a level. Unknown is
        /// returned when no characteristics were found, when the battery characteristic is missing
        /// or when the read returns null.
        /// </summary>
        private async Task<BleConstants.BatteryLevel> GetBatteryLevel(DeviceCollection device)
        {
            if (device.Characteristics == null)
            {
                return BleConstants.BatteryLevel.Unknown;
            }

            var batteryLevelCharacteristic = device.Characteristics.FirstOrDefault(x =>
                x.ID.Equals(BleConstants.Characteristic.BatteryService.BatteryLevel));

            if (batteryLevelCharacteristic == null)
            {
                return BleConstants.BatteryLevel.Unknown;
            }
            var response = await batteryLevelCharacteristic.StartReadAsync();
            if (response == null)
            {
                return BleConstants.BatteryLevel.Unknown;
            }

            Log.Info("Battery Level Read", new Dictionary<string, string> { { "Battery Level Read", " Done" } });

            return ByteParser.BatteryService.GetBatteryStatus(device.Device, response.Characteristic.Value);
        }
        #endregion

        #region DeviceUtils

        /// <summary>
        /// Returns an empty string when the characteristic list or the firmware revision
        /// characteristic is missing, which makes DeviceConnected skip the upgrade check.
        /// </summary>
        private async Task<string> GetFirmwareRevisionString(DeviceCollection device)
        {
            if (device.Characteristics == null)
            {
                return string.Empty;
            }
            var firmwareRevisionStringCharacteristic = device.Characteristics.FirstOrDefault(x =>
                x.ID.Equals(BleConstants.Characteristic.DeviceInformation.FirmwareRevisionString));
            if (firmwareRevisionStringCharacteristic == null)
            {
                return string.Empty;
            }
            var response = await firmwareRevisionStringCharacteristic.StartReadAsync();
            Log.Info("Firmware Revision Read", new Dictionary<string, string> { { "Firmware Revision", response.Characteristic.StringValue } });
            return response.Characteristic.StringValue;
        }

        /// <summary>
        /// Returns an empty string when no serial number characteristic is available; otherwise the
        /// device's string value is returned as read.
        /// </summary>
        private async Task<string> GetSerialNumberString(DeviceCollection device)
        {
            if (device.Characteristics == null)
            {
                return string.Empty;
            }
            var serialNumberStringCharacteristic = device.Characteristics.FirstOrDefault(x =>
                x.ID.Equals(BleConstants.Characteristic.DeviceInformation.SerialNumberString));
            if (serialNumberStringCharacteristic == null)
            {
                return string.Empty;
            }
            var response = await serialNumberStringCharacteristic.StartReadAsync();
            Log.Debug("Device Serial Number: " + response.Characteristic.StringValue, nameof(GetSerialNumberString));
            return response.Characteristic.StringValue;
        }
        #endregion

        #region DeviceManagement
        /// <summary>
        /// Wraps a newly connected device as CONNECTED with its display name. Null is returned for
        /// a device without manufacturer data and when an error occurs.
        /// </summary>
        private DeviceCollection AddDeviceCollection(IDevice device)
        {
            Log.Debug("Adding connected device.", nameof(AddDeviceCollection));
            try
            {
                if (device.ManufacturerData == null)
                {
                    return null;
                }

                var collection = new DeviceCollection
                {
                    Device = device,
                    DeviceName = device.DisplayName,
                    ConnectionState = Theme.ConnectionState.CONNECTED
                };
                return collection;
            }
            catch (Exception e)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem adding device collection", e, MasterActivity, "II6111");
                return null;
            }
        }

        /// <summary>
        /// Disconnects through the adapter; the sender argument is not used.
        /// </summary>
        private void DisconnectDevice(object sender, DeviceCollection e)
        {
            Log.Debug("Disconnecting device.", nameof(DisconnectDevice));
            Adapter.Current.DisconnectDevice(e.Device);
        }


        /// <summary>
        /// Devices named "DfuTarg" are listed even without manufacturer data, so a device left in
        /// update mode can still be chosen. Other devices are listed only when not connecting, with
        /// RSSI from -80 to -1 dBm, a sensor or Resusci flag and an operational flag. Each one that
        /// passes refreshes its last-seen time and is added only once.
        /// </summary>
        private void DeviceDiscovered(object sender, DeviceDiscoveredEventArgs e)
        {
            try
            {
                if (e.Device.Name == "DfuTarg")
                {
                     _deviceLastSeenTime[e.Device.ID] = DateTime.UtcNow;
                    // Only the first sighting adds the device and redraws the grid; later
                    // sightings just refresh the time above.
                    if (!_multiManikinConnectedViewHelper.HasDeviceSeenBefore(e.Device.ID, e.Device.Name))
                    {
                        DeviceCollection dev = new DeviceCollection() {
                            Device = e.Device,
                            DeviceName = e.Device.DisplayName,
                            ConnectionState = Theme.ConnectionState.NOT_CONNECTED
                        };
                        _multiManikinConnectedViewHelper.AddAvailableDevice(dev);
                        _multiManikinConnectedViewHelper.RedrawGrids();
                    }
                }
                
                if(e.Device.ManufacturerData == null)
                {
                        return;
                }

                // While a connection is in progress, no new devices are added so the grid stays
                // stable.
                if (_multiManikinConnectedViewHelper.Connecting)
                {
                    return;
                }

                // For example, -75 passes, while -85 and 0 are ignored.
                if (e.Device.Rssi >= -80 && e.Device.Rssi < 0)
                {
                    if (e.Device.ManufacturerData.HasSeldetoSensor || e.Device.ManufacturerData.IsResusciManikin)
                    {
                        if (e.Device.ManufacturerData.IsOperational)
                        {
                            _deviceLastSeenTime[e.Device.ID] = DateTime.UtcNow;
                            if (!_multiManikinConnectedViewHelper.HasDeviceSeenBefore(e.Device.ID, e.Device.Name))
                            {
                                var device = AddDeviceCollection(e, Theme.ConnectionState.NOT_CONNECTED);
                                if (device != null)
                                {
                                    _multiManikinConnectedViewHelper.AddAvailableDevice(device);
                                    // A device added to the list may be connected at once by the
                                    // helper when it is waiting to be renamed.
                                    _multiManikinConnectedViewHelper.TryAutoConnectForNameChange(device);
                                    _multiManikinConnectedViewHelper.RedrawGrids();
                                    
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem discovering the device nearby", ex, MasterActivity, "II61202");
            }
        }

        /// <summary>
        /// Builds an entry for a discovered device with the requested state. On an exception it
        /// returns an empty DeviceCollection instead of null, so the caller's null check lets that
        /// entry through.
        /// </summary>
        private DeviceCollection AddDeviceCollection(DeviceDiscoveredEventArgs device, Theme.ConnectionState connState)
        {
            try
            {
                if (device.Device.ManufacturerData == null)
                {
                    return null;
                }

                var collection = new DeviceCollection
                {
                    Device = device.Device,
                    DeviceName = device.Device.DisplayName,
                    ConnectionState = connState
                };
                return collection;
            }
            catch (Exception e)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem adding device collection", e, MasterActivity, "II6111");
                return new DeviceCollection();
            }
        }
        #endregion

        #region HelperMethods
        /// <summary>
        /// Waits two seconds, then opens a fresh ConnectDetailActivity with the original JSON as
        /// "My_Data". The NewTask flag allows starting it from outside the usual activity stack.
        /// </summary>
        private async Task ReloadActivityAfter2Seconds()
        {
            await Task.Delay(2000);
            var intent = new Android.Content.Intent(MasterActivity, typeof(ConnectDetailActivity));
            intent.PutExtra("My_Data", stringData);
            intent.SetFlags(Android.Content.ActivityFlags.NewTask);
            StartActivity(intent);
        }

        /// <summary>
        /// Runs on the UI thread and dismisses only dialogs that exist and are visible.
        /// </summary>
        private void CloseDialogs()
        {
            MasterActivity.RunOnUiThread(()=>
            {
                if (_retryFirmwareUpdatedialog != null && _retryFirmwareUpdatedialog.IsVisible)
                {
                    _retryFirmwareUpdatedialog?.Dismiss();
                }

                if (_dialogUpdating != null && _dialogUpdating.IsVisible)
                {
                    _dialogUpdating?.Dismiss();
                }
            });
        }

        private void StopScanningForDevices()
        {
            _isScanning = false;
            Adapter.Current.StopScanningForDevices();
        }

        /// <summary>
        /// The flag is raised before the await, so a disconnect during start-up does not start a
        /// second scan.
        /// </summary>
        private async Task StartScanningForDevices()
        {
            _isScanning = true;
            await Adapter.Current.StartScanningForDevices(false);
        }

        /// <summary>
        /// Removing a handler that was never added has no effect, so this can run before
        /// AttachCallbacks.
        /// </summary>
        private void DetachCallbacks()
        {
            Adapter.Current.DeviceConnected -= DeviceConnected;
            Adapter.Current.DeviceDisconnected -= DeviceDisconnected;
            Adapter.Current.DeviceConnectTimeout -= DeviceConnectTimeout;
            Adapter.Current.DeviceDiscovered -= DeviceDiscovered;
            Adapter.Current.ScanTimeoutElapsed -= ScanTimeoutElapsed;
        }

        /// <summary>
        /// Milliseconds since the connect attempt was recorded, rounded to a whole number, e.g.
        /// 1234.6 becomes 1235. Returns 0 for an empty ID or an untracked device.
        /// </summary>
        private double GetTimeTakenToConnect(Guid deviceId)
        {
             if (deviceId != Guid.Empty && MasterActivity.AndroidApplication.TrackConnectedDeviceCollections.TryGetValue(deviceId, out var connectInitiationDetails))
             {
                return Math.Round((DateTime.UtcNow - connectInitiationDetails.Created).TotalMilliseconds);
             }

             return 0;
        }
        #endregion
    }
}
