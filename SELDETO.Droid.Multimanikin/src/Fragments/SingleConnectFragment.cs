/*
 * Android fragment that finds one manikin over Bluetooth LE, connects to it, reads its details and
 * shows either a connected panel or a firmware update panel. A 5-second timer and the adapter's
 * discovery events work together: DeviceDiscovered keeps the best candidate, and each tick
 * connects to whoever is held. DeviceConnected then authenticates, reads firmware, serial and
 * battery, and stores the device in the application's shared ConnectedDeviceCollections and
 * ManikinGuidelinesList, which disconnects, Bluetooth-off and errors clear again. StartScanning
 * and StopScanning must be paired, and firmware updates detach the connect and disconnect
 * callbacks until they finish; Cleanup removes every adapter and button subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using AndroidX.Core.Content;
using Android.Views;
using Android.Widget;
using Zalrevel.PCL.BLE.DFU;
using Zalrevel.PCL.Bluetooth.BLE;
using Zalrevel.PCL.Common;
using Zalrevel.PCL.Common.Helpers;
using SELDETO.Droid.Bluetooth.LE;
using SELDETO.Droid.Common;
using SELDETO.Droid.Common.DFU;
using SELDETO.Droid.Common.Fragments;
using SELDETO.Droid.Multimanikin.FormsActivities;
using SELDETO.Droid.Multimanikin.Helpers;
using SELDETO.PCL;
using ByteParser = SELDETO.PCL.Common.ByteParser;
using Zalrevel.PCL.Common.JsonEventHub;
using SELDETO.PCL.DFU;
using SELDETO.PCL.Forms.Common.Settings;
using SELDETO.PCL.Helpers;
using SELDETO.PCL.JsonEventHub;
using SELDETO.PCL.JsonEventHub.JsonEventModels;
using SELDETO.PCL.Models;
using Event = JsonEvents.CPREvents.DataModel.Event;
using Exception = System.Exception;
using Fragment = AndroidX.Fragment.App.Fragment;

namespace SELDETO.Droid.Multimanikin.Fragments
{
    /// <summary>
    /// Single-manikin connection page hosted by a ConnectDetailActivity, which OnCreateView stores
    /// in MasterActivity and which every UI, navigation and shared-state call goes through.
    /// </summary>
    public class SingleConnectFragment : BaseDetailFragment
    {
        /// <summary>
        /// Title passed to Log.Info when the page is created.
        /// </summary>
        private const string PageString = "PAGE: Connection";
        private TextView _textConnectManikin1, _textConnectManikin2, _connectionStatusTextView;
        private LinearLayout _connectionLinearLayout;
        private Button _connectSeveralManikins, _okButton, _disconnectButton, _firmwareUpdateButton;
        private ImageView _batteryImageView;
        /// <summary>
        /// Polling timer for the scan; its Elapsed handler is attached in StartScanning and removed
        /// in StopScanning.
        /// </summary>
        private Timer _connectionTimer;

        private string _moduleName = "";
        /// <summary>
        /// Starts at 1 so the progress formula has a non-zero divisor before the firmware manager
        /// reports its first UpdateInfo.
        /// </summary>
        private int _numberOfFiles = 1;

        /// <summary>
        /// Best device seen so far in the current scan, or null; the timer tick connects to it and
        /// then clears it.
        /// </summary>
        private IDevice _candidateForConnecting;
        /// <summary>
        /// Collection of the device this page shows as connected; set from the shared dictionary or
        /// by DeviceConnected, cleared on disconnect.
        /// </summary>
        private DeviceCollection _connectedDevice;
        private View _view, _scanningView, _connectedView, _firmwareUpdateView;
        private SeldetoServiceHelper _serviceHelper;
        private FirmwareUpgradeManager _firmwareManager;
        private int _totalProgress;
        private int _updateIndex;
        private bool _isUpdatingFirmware;
        private BluetoothStateChangeService bluetoothStateChangeService;
        private DialogContinueCancel _dialogUpdating;
        private DateTime _connectionStarted;
        /// <summary>
        /// Set when a connection attempt begins so further discovery events are ignored until
        /// DeviceConnected finishes.
        /// </summary>
        private bool _connectingToDevice;

        /// <summary>
        /// Value of the "Data" argument; "CompressionClick" and "ManageButton" decide the OK
        /// button's label and what pressing it does.
        /// </summary>
        private string _stringData = string.Empty;

        public SingleConnectFragment()
        {
        }

        public SingleConnectFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>
        /// Builds the page, subscribes to adapter and Bluetooth state events, then either shows an
        /// already connected manikin or starts scanning; any failure during setup is shown to the
        /// user and logged.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            EventHubHandler.LogEvents(JsonEventDataFactory.GetUserInteractionData("Single Manikin connection Page", null, "Page Open"));

            // Inflated without attaching, so the method returns the view and Android adds it to
            // the container.
            _view = inflater.Inflate(Resource.Layout.fragment_single_connect, container, /*attachToContainer*/ false);
            try
            {
                _connectionLinearLayout = (LinearLayout) _view.FindViewById(Resource.Id.connection_linear_layout);
                MasterActivity = (ConnectDetailActivity)Activity;
                _scanningView = (GridLayout)_view.FindViewById(Resource.Id.scanningViewFirst);
                _connectionStatusTextView = (TextView)_view.FindViewById(Resource.Id.manikinName);
                _connectionStatusTextView.Text = SELDETOTranslation.AppResources.Localization.Searching;
                // The connected and firmware-update panels are inflated now but only swapped into
                // the layout later, in place of the scanning grid.
                _connectedView = inflater.Inflate(Resource.Layout.partial_manikin_connected, container, false);
                _firmwareUpdateView = inflater.Inflate(Resource.Layout.partial_manikin_fw_update, container, false);
                ShowUserInfoText();
                _serviceHelper = new SeldetoServiceHelper();
                _connectSeveralManikins = (Button) _view.FindViewById(Resource.Id.connectSeveralDevices);
                _connectSeveralManikins.Click += onConnectSeveralManikinsButtonClicked;
                Adapter.Current.DeviceConnected += DeviceConnected;
                Adapter.Current.DeviceDisconnected += DeviceDisconnected;
                bluetoothStateChangeService = new BluetoothStateChangeService(MasterActivity);
                bluetoothStateChangeService.BluetoothStateChange += BluetoothStateChange;
                // With a 5000 ms interval, a device found shortly after a tick waits up to about
                // five seconds, while other advertisements can still replace it with a stronger
                // candidate.
                _connectionTimer = new Timer {Interval = 5000};
                // Read before any view switch because SetOkDisconnectButton and onOkButtonClicked
                // depend on it.
                _stringData = Arguments.GetString("Data");
                // Records that the single-connection screen is in use.
                Settings.UseMultipleConnectionScreen = false;
                _firmwareManager = new FirmwareUpgradeManager();
                _firmwareManager.StartedNewFirmwareUpdate += _firmwareManager_StartedNewFirmwareUpdate;
                enableConnectButton();
                // If the application already holds a connection, the first stored collection is
                // reused and no scan is started.
                if (MasterActivity.AndroidApplication.ConnectedDeviceCollections.Count > 0)
                {
                    _connectedDevice = MasterActivity.AndroidApplication.ConnectedDeviceCollections.Values.FirstOrDefault();
                    // The firmware manager must point at the device before SwitchView asks it
                    // whether a forced update is required.
                    _firmwareManager.SetDevice(_connectedDevice.Device);
                    SwitchView(_connectedDevice);
                }
                else
                {
                    StartScanning();
                }
                Log.Info(PageString, new Dictionary<string, string>{{"Connection Page Type", "Single Connection Page" } }, nameof(OnCreateView));
            }
            catch (Exception e)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem creating SingleConnectionView",
                    e, MasterActivity, "UNEXP00106");
            }

            return _view;
        }

        /// <summary>
        /// Reacts only to Bluetooth turning off: it empties the adapter's and the application's
        /// device lists, stops the scan and reports the lost connection to the activity.
        /// </summary>
        private void BluetoothStateChange(object sender, EventArgs e)
        {
            // The event args are cast to BluetoothStateEventArgs to read the new state.
            var status = (e as BluetoothStateEventArgs).bluetoothState;
            if (status == BluetoothState.Off)
            {
                Adapter.Current.ConnectedDevices.Clear();
                MasterActivity.AndroidApplication.ConnectedDeviceCollections.Clear();
                MasterActivity.AndroidApplication.ManikinGuidelinesList.Clear();
                StopScanning();
                MasterActivity.LostConnection(false, false);
            }
        }

        /// <summary>
        /// Stores which file of a multi-file update is running and the module name, so
        /// Progress_ProgressChanged can turn per-file percent into an overall percent.
        /// </summary>
        private void _firmwareManager_StartedNewFirmwareUpdate(object sender, UpdateInfo status)
        {
            _numberOfFiles = status.TotalFiles;
            _updateIndex = status.UpdateIndex;
            _moduleName = status.ModuleName;
        }

        /// <summary>
        /// Each time the page is shown again it resets the toolbar title and hides the connection
        /// icon.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            MasterActivity.SetToolbarTitle(SELDETOTranslation.AppResources.Localization.ManageManikins);
            MasterActivity.HideConnectionIcon();
        }

        /// <summary>
        /// Chooses the connection candidate from each advertisement: a device named "DfuTarg" is
        /// taken at once, other devices must carry manufacturer data and be either a Seldeto-sensor
        /// device or an operational Resusci manikin, and among those the highest RSSI wins.
        /// </summary>
        private void DeviceDiscovered(object sender, DeviceDiscoveredEventArgs device)
        {
            // Once a connection attempt has started, later advertisements cannot change the
            // target.
            if (_connectingToDevice)
            {
                return;
            }

            // A device advertising as "DfuTarg" becomes the candidate before the manufacturer-data
            // filter, so it is picked even without that data.
            if (device.Device.Name == "DfuTarg")
            {
                _candidateForConnecting = device.Device;
            }

            if (device.Device.ManufacturerData == null)
            {
                return;
            }

            // Filter out manikins types
            if (!device.Device.ManufacturerData.HasSeldetoSensor && !(device.Device.ManufacturerData.IsResusciManikin
                && device.Device.ManufacturerData.IsOperational))
            {
                return;
            }

            // The first qualifying device is kept without comparison.
            if (_candidateForConnecting == null)
            {
                _candidateForConnecting = device.Device;
                return;
            }
            // RSSI is in negative dBm, so the larger value is the stronger signal; for example -55
            // replaces a candidate at -70, while an equal value keeps the earlier device.
            if (device.Device.Rssi > _candidateForConnecting.Rssi)
            {
                _candidateForConnecting = device.Device;
            }
        }

        /// <summary>
        /// Each call adds one more Elapsed and DeviceDiscovered handler, so it must not run twice
        /// without StopScanning between.
        /// </summary>
        private void StartScanning()
        {
            _connectionTimer.Elapsed += ConsiderConnectingTimerTick;
            _connectionTimer.Start();
            Adapter.Current.DeviceDiscovered += DeviceDiscovered;
            // Starts the adapter scan only after the discovery handler is attached, so no early
            // advertisement is missed.
            Adapter.Current.StartScanningForDevices(false);
        }

        /// <summary>
        /// Runs on each timer tick; without a candidate it does nothing and the scan continues.
        /// </summary>
        private void ConsiderConnectingTimerTick(object sender, ElapsedEventArgs e)
        {
            if (_candidateForConnecting == null)
            {
                return;
            }
            // The flag is raised before connecting so DeviceDiscovered stops replacing the
            // candidate meanwhile.
            _connectingToDevice = true;
            ConsiderConnectingToDevice(_candidateForConnecting);
        }

        /// <summary>
        /// Ends the scan and clears the candidate first, so the timer cannot start a second
        /// attempt, then shows the overlay and connects.
        /// </summary>
        private void ConsiderConnectingToDevice(IDevice device)
        {
            StopScanning();
            _candidateForConnecting = null;
            MultiManikinConnectedViewHelper.IsOverlayVisible = true;
            ConnectToDevice(device);
        }

        /// <summary>
        /// The status text and button change are posted to the UI thread because this runs from the
        /// timer thread; the start time is taken just before the adapter call so
        /// GetTimeTakenToConnect measures from here.
        /// </summary>
        private void ConnectToDevice(IDevice device)
        {
            MasterActivity.RunOnUiThread(delegate
            {
                disableConnectButton();
                _connectionStatusTextView.Text = SELDETOTranslation.AppResources.Localization.Connecting;
            });
            _connectionStarted = DateTime.UtcNow;
            Adapter.Current.ConnectToDevice(device);
        }

        private void DisconnectDevice(IDevice device)
        {
            Adapter.Current.DisconnectDevice(device);
        }

        /// <summary>
        /// Main handler after the adapter connects: devices in bootloader mode, with an invalid
        /// main CPU state or a corrupt module go straight to a firmware rewrite; all others are
        /// authenticated, read, stored in the shared dictionary and shown. Any exception is logged
        /// and shown in a dialog, and the finally block always clears the connecting flag.
        /// </summary>
        async private void DeviceConnected(object sender, DeviceConnectionEventArgs device)
        {
            try
            {
                // The country is passed to the firmware update check only when country-specific
                // firmware is enabled; otherwise Country.None is used.
                var country = Settings.CountrySpecificFirmwareChange ? MasterActivity.AndroidApplication.Country : Country.None;
                var characteristics = await _serviceHelper.FindAndAddServicesAndCharacteristicsAsync(device.Device);
                // Points the firmware manager at the connected device so the later update checks
                // and updates act on it.
                _firmwareManager.SetDevice(device.Device);
                var seldetoDevice = new SeldetoDevice(device.Device);

                // Devices connecting in bootloader mode needs to be handled differently, show page instead of add to list.
                // Bootloader mode could also occur when a SREC firmware upgrade is interrupted.
                // This could also occur if the MainCPU state has been invalidated (previously called MainCPU Module Debug mode)
                // Finally, we also rewrite the firmware when a module is corrupt.
                if (device.Device.isBootloaderMode
                    || await device.Device.isResusciMainCpuStateInvalid
                    || await seldetoDevice.isResusciModuleCorruptAsync())
                {
                    // Only authenticate if not in Bootloader mode - it will fail during main CPU write.
                    if (!device.Device.isBootloaderMode)
                    {
                        // Skipped in bootloader mode because authentication would fail during the
                        // main CPU write.
                        await seldetoDevice.AuthenticateAsync();
                    }
                    ShowConnectedView(device.Device);
                    // Awaited before returning, so the connecting flag stays raised for the whole
                    // rewrite.
                    await UpdateFirmwareAsync(device.Device);
                    _connectingToDevice = false;
                    return;
                }

                // A new collection marked CONNECTED is built on every connect; AddDeviceCollection
                // returns null when the device has no manufacturer data.
                var devColl = AddDeviceCollection(device.Device);
                devColl.Characteristics = characteristics;
                // Authentication runs before the firmware revision and serial number are read.
                await new SeldetoDevice(devColl.Device).AuthenticateAsync();
                devColl.FirmwareVersion = await GetFirmwareRevisionString(devColl);
                devColl.SerialNumber = await GetSerialNumberString(devColl);
                // Without a firmware version string the update check is skipped and
                // NewFirmwareUpgradeAvailable keeps its default.
                if (!string.IsNullOrWhiteSpace(devColl.FirmwareVersion))
                {
                    var upgradeStatus = await _firmwareManager.IsUpdateAvailable(country);
                    devColl.NewFirmwareUpgradeAvailable = upgradeStatus.UpgradeAvailable;
                }
                // An existing entry for the same ID is kept, while _connectedDevice still takes
                // the newly built collection.
                if (!MasterActivity.AndroidApplication.ConnectedDeviceCollections.ContainsKey(devColl.ID))
                {
                    MasterActivity.AndroidApplication.ConnectedDeviceCollections[devColl.ID] = devColl;
                }
                _connectedDevice = devColl;

                //Log
                Log.Info("Instructor device connected", new Dictionary<string, string>
                {
                    {"Connection Page Type","Single Connection Page" },
                    { "device name", devColl.Device.DisplayName },
                    { "Serial Number", devColl.SerialNumber },
                    { "Firmware revision", devColl.FirmwareVersion },
                    { "NewFirmwareUpgradeAvailable", devColl.NewFirmwareUpgradeAvailable.ToString() },
                    { "Manikin Type", devColl.Device.ManufacturerData.DeviceType.ToString()},
                    { "TimeToConnectMS", GetTimeTakenToConnect(devColl.ID).ToString()}
                }
                );

                // Only the Low level marks the device as low battery; every other level, including
                // the Full fallback, does not.
                var battery = await GetBatteryLevel(devColl);
                devColl.LowBattery = battery == BleConstants.BatteryLevel.Low;
                SwitchView(_connectedDevice);

                // Default CPR guideline settings are written to a device only once; the result
                // stays in ManikinGuidelinesList under the device ID until a disconnect or error
                // clears the list.
                if (!MasterActivity.AndroidApplication.ManikinGuidelinesList.ContainsKey(devColl.Device.ID)) {
                    var startndCPRGuidelines = await SettingsManager.WriteSettingsToDeviceAsync(devColl.Device, Settings.Use5PreVents, Settings.EnableAudio, true, false, false, false);
                    MasterActivity.AndroidApplication.ManikinGuidelinesList.Add(devColl.Device.ID, startndCPRGuidelines);
                }

				// The connect event is logged only when GetManikinConnectedInfo returns one.
				var manikinConnectEvent = await ManikinConnectEvent.GetManikinConnectedInfo(device.Device, GetManikinData(devColl, seldetoDevice));

                if (manikinConnectEvent != null)
                {
                    await EventHubHandler.LogEvents(manikinConnectEvent);
                }
            }
            catch (Exception e)
            {
                Log.Error("Error in device connected event of Single connect view", e, "MAN00011");
                // The error dialog decides on OK whether to go home or to disconnect the device.
                ShowError("Connection Error", e.Message, device.Device);
            }
            finally
            {
                _connectingToDevice = false;
            }
        }

        /// <summary>
        /// Packs serial, firmware version, connection time in whole milliseconds and 15:2
        /// compression support for the connect event.
        /// </summary>
        private ManikinData GetManikinData(DeviceCollection devColl, SeldetoDevice seldetoDevice)
        {
            return new ManikinData()
            {
                DeviceSerialNumber = devColl.SerialNumber,
                FirmwareVersion = devColl.FirmwareVersion,
                TimeToConnect = Convert.ToInt64(GetTimeTakenToConnect(devColl.ID)),
                Supports15to2Compression = seldetoDevice.Supports15CompressionsMode
            };
        }

        /// <summary>
        /// Runs one firmware update with a blocking, non-cancelable progress dialog and returns the
        /// device the firmware manager hands back. Both the success and the failure path log a DFU
        /// event with the matching result flag, close the dialog, reattach callbacks, dispose the
        /// manager and clear the updating flag; failures are rethrown to the caller.
        /// </summary>
        async private Task<IDevice> StartFirmwareUpgradeAsync(IDevice device)
        {
            // Scanning is stopped so discovery cannot pick a device during the update.
            StopScanning();
            _isUpdatingFirmware = true;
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
            // Progress reports feed Progress_ProgressChanged, which turns them into the dialog's
            // percentage.
            var progress = new Progress<Tuple<DfuState, DfuProgress>>();
            progress.ProgressChanged += Progress_ProgressChanged;
            Version installedFirmwareVersion = null;

            try {
                // While detached, disconnects during the update don't reach DeviceDisconnected,
                // which would clear the shared lists and leave the page.
                DetachCallbacks();
                var installedManikinFirmwareVersionString = await device.GetFirmwareRevisionStringAsync();
                // If the revision string cannot be parsed the version stays null, and the event
                // gets null as the installed version.
                Version.TryParse(installedManikinFirmwareVersionString, out installedFirmwareVersion);
                var updatedDevice = await _firmwareManager.StartFirmwareUpdateAsync(progress);
                Event firmwareUpgradeEvent = DfuEventData.GetDfuEventData(installedFirmwareVersion?.ToString(), _firmwareManager.LatestFirmwareVersion, 
                                                                        _firmwareManager.ModuleName, device.ConnectId.ToString(), _firmwareManager.DfuId.ToString(), true);
                await EventHubHandler.LogEvents(firmwareUpgradeEvent);
                CloseDialogs();
                AttachCallbacks();
                Log.Debug($"Device Updated: {updatedDevice}");
                _firmwareManager.Dispose();
                _isUpdatingFirmware = false;
                return updatedDevice;
            }
            catch (Exception ex) {
                Event firmwareUpgradeEvent = DfuEventData.GetDfuEventData(installedFirmwareVersion?.ToString(), _firmwareManager.LatestFirmwareVersion,
                                                                        _firmwareManager.ModuleName, device.ConnectId.ToString(), _firmwareManager.DfuId.ToString(), false);
                await EventHubHandler.LogEvents(firmwareUpgradeEvent);
                CloseDialogs();
                AttachCallbacks();
                _firmwareManager.Dispose();
                _isUpdatingFirmware = false;
                throw ex;
            }
        }

        /// <summary>
        /// Shows a modal error dialog on the UI thread; on OK, a device that is no longer connected
        /// sends the user home after the shared lists are cleared, and a still-connected one is
        /// asked to disconnect.
        /// </summary>
        private void ShowError(string title, string message, IDevice device)
        {
            MasterActivity.RunOnUiThread(() =>
            {
                new Android.App.AlertDialog.Builder(MasterActivity)
                .SetTitle(title)
                .SetMessage(message)
                .SetCancelable(false)
                .SetPositiveButton("OK", delegate
                {
                    if(!Adapter.Current.isDeviceConnected(device.Address))
                    {
                        MasterActivity.AndroidApplication.ConnectedDeviceCollections.Clear();
                        MasterActivity.AndroidApplication.ManikinGuidelinesList.Clear();
                        MasterActivity.GoHome();
                    }
                    else
                    {
                        device.Disconnect();
                    }                  
               })
                .Show();
            });
        }

        /// <summary>
        /// Dismisses the update dialog only if it exists and is visible, checked on the UI thread
        /// where the dialog lives.
        /// </summary>
        private void CloseDialogs()
        {
            MasterActivity.RunOnUiThread(() =>
            {
                if (_dialogUpdating != null && _dialogUpdating.IsVisible)
                {
                    _dialogUpdating?.Dismiss();
                }
            });
        }

        /// <summary>
        /// Detach and attach must be paired: each attach adds one more handler for the adapter
        /// events.
        /// </summary>
        private void DetachCallbacks()
        {
            Adapter.Current.DeviceConnected -= DeviceConnected;
            Adapter.Current.DeviceDisconnected -= DeviceDisconnected;
        }

        private void AttachCallbacks()
        {
            Adapter.Current.DeviceConnected += DeviceConnected;
            Adapter.Current.DeviceDisconnected += DeviceDisconnected;
        }

        /// <summary>
        /// Combines per-file progress into an overall percent using integer division: with file
        /// index 1 of 3 files at 50 percent, (1 * 100 + 50) / 3 gives 50.
        /// </summary>
        private void Progress_ProgressChanged(object sender, Tuple<DfuState, DfuProgress> e)
        {
            MasterActivity.RunOnUiThread(() =>
            {
                _totalProgress = (_updateIndex * 100 + e.Item2.ProgressPercent) / _numberOfFiles;
                _dialogUpdating.SetProgress(_totalProgress, _moduleName);
            });
        }

        /// <summary>
        /// Any disconnect reported by the adapter drops this page's device, empties both shared
        /// lists and navigates home.
        /// </summary>
        private void DeviceDisconnected(object sender, DeviceConnectionEventArgs device)
        {
            _connectedDevice = null;
            MasterActivity.AndroidApplication.ConnectedDeviceCollections.Clear();
            MasterActivity.AndroidApplication.ManikinGuidelinesList.Clear();
            MasterActivity.GoHome();
        }

        /// <summary>
        /// Removing a handler that is not attached does nothing in C#, so this can run from Cleanup
        /// or Bluetooth-off whether or not a scan is active.
        /// </summary>
        private void StopScanning()
        {
            _connectionTimer.Elapsed -= ConsiderConnectingTimerTick;
            _connectionTimer.Stop();
            Adapter.Current.DeviceDiscovered -= DeviceDiscovered;
            Adapter.Current.StopScanningForDevices();
        }

        /// <summary>
        /// Greys out the button for connecting several manikins while a connection attempt runs.
        /// </summary>
        private void disableConnectButton()
        {
            MasterActivity.RunOnUiThread(() =>
            {
                _connectSeveralManikins.Enabled = false;
                _connectSeveralManikins.SetTextColor(Color.ParseColor("#FFFFFF"));
                Drawable dr = ContextCompat.GetDrawable(Application.Context, Resource.Drawable.icon_left_white);
                _connectSeveralManikins.SetCompoundDrawablesWithIntrinsicBounds(dr, null, null, null);
                _connectSeveralManikins.SetBackgroundResource(Resource.Drawable.connect_button_disabled);
            });
        }

        /// <summary>
        /// Restores the green style and enables the button again; also called once during
        /// OnCreateView and whenever a connected panel is shown.
        /// </summary>
        private void enableConnectButton()
        {
            MasterActivity.RunOnUiThread(() =>
            {
                _connectSeveralManikins.Enabled = true;
                _connectSeveralManikins.SetTextColor(Color.ParseColor("#299791"));
                Drawable dr = ContextCompat.GetDrawable(Application.Context, Resource.Drawable.icon_left);
                _connectSeveralManikins.SetCompoundDrawablesWithIntrinsicBounds(dr, null, null, null);
                _connectSeveralManikins.SetBackgroundResource(Resource.Drawable.button_background_green);
            });
        }

        /// <summary>
        /// The buttons are looked up in the fragment's root view, so this must run after the panel
        /// has been added to the layout.
        /// </summary>
        private void AddConnectionButtonListener(View view)
        {
            _okButton = (Button) _view.FindViewById(Resource.Id.ok_button);
            _okButton.Click += onOkButtonClicked;
            _disconnectButton = (Button) _view.FindViewById(Resource.Id.disconnect_button);
            _disconnectButton.Click += onDisconnectButtonClicked;
        }

        /// <summary>
        /// Null checks cover the case where no connected panel was ever shown.
        /// </summary>
        private void RemoveConnectionButtonListener()
        {
            if (_okButton != null)
            {
                _okButton.Click -= onOkButtonClicked;
            }

            if (_disconnectButton != null)
            {
                _disconnectButton.Click -= onDisconnectButtonClicked;
            }
        }

        private void RemoveFirmwareUpdateButtonListener()
        {
            if (_firmwareUpdateButton != null)
            {
                _firmwareUpdateButton.Click -= onFirmwareUpdateButtonClicked;
            }
        }

        /// <summary>
        /// Posts the view choice to the UI thread; the async lambda lets the update check be
        /// awaited there.
        /// </summary>
        private void SwitchView(DeviceCollection device)
        {
            MasterActivity.RunOnUiThread(async () => { await SwitchViewDelegate(device); });
        }

        /// <summary>
        /// Picks what to show for a connected device: a required update is started at once, an
        /// optional one shows the update panel, and otherwise the connected panel with battery
        /// icon. Errors here are only logged.
        /// </summary>
        async private Task SwitchViewDelegate(DeviceCollection device)
        {
            try
            {                
                MultiManikinConnectedViewHelper.IsOverlayVisible = false;
                var uploadedFirmware = await _firmwareManager.IsForceUpdateRequired();
                if (uploadedFirmware)
                {
                    //Firmware needs to be updated right after connecting.
                    ShowConnectedView(device.Device);
                    await UpdateFirmwareAsync(device.Device);
                }
                else if (device.NewFirmwareUpgradeAvailable)
                {
                    SwitchToFirmwareUpdateConnectedView(device);
                }
                else
                {
                    ShowConnectedView(device.Device);
                    // On the UI thread, runOnUiThread runs its action immediately, so
                    // ShowConnectedView has already set _batteryImageView when this runs.
                    SetBattery(device);
                }
            }
            catch (Exception e)
            {
                Log.Error("Error in update view of Single connect view", e, "MAN00012");
            }
        }

        /// <summary>
        /// Replaces the scanning grid with the connected panel, names the manikin, wires the OK and
        /// disconnect buttons and sets the OK label.
        /// </summary>
        private void ShowConnectedView(IDevice device)
        {
            MasterActivity.RunOnUiThread(() =>
            {
                enableConnectButton();
                TextView manikinNameView = (TextView)_connectedView.FindViewById(Resource.Id.manikinName);
                manikinNameView.Text = device.DisplayName;
                _connectionLinearLayout.RemoveView(_scanningView);
                _connectionLinearLayout.AddView(_connectedView);
                AddConnectionButtonListener(_connectedView);
                _batteryImageView = (ImageView) _connectedView.FindViewById(Resource.Id.battery);
                SetOkDisconnectButton();
                                 
            });
        }

        /// <summary>
        /// Same as the connected panel but with the firmware update panel, which also gets the
        /// battery icon and the update button handler; the name is read from _connectedDevice, not
        /// from the argument.
        /// </summary>
        private void SwitchToFirmwareUpdateConnectedView(DeviceCollection device)
        {
            MasterActivity.RunOnUiThread(() =>
            {
                enableConnectButton();
                TextView manikinNameView = (TextView)_firmwareUpdateView.FindViewById(Resource.Id.manikinName);
                manikinNameView.Text = _connectedDevice.DisplayName;
                _connectionLinearLayout.RemoveView(_scanningView);
                _connectionLinearLayout.AddView(_firmwareUpdateView);
                AddConnectionButtonListener(_firmwareUpdateView);
                _batteryImageView = (ImageView) _firmwareUpdateView.FindViewById(Resource.Id.battery);
                SetBattery(device);
                SetOkDisconnectButton();
                SetFirmwareUpdateButton();
            });
        }

        /// <summary>
        /// Reads the battery level characteristic and parses it; when the characteristics, the
        /// battery characteristic or the read result is missing it returns Full.
        /// </summary>
        async Task<BleConstants.BatteryLevel> GetBatteryLevel(DeviceCollection device)
        {
            if (device.Characteristics == null)
                return BleConstants.BatteryLevel.Full;

            var batteryLevelChar = device.Characteristics.FirstOrDefault(x =>
                x.ID.Equals(BleConstants.Characteristic.BatteryService.BatteryLevel));


            if (batteryLevelChar == null)
            {
                return BleConstants.BatteryLevel.Full;
            }
            var readBatteryLevelResult = await batteryLevelChar.StartReadAsync();
            if (readBatteryLevelResult == null)
            {
                return BleConstants.BatteryLevel.Full;
            }
            Log.Info("Battery Level Read",
                new Dictionary<string, string> { { "Battery Level Read", " Done" } });
            return ByteParser.BatteryService.GetBatteryStatus(device.Device, readBatteryLevelResult.Characteristic.Value);
        }

        /// <summary>
        /// Only two icons exist: low, or 50 percent or more.
        /// </summary>
        private void SetBattery(DeviceCollection device)
        {
            if (device.LowBattery)
            {
                _batteryImageView.SetImageResource(Resource.Drawable.battery_low);
            }
            else
            {
                _batteryImageView.SetImageResource(Resource.Drawable.battery_50_or_more);
            }
        }

        /// <summary>
        /// Sets the OK button to an upper-case Start label when the page was opened for
        /// compressions, to Ok when opened for managing; any other value leaves the layout's text.
        /// </summary>
        private void SetOkDisconnectButton()
        {
            MasterActivity.RunOnUiThread(() =>
            {
                if (_stringData == "CompressionClick")
                {
                    _okButton.Text = SELDETOTranslation.AppResources.Localization.Start.ToUpper();
                }
                else if (_stringData == "ManageButton")
                {
                    _okButton.Text = SELDETOTranslation.AppResources.Localization.Ok;
                }
            });

        }

        private void SetFirmwareUpdateButton()
        {
            MasterActivity.RunOnUiThread(() =>
            {
                _firmwareUpdateButton = (Button) _firmwareUpdateView.FindViewById(Resource.Id.updateFirmware);
                _firmwareUpdateButton.Click += onFirmwareUpdateButtonClicked;
            });
        }

        /// <summary>
        /// Phone and tablet layouts both exist in the view; the one not matching the device type is
        /// hidden and the texts go into the other.
        /// </summary>
        private void ShowUserInfoText()
        {
            GridLayout connectTextLayoutPHone = (GridLayout) _view.FindViewById(Resource.Id.connectTextLayout);
            GridLayout connectTextLayoutTablet = (GridLayout)_view.FindViewById(Resource.Id.connectTextLayoutTablet);
            if (MasterActivity.AndroidApplication.IsPhone)
            {
                _textConnectManikin1 = (TextView) _view.FindViewById(Resource.Id.manikin_connect_text);
                _textConnectManikin2 = (TextView) _view.FindViewById(Resource.Id.power_press_text);
                connectTextLayoutTablet.Visibility = ViewStates.Gone;
            }
            else
            {
                _textConnectManikin1 = (TextView) _view.FindViewById(Resource.Id.manikin_connect_text_tablet);
                _textConnectManikin2 = (TextView) _view.FindViewById(Resource.Id.power_press_text_tablet);
                connectTextLayoutPHone.Visibility = ViewStates.Gone;
            }

            _textConnectManikin1.Text = SELDETOTranslation.AppResources.Localization.CoupleOfChestCompressions;
            _textConnectManikin2.Text = SELDETOTranslation.AppResources.Localization.PressingThePowerButton;
        }

        /// <summary>
        /// Leaves for the multi-manikin page and then removes this page's subscriptions and stops
        /// the scan.
        /// </summary>
        public void onConnectSeveralManikinsButtonClicked(object sender, EventArgs eventArgs)
        {
            SwitchToMultipleConnectionFragment();
            Cleanup();
        }

        private void SwitchToMultipleConnectionFragment()
        {
            EventHubHandler.LogEvents(JsonEventDataFactory.GetUserInteractionData("Multiple Manikin connection Page", "Connect several manikins", "Click"));
            // The activity's "My_Data" extra is forwarded as the new fragment's "Data" argument.
            var myData = MasterActivity.Intent.GetStringExtra("My_Data");
            Bundle myBundle = new Bundle();
            myBundle.PutString("Data", myData);
            var manikinSearchFragment = new ConnectFragment();
            manikinSearchFragment.Arguments = myBundle;
            MasterActivity.ReplaceFragment(manikinSearchFragment, Resource.Id.real_tabcontent, false);
        }

        /// <summary>
        /// Only asks the adapter to disconnect; navigation follows from DeviceDisconnected.
        /// </summary>
        public void onDisconnectButtonClicked(object sender, EventArgs eventArgs)
        {
            DisconnectDevice(_connectedDevice.Device);
        }

        /// <summary>
        /// Compressions mode starts a session, manage mode returns home; the click is logged as
        /// Start or Ok.
        /// </summary>
        public void onOkButtonClicked(object sender, EventArgs eventArgs) {
            MasterActivity.RunOnUiThread(() => {
                if (_stringData == "CompressionClick") {
                    StartSession();
                }
                else if (_stringData == "ManageButton") {
                    MasterActivity.GoHome();
                }
                EventHubHandler.LogEvents(JsonEventDataFactory.GetUserInteractionData("single Manikin connection Page", _stringData == "CompressionClick" ? "Start" : "Ok", "Click"));
            });

        }

        public void onFirmwareUpdateButtonClicked(object sender, EventArgs eventArgs)
        {
            // Not awaited; errors are handled inside UpdateFirmwareAsync, which shows them in the
            // DFU error dialog.
            UpdateFirmwareAsync(_connectedDevice.Device);
        }

        /// <summary>
        /// Runs the update and then ends the connection: with no returned device the shared lists
        /// are cleared and the user is sent home, otherwise the returned device is disconnected.
        /// Exceptions show a DFU error dialog.
        /// </summary>
        private async Task UpdateFirmwareAsync(IDevice device)
        {
            try
            {
                var rediscoveredDevice = await StartFirmwareUpgradeAsync(device);
                if (rediscoveredDevice == null)
                {
                    MasterActivity.AndroidApplication.ConnectedDeviceCollections.Clear();
                    MasterActivity.AndroidApplication.ManikinGuidelinesList.Clear();
                    MasterActivity.GoHome();
                }
                else
                {
                    rediscoveredDevice.Disconnect();
                }
            }
            catch (Exception e)
            {
                ShowError("DFU Error", e.Message, device);
            }
        }

        /// <summary>
        /// Starts a session only in compressions mode and only if some stored collection is
        /// CONNECTED; the target depends on race mode and session type.
        /// </summary>
        private void StartSession()
        {
            Intent intent = null;
            if (_stringData == "CompressionClick")
            {
                if (MasterActivity.AndroidApplication.ConnectedDeviceCollections.Values.Any(x =>
                    x.ConnectionState == Theme.ConnectionState.CONNECTED))
                {
                    if (MasterActivity.AndroidApplication.RaceMode)
                    {
                        intent = new Intent(MasterActivity, typeof(RaceActivity));
                        intent.PutExtra("Previous_Page", "Connect Manikin Page");
                    }
                    else if (MasterActivity.AndroidApplication.SessionEvent.SessionType == SessionType.Choking)
                    {
                        var chokingManager = new ChokingManager(MasterActivity);
                        // When the choking run succeeds no intent is set, so nothing is started
                        // here; a failed run opens MainActivity with a flag to show a toast.
                        var chokingRun = chokingManager.RunChoking(MasterActivity.AndroidApplication.DeviceCollectionList());

                        if (!chokingRun)
                        {
                            intent = new Intent(MasterActivity, typeof(MainActivity));
                            intent.PutExtra("ShowChokingToast", true);
                        }
                    }
                    else
                    {
                        intent = new Intent(MasterActivity, typeof(MultimanikinCompressionActivity));
                        intent.PutExtra("Previous_Page", "Connect Manikin Page");
                    }
                }
            }

            if (intent != null)
            {
                MasterActivity.StartActivity(intent);
            }
        }

        /// <summary>
        /// Subscriptions are removed when the fragment is destroyed so the adapter no longer calls
        /// into it.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            Cleanup();
        }

        /// <summary>
        /// Undoes adapter events, button handlers and the scan; called both on destroy and when
        /// switching to the multi-manikin page.
        /// </summary>
        private void Cleanup()
        {
            Adapter.Current.DeviceConnected -= DeviceConnected;
            Adapter.Current.DeviceDisconnected -= DeviceDisconnected;
            RemoveConnectionButtonListener();
            RemoveFirmwareUpdateButtonListener();
            StopScanning();
        }

        /// <summary>
        /// Wraps a device in a new collection named after its display name and marked CONNECTED; it
        /// returns null when the device has no manufacturer data.
        /// </summary>
        private DeviceCollection AddDeviceCollection(IDevice device)
        {
            if (device.ManufacturerData == null)
            {
                return null;
            }

            var devCol = new DeviceCollection
            {
                Device = device,
                DeviceName = device.DisplayName,
                ConnectionState = Theme.ConnectionState.CONNECTED
            };

            return devCol;
        }

        /// <summary>
        /// Reads the firmware revision string; missing characteristics, a BLE read failure or any
        /// other error all return an empty string, and only the last is logged.
        /// </summary>
        async Task<string> GetFirmwareRevisionString(DeviceCollection device)
        {
            try
            {
                if (device.Characteristics == null)
                {
                    return string.Empty;
                }
                var firmwareRevisionChar = device.Characteristics.FirstOrDefault(x =>
                x.ID.Equals(BleConstants.Characteristic.DeviceInformation.FirmwareRevisionString));

                if (firmwareRevisionChar == null)
                {
                    return string.Empty;
                }

                var readFirmwareRevisionResult = await firmwareRevisionChar.StartReadAsync();
                Log.Info("Firmware Revision Read",
                    new Dictionary<string, string>
                    {
                        {"Firmware Revision", readFirmwareRevisionResult.Characteristic.StringValue }
                    });
                return readFirmwareRevisionResult.Characteristic.StringValue;
            }
            catch (Zalrevel.PCL.BLE.Exceptions.BleReadException)
            {
                return string.Empty;
            }
            catch (Exception e)
            {
                Log.Error("Error in get firmware revision string", e, "MAN00021");
                return string.Empty;
            }
        }

        /// <summary>
        /// Reads the serial number string with the same empty-string fallbacks as the firmware
        /// revision.
        /// </summary>
        async Task<string> GetSerialNumberString(DeviceCollection device)
        {
            try
            {
                if (device.Characteristics == null)
                {
                    return string.Empty;
                }
                var serialNumberChar = device.Characteristics.FirstOrDefault(x =>
                    x.ID.Equals(BleConstants.Characteristic.DeviceInformation.SerialNumberString));

                if (serialNumberChar == null)
                {
                    return string.Empty;
                }

                var readSerialNumberResult = await serialNumberChar.StartReadAsync();
                Log.Debug("Device Serial Number: " + readSerialNumberResult.Characteristic.StringValue);
                return readSerialNumberResult.Characteristic.StringValue;
            }
            catch (Zalrevel.PCL.BLE.Exceptions.BleReadException)
            {
                return string.Empty;
            }
            catch (Exception e)
            {
                Log.Error("Error in get serial number string", e, "MAN00022");
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns 0 for an empty ID, otherwise whole milliseconds since ConnectToDevice started,
        /// e.g. 1234.6 ms elapsed gives 1235.
        /// </summary>
        private double GetTimeTakenToConnect(Guid deviceId)
        {
            var timeTaken = deviceId != Guid.Empty ? Math.Round((DateTime.UtcNow - _connectionStarted).TotalMilliseconds) : 0;
            return timeTaken;
        }
    }
}
