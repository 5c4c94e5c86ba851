/*
 * Runs the screen for connecting several manikins over BLE. It binds a list of available devices
 * and a list of connected devices to two adapters, and shows one of three layouts depending on how
 * many devices are connected and how many are available. It also routes list taps, disconnect
 * requests and the OK and info buttons. State is shared with the app object:
 * ConnectedDeviceCollections, TrackConnectedDeviceCollections (per-device CONNECTING/DISCONNECTING
 * markers) and the IsConnecting flag. An overlay blocks new taps while a connect or disconnect is
 * in flight. A device can be disconnected and registered so that only that device is reconnected
 * later, via DisconnectAndRegisterForReConnect followed by TryAutoConnectForNameChange.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using JsonEvents.CPREvents.Enums;
using Zalrevel.Droid.BLE;
using Zalrevel.PCL.Bluetooth.BLE;
using Zalrevel.Droid.Common;
using Zalrevel.PCL.Common;
using Zalrevel.PCL.Common.Helpers;
using Zalrevel.PCL.Common.JsonEventHub;
using SELDETO.Droid.Bluetooth.LE;
using SELDETO.Droid.Common;
using SELDETO.Droid.Common.Fragments;
using SELDETO.Droid.Helpers;
using SELDETO.Droid.Multimanikin.Fragments;
using SELDETO.Droid.Multimanikin.Resources.Adapters;
using SELDETO.PCL.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SELDETOTranslation.AppResources;
using static SELDETOTranslation.AppResources.Localization;
using Xamarin.Essentials;
using common=Zalrevel.Droid.Common;
using ble=Zalrevel.PCL.Bluetooth.BLE;

namespace SELDETO.Droid.Multimanikin.Helpers
{
    /// <summary>
    /// Needs a view that contains every resource ID looked up in the constructor, and a
    /// ConnectDetailActivity whose AndroidApplication holds the shared device dictionaries. All
    /// widget changes made from background work go through RunOnUiThread.
    /// </summary>
    public class MultiManikinConnectedViewHelper
    {

        /// <summary>
        /// Backing field for Connecting. It is true from showOverlay until hideOverlay.
        /// </summary>
        private bool _isConnecting;


        private SELDETO.Droid.Multimanikin.Resources.Adapters.AvailableConnectionsAdapter _availableconnectionAdapter;
        private ConnectDetailActivity _masterActivity;
        private View _view;
        private ListView _availableManikinList;
        private ListView _connectedManikinList;
        private RelativeLayout _availableManikinListLayout;
        private RelativeLayout _connectedManikinListLayout;
        private RelativeLayout _noManikinsConnectedLayout;
        private RelativeLayout _lblmsglayout;
        private TextView _overlayText;
        private TextView _noManikinsMessage;
        private Button _infoButton;
        private GridLayout _gridTopSection;
        private TextView _textConnectManikin1, _textConnectManikin2, _avilableManikinLabel, _connectedManikinUpper;
        /// <summary>
        /// Text colours for the OK button: SelectedColor when at least one device is connected,
        /// DisabledColor while a connection attempt is running.
        /// </summary>
        static readonly Color SelectedColor = new Color(66, 150, 180);
        static readonly Color NotSelectedColor = new Color(115, 115, 115);
        static readonly Color DisabledColor = new Color(188, 188, 188);
        /// <summary>
        /// Static, so it reflects the Connecting state of whichever helper instance set it last,
        /// not of a particular screen.
        /// </summary>
        public static bool IsOverlayVisible { get; set; }

        /// <summary>
        /// The setter keeps IsOverlayVisible in step with the local flag.
        /// _availableManikinList_ItemClick returns at once while this is true, so taps on the
        /// available list are ignored during a connect, disconnect or update.
        /// </summary>
        public bool Connecting
        {
            get
            {
                return _isConnecting;
            }
            set
            {
                _isConnecting = value;
                IsOverlayVisible = _isConnecting;
            }
        }
        /// <summary>
        /// Raised from the ConnectDeviceLocal continuation only when the BLE adapter lists the
        /// device as connected. The empty default delegate lets it be invoked with no subscribers.
        /// </summary>
        public event EventHandler<IDevice> DeviceConnectedFromConnectedViewHelper = delegate { };
        public SELDETO.Droid.Multimanikin.Resources.Adapters.ConnectedManikinAdapter ConnectedManikinAdapter { get; set; }
        public Button OkButton { get; set; }

        /// <summary>
        /// Re-raises the upgrade-image click from the info dialog that InfoButton_Click opens, so
        /// the owner of this helper can react to it.
        /// </summary>
        public event EventHandler<DeviceCollection> UpgradeImageClick = delegate { };

        /// <summary>
        /// FromId is kept as the mode string. "CompressionClick" and "ManageButton" decide the OK
        /// button text and where OkButton_Click navigates. Any other value leaves the OK button
        /// hidden until a device is connected, and makes it do nothing when pressed.
        /// </summary>
        public MultiManikinConnectedViewHelper(ConnectDetailActivity MasterActivity, View view, string FromId)
        {
            _stringData = FromId;
            _masterActivity = MasterActivity;
            _view = view;
            _availableManikinList = _view.FindViewById<ListView>(Resource.Id.lstAvailableManikins);
            _availableManikinList.ItemClick += _availableManikinList_ItemClick;



            _connectedManikinList = _view.FindViewById<ListView>(Resource.Id.lstConnectedManikins);
            _availableManikinListLayout = _view.FindViewById<RelativeLayout>(Resource.Id.availableListLayout);
            _connectedManikinListLayout = _view.FindViewById<RelativeLayout>(Resource.Id.connectedListLayout);
            _noManikinsConnectedLayout = _view.FindViewById<RelativeLayout>(Resource.Id.noManikinsConnectedLayout);
            _lblmsglayout = _view.FindViewById<RelativeLayout>(Resource.Id.lblmsglayout);
            _noManikinsMessage = view.FindViewById<TextView>(Resource.Id.lblmsg);
            _noManikinsMessage.Text = Localization.NoManikinsConnected;

            _avilableManikinLabel = view.FindViewById<TextView>(Resource.Id.AvilableManikinLabel);
            _avilableManikinLabel.Text = Localization.AvailableManikins;

            _connectedManikinUpper = view.FindViewById<TextView>(Resource.Id.Connectedmanikins_textview);
            _connectedManikinUpper.Text = Localization.ConnectedManikins;

            _overlayText = _view.FindViewById<TextView>(Resource.Id.overlay_textview);

            GridLayout smallManikinGrid = _view.FindViewById<GridLayout>(Resource.Id.grid_smallmanikin_layout);
            GridLayout largeManikinGrid = _view.FindViewById<GridLayout>(Resource.Id.grid_largemanikin_layout);
            // Phones use the small instruction grid and tablets the large one. The unused grid is
            // set to Gone, and _gridTopSection remembers the chosen grid for CleanupViews.
            if (_masterActivity.AndroidApplication.IsPhone)
            {
                _textConnectManikin1 = _view.FindViewById<TextView>(Resource.Id.textConnectManikin1);
                _textConnectManikin2 = _view.FindViewById<TextView>(Resource.Id.textConnectManikin2);
                _gridTopSection = smallManikinGrid;
                largeManikinGrid.Visibility = ViewStates.Gone;
            }
            else
            {
                _textConnectManikin1 = _view.FindViewById<TextView>(Resource.Id.textConnectManikin1Large);
                _textConnectManikin2 = _view.FindViewById<TextView>(Resource.Id.textConnectManikin2Large);
                _gridTopSection = largeManikinGrid;
                smallManikinGrid.Visibility = ViewStates.Gone;
            }
            _textConnectManikin1.Text = Localization.CoupleOfChestCompressions;
            _textConnectManikin2.Text = Localization.PressingThePowerButton;

            _noManikinsMessage = _view.FindViewById<TextView>(Resource.Id.lblmsg);
            OkButton = _view.FindViewById<Button>(Resource.Id.btnAccept);
            OkButton.Text = Localization.Ok;
            OkButton.Click += OkButton_Click;
            // Starts hidden; RedrawGrids decides its visibility, text and enabled state from the
            // device counts.
            OkButton.Visibility = ViewStates.Gone;

            _infoButton = _view.FindViewById<Button>(Resource.Id.btnMultiDeviceInfo);
            _infoButton.Click += InfoButton_Click;

            // The available list starts empty and is filled only through AddAvailableDevice.
            _availableconnectionAdapter = new SELDETO.Droid.Multimanikin.Resources.Adapters.AvailableConnectionsAdapter(new List<DeviceCollection>(), _masterActivity);
            _availableManikinList.Adapter = _availableconnectionAdapter;


            // Seeds the connected list with a snapshot taken by ToList. Later changes to the
            // dictionary have to be pushed through AddConnectedDevice and RemoveConnectedDevice,
            // or through SetDeviceAsDisconnected.
            ConnectedManikinAdapter = new SELDETO.Droid.Multimanikin.Resources.Adapters.ConnectedManikinAdapter(_masterActivity.AndroidApplication.ConnectedDeviceCollections.Values.ToList(), _masterActivity);
            _connectedManikinList.Adapter = ConnectedManikinAdapter;
            // A disconnect request from a connected row goes to DisconnectDevice. DeviceNumberEdit
            // is simply re-raised to this helper's own subscribers.
            ConnectedManikinAdapter.DeviceShouldBeDisconnected += DisconnectDevice;
            ConnectedManikinAdapter.DeviceNumberEdit += (sender, currentDeviceT) => DeviceNumberEdit?.Invoke(sender, currentDeviceT);

        }



        /// <summary>
        /// Removes the device from both shared dictionaries and from both adapters, then redraws.
        /// The overlay is hidden only when the app is not in the middle of a connect, so a running
        /// connect keeps its overlay. Any failure is shown to the user and logged instead of being
        /// thrown.
        /// </summary>
        public void SetDeviceAsDisconnected(DeviceCollection deviceCollection)
        {
            try
            {
                DeviceCollection connectedDevice;
                _masterActivity.AndroidApplication.ConnectedDeviceCollections.TryRemove(deviceCollection.ID, out connectedDevice);
                ConnectedManikinAdapter.RemoveDevice(deviceCollection);
                ConnectInitiation conInit;
                _masterActivity.AndroidApplication.TrackConnectedDeviceCollections.TryRemove(deviceCollection.ID, out conInit);
                // A device that has just disconnected is also removed from the available list, so
                // it is not offered again until it is added once more.
                if (_availableconnectionAdapter.Contains(deviceCollection.ID))
                {
                    this._availableconnectionAdapter.RemoveItem(deviceCollection.ID);
                }
                if (!_masterActivity.AndroidApplication.IsConnecting)
                {
                    hideOverlay();
                }
                RedrawGrids();
            }
            catch (Exception ex)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem setting device as disconnected", ex, null, "II61207");
            }
        }

        /// <summary>
        /// Connecting is cleared at once on the calling thread, so taps are accepted again even
        /// before the UI thread hides the layout. Failures are logged and not thrown.
        /// </summary>
        public void hideOverlay()
        {
            this.Connecting = false;
            try
            {
                _masterActivity.RunOnUiThread(() =>
                {
                    if (_lblmsglayout != null)
                    {
                        _lblmsglayout.Visibility = ViewStates.Gone;
                    }

                });
            }
            catch (Exception ex)
            {
                Log.Error("Failed to hide Overlay", ex, "MMCVH02");
            }
        }

        /// <summary>
        /// Text choice: UPDATING shows an empty overlay, CONNECTING shows the connecting text, and
        /// any other state shows the disconnecting text. Connecting is set before the UI work is
        /// posted.
        /// </summary>
        public void showOverlay(Theme.OverlayState Identification)
        {
            this.Connecting = true;
            _masterActivity.RunOnUiThread(() =>
            {
                _lblmsglayout.Visibility = ViewStates.Visible;
                _overlayText.Text = Identification == Theme.OverlayState.UPDATING ? string.Empty : Identification == Theme.OverlayState.CONNECTING ? Localization.Connecting : Localization.Disconnecting;
            });
        }
        /// <summary>
        /// Mode string taken from the constructor's FromId and compared by exact value in
        /// RedrawGrids and OkButton_Click.
        /// </summary>
        private string _stringData = string.Empty;
        /// <summary>
        /// Picks one of three states on the UI thread. If any device is connected, both lists and
        /// an enabled-coloured OK button are shown. If none are connected but some are available,
        /// only the available list and a disabled OK are shown. If neither, only the no-manikins
        /// message and a disabled OK are shown. Example: 0 connected, 2 available, mode
        /// "CompressionClick" gives the available list and a disabled START button.
        /// </summary>
        public void RedrawGrids()
        {
            _masterActivity.RunOnUiThread(() =>
            {
                try
                {
                    if (_masterActivity.AndroidApplication.ConnectedDeviceCollections.Count > 0)
                    {
                        _connectedManikinListLayout.Visibility = ViewStates.Visible;
                        _availableManikinListLayout.Visibility = ViewStates.Visible;
                        _noManikinsConnectedLayout.Visibility = ViewStates.Gone;
                        OkButton.Visibility = ViewStates.Visible;
                        this.OkButton.SetTextColor(SelectedColor);
                    }
                    else if (_availableconnectionAdapter.Count > 0)
                    {
                        _connectedManikinListLayout.Visibility = ViewStates.Gone;
                        _availableManikinListLayout.Visibility = ViewStates.Visible;
                        _noManikinsConnectedLayout.Visibility = ViewStates.Gone;
                        if (_stringData == "CompressionClick")
                        {
                            OkButton.Text = Localization.Start.ToUpper();
                            OkButton.Visibility = ViewStates.Visible;
                            OkButton.Enabled = false;
                        }
                        else if (_stringData == "ManageButton")
                        {
                            OkButton.Text = Localization.Ok;
                            OkButton.Enabled = false;
                            OkButton.Visibility = ViewStates.Visible;
                        }
                    }
                    else
                    {
                        _connectedManikinListLayout.Visibility = ViewStates.Gone;
                        _availableManikinListLayout.Visibility = ViewStates.Gone;
                        _noManikinsConnectedLayout.Visibility = ViewStates.Visible;


                        if (_stringData == "CompressionClick")
                        {
                            OkButton.Text = Localization.Start.ToUpper();
                            OkButton.Visibility = ViewStates.Visible;
                            OkButton.Enabled = false;
                        }
                        else if (_stringData == "ManageButton")
                        {

                            OkButton.Text = Localization.Ok;
                            OkButton.Visibility = ViewStates.Visible;
                            OkButton.Enabled = false;
                        }
                    }
                    // Runs inside the UI-thread lambda, because adapters must be notified on the
                    // UI thread.
                    UpdateManikinList();
                }
                catch (Exception ex)
                {
                    Log.Error("Failed do render grid", ex, "MMCVH01");
                }
            });
        }
        /// <summary>
        /// Refreshes both lists from their adapters' current data. Callers outside RedrawGrids must
        /// already be on the UI thread.
        /// </summary>
        public void UpdateManikinList()
        {
            ConnectedManikinAdapter.NotifyDataSetChanged();
            _availableconnectionAdapter.NotifyDataSetChanged();
        }

        /// <summary>
        /// An async void event handler, so every exception must be caught here. A device that is
        /// not in the connected dictionary is ignored, which also covers repeated taps. On success
        /// the overlay stays up; this method hides it only on failure.
        /// </summary>
        private async void DisconnectDevice(object sender, DeviceCollection device)
        {

            Log.Info("Instructor : About to disconnect the device.", new Dictionary<string, string> { { "device name", device.DeviceName } }, "DisconnectDevice");
            if (!_masterActivity.AndroidApplication.ConnectedDeviceCollections.ContainsKey(device.ID))
            {
                return;
            }
            try
            {
                showOverlay(Theme.OverlayState.DISCONNECTING);
                await DisconnectDeviceLocal(device);
                Log.Info("Instructor : Successfully disconnected the device.", new Dictionary<string, string> { { "device name", device.DeviceName } }, "DisconnectDevice");
            }
            catch (Exception ex)
            {
                Log.Error($"Something went wrong while disconnecting devices:{device.DeviceName}", ex, "DISC20180628");
                hideOverlay();
            }

        }

        /// <summary>
        /// Does nothing unless the device is in the connected dictionary. It marks the device
        /// DISCONNECTING in the tracking dictionary, disconnects it, removes it from the connected
        /// dictionary and redraws. adapterMode true disconnects through the BLE adapter directly
        /// (the reconnect path); otherwise the device collection's own Disconnect is used.
        /// Exceptions reach the caller.
        /// </summary>
        private async Task DisconnectDeviceLocal(DeviceCollection device, bool adapterMode = false)
        {
            try
            {
                DeviceCollection connectedDevice = null;
                if (_masterActivity.AndroidApplication.ConnectedDeviceCollections.TryGetValue(device.ID, out connectedDevice))
                {
                    // The indexer overwrites any earlier tracking entry for this ID, for example a
                    // leftover CONNECTING marker.
                    _masterActivity.AndroidApplication.TrackConnectedDeviceCollections[device.ID] = new ConnectInitiation(device.ID, device, Theme.OverlayState.DISCONNECTING);
                    if (adapterMode)
                    {
                        await Adapter.Current.DisconnectDeviceAsync(device.Device);
                    }
                    else
                    {
                        await connectedDevice.Disconnect(_masterActivity, this);
                    }
                    DeviceCollection removed;
                    _masterActivity.AndroidApplication.ConnectedDeviceCollections.TryRemove(connectedDevice.ID, out removed);
                    RedrawGrids();
                }
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        public event EventHandler<DeviceCollection> DeviceNumberEdit;
        /// <summary>
        /// Maps a device type to its display name. Any type not listed returns an empty string.
        /// </summary>
        private string Devicetype(BleConstants.DeviceType deviceType)
        {
            string type = "";
            switch (deviceType)
            {
                case BleConstants.DeviceType.AdultManikin:
                    type = "Resusci Anne";
                    break;
                case BleConstants.DeviceType.JuniorManikin:
                    type = "Resusci Junior";
                    break;
                case BleConstants.DeviceType.LittleJunior:
                    type = "Little Junior";
                    break;
            }

            return type;
        }
        /// <summary>
        /// Builds "&lt;display name&gt; &lt;localized text&gt;" and shows it as a statement dialog
        /// with a single OK button.
        /// </summary>
        private void showCompatibleMessage(BleConstants.DeviceType dt)
        {
            var Device = Devicetype(dt);
            string StringMessage = string.Format("{0} {1}", Device, Localization.SELDETOAndroidCompatible);

            DialogContinueCancel dcc = new DialogContinueCancel(new string[] { StringMessage }) { ShowLeftButton = false, ShowRightButton = false, ShowMiddleButton = true, MiddleButtonText = Localization.Ok, IsStatement = true };
            _masterActivity.ShowNotification(dcc);

        }
        /// <summary>
        /// The app-level IsConnecting flag is set before the limit check and cleared again if the
        /// check refuses. On success the connect is only started; nothing here waits for the
        /// outcome, and the overlay and the CONNECTING marker stay in place until other code clears
        /// them.
        /// </summary>
        private void _availableManikinList_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            if (Connecting)
            {
                return;
            }
            DeviceCollection devColl = null;
            _masterActivity.AndroidApplication.IsConnecting = true;
            try
            {
                // The tapped row's position indexes straight into the adapter's items.
                devColl = _availableconnectionAdapter[e.Position];
                if (IsOkToConnectToAnotherDevice())
                {
                    showOverlay(Theme.OverlayState.CONNECTING);
                    OkButton.Enabled = false;
                    OkButton.SetTextColor(DisabledColor);
                    // This CONNECTING marker is what DeviceConnectionNotInProgress looks for, so
                    // ConnectDeviceLocal will not start a second connect while it exists.
                    _masterActivity.AndroidApplication.TrackConnectedDeviceCollections[devColl.ID] = new ConnectInitiation(devColl.ID, devColl, Theme.OverlayState.CONNECTING);
                    Log.Info($"Calling the  ConnectToDeviceAsync, device status:{Adapter.Current.ConnectedDevices.ContainsKey(devColl.ID)}", new Dictionary<string, string> { { "devColl name", devColl.DeviceName } }, "_availableManikinList_ItemClick");
                    _masterActivity.DisableOptionMenu();
                    Adapter.Current.ConnectToDevice(devColl.Device);
                }
                else
                {
                    _masterActivity.AndroidApplication.IsConnecting = false;
                }
            }
            catch (Exception ex)
            {
                Log.Error($"Error in clicked manikin", ex, "MMVH02");
                // Undoes the UI and tracking changes made for this attempt: the overlay is hidden
                // and the marker is removed if the device was read. The user then sees a failure
                // dialog.
                hideOverlay();
                if (devColl != null)
                {
                    ConnectInitiation conInit;
                    _masterActivity.AndroidApplication.TrackConnectedDeviceCollections.TryRemove(devColl.ID, out conInit);
                    Log.Info($"ConnectToDeviceAsync throwned exception ", new Dictionary<string, string> { { "devColl name", devColl.DeviceName } }, "_availableManikinList_ItemClick");
                }
                DialogContinueCancel dcc = new DialogContinueCancel(new string[] { Localization.FaliledToConnect }) { ShowLeftButton = false, ShowRightButton = false, ShowMiddleButton = true, MiddleButtonText = Localization.Ok, IsStatement = true };
                _masterActivity.ShowNotification(dcc);
                return;
            }
            finally
            {
                // Runs on every path, including the early return from the catch. devColl may still
                // be null there, which is why ?. is used.
                Log.Info($"_availableManikinList_ItemClick return from here ", new Dictionary<string, string> { { "devColl name", devColl?.DeviceName } }, "_availableManikinList_ItemClick");
            }
        }

        /// <summary>
        /// Used by the reconnect path. It refuses when a connection limit is hit or another device
        /// is marked CONNECTING. The connect itself runs on the UI thread, and the
        /// TaskCompletionSource lets this method await that UI work. The app-level IsConnecting
        /// flag is cleared in every case, including the early return.
        /// </summary>
        private async Task ConnectDeviceLocal(DeviceCollection devColl)
        {
            try
            {
                if (!IsOkToConnectToAnotherDevice() || !DeviceConnectionNotInProgress())
                {
                    hideOverlay();
                    return;
                }

                var uiWork = new TaskCompletionSource<bool>();
                _masterActivity.RunOnUiThread(async () =>
                {
                    try
                    {
                        OkButton.Enabled = false;
                        OkButton.SetTextColor(DisabledColor);
                        _masterActivity.AndroidApplication.TrackConnectedDeviceCollections[devColl.ID] = new ConnectInitiation(devColl.ID, devColl, Theme.OverlayState.CONNECTING);
                        Log.Info($"Calling the  ConnectToDeviceAsync, device status:{Adapter.Current.ConnectedDevices.ContainsKey(devColl.ID)}", new Dictionary<string, string> { { "devColl name", devColl.DeviceName } }, "ConnectDeviceLocal");
                        // The continuation runs whether the connect task succeeded or failed.
                        // Success is judged only by whether the adapter's ConnectedDevices
                        // contains the ID, not by the task's result.
                        await Adapter.Current.ConnectToDeviceAsync(devColl.Device).ContinueWith((t) =>
                        {
                            if (Adapter.Current.ConnectedDevices.ContainsKey(devColl.ID))
                            {
                                DeviceConnectedFromConnectedViewHelper(this, devColl.Device);
                                Console.WriteLine("It is connected");
                                Log.Info($"ConnectToDeviceAsync returned  true", new Dictionary<string, string> { { "devColl name", devColl.DeviceName } }, "ConnectDeviceLocal");
                                // The pending reconnect ID is cleared only if it belongs to this
                                // device; a registration for a different device is kept.
                                _autoConnectDeviceID = _autoConnectDeviceID.Equals(devColl.ID) ? Guid.Empty : _autoConnectDeviceID;
                            }
                            else
                            {
                                if (devColl != null)
                                {
                                    ConnectInitiation conInit;
                                    _masterActivity.AndroidApplication.TrackConnectedDeviceCollections.TryRemove(devColl.ID, out conInit);
                                }
                                Log.Info($"ConnectToDeviceAsync returned  false", new Dictionary<string, string> { { "devColl name", devColl.DeviceName } }, "ConnectDeviceLocal");
                                Console.WriteLine("not connected");
                                hideOverlay();
                            }
                        });
                    }
                    finally
                    {
                        // Signalled in finally, so the awaiting caller is released even if the UI
                        // work throws. TrySetResult does not throw if the result was already set.
                        uiWork.TrySetResult(true);
                    }
                });
                await uiWork.Task;
            }
            catch (Exception ex)
            {

                throw ex;
            }
            finally
            {
                _masterActivity.AndroidApplication.IsConnecting = false;
            }
        }
        /// <summary>
        /// This function should be called only if we need to connect device.
        /// 
        /// </summary>
        /// <returns></returns>
        private bool IsOkToConnectToAnotherDevice()
        {
            // Counts only collections in the CONNECTED state, so ones still connecting or
            // disconnecting do not count toward the limits. Example: if the connected count equals
            // Theme.MaxConnections, the too-many dialog is shown and false is returned. If the
            // check itself throws, the error is logged and the result stays true.
            bool isOkToConnect = true;


            try
            {
                var connectedDevicesCnt = _masterActivity.AndroidApplication.ConnectedDeviceCollections.Values.Count(x => x.ConnectionState == Theme.ConnectionState.CONNECTED);
                if (IsModelSupportsMax3Connections() && connectedDevicesCnt >= Theme.MaxConnectionsHuaweiLite)
                {
                    DialogContinueCancel dcc = new DialogContinueCancel(new string[] { Localization.HuaweiLiteMaxConnectionSupport }) { IsStatement = true, AutoClose = false, ShowMiddleButton = true, MiddleButtonText = Localization.Ok, ShowHeader = true };
                    _masterActivity.ShowNotification(dcc);
                    isOkToConnect = false;
                }
                if (connectedDevicesCnt >= Theme.MaxConnections)
                {
                    DialogContinueCancel dcc = new DialogContinueCancel(new string[] { Localization.TriedToConnectTooManyManikins}) { IsStatement = true, AutoClose = false, ShowMiddleButton = true, MiddleButtonText = Localization.Ok, ShowHeader = true };
                    _masterActivity.ShowNotification(dcc);
                    isOkToConnect = false;
                }
            }
            catch (Exception ex)
            {
                Log.Error("Something went wrong checking number of connected devices to check _maxConnection", ex, "CHKCNCT012");
            }
            return isOkToConnect;
        }

        /// <summary>
        /// Manufacturer string and model table read by IsModelSupportsMax3Connections. Only the
        /// values are matched; the keys are labels only.
        /// </summary>
        private static string Huawei = "HUAWEI";
        private static Dictionary<string, string> HuaweiModels = new Dictionary<string, string>
        {
            {"P20_Lite","ANE-LX1" },
            {"P30_Lite","MAR-LX1A"},
            {"Mate20_Lite","SNE-LX1"},
            {"PSmart","FIG-LX1"},
            {"Mate10_Lite","RNE-L21"},
            {"P8_Lite","PRA-LX1"},
            {"MediaPad_M5_Lite","JDN2-W09"},
            {"MediaPad_M5","CMR-W09"}
        };

        /// <summary>
        /// True only when DeviceInfo.Manufacturer exactly equals the stored manufacturer string and
        /// DeviceInfo.Model exactly equals one of the table values. Both comparisons are ordinal
        /// and case-sensitive, so any other casing returns false.
        /// </summary>
        public static bool IsModelSupportsMax3Connections()
        {
            if (DeviceInfo.Manufacturer.Equals(Huawei))
            {
                return HuaweiModels.Values.ToList().Any((model) => { return model.Equals(DeviceInfo.Model); });
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns false as soon as any tracking entry is in the CONNECTING state. DISCONNECTING
        /// entries do not block a new connect.
        /// </summary>
        private bool DeviceConnectionNotInProgress()
        {
            bool isInProgress = _masterActivity.AndroidApplication.TrackConnectedDeviceCollections.Any((arg) => { return arg.Value.OverlayState == Theme.OverlayState.CONNECTING; });
            return !isInProgress;

        }

        /// <summary>
        /// Navigate the device to Compression screen or Manage device details screen.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OkButton_Click(object sender, EventArgs e)
        {
            // Navigation happens only when at least one collection is CONNECTED. In compression
            // mode, race mode takes precedence over the choking session type, and the compression
            // activity is the fallback.
            Intent intent = null;

            //Coming from compression screen. Navigate to compression screen.
            if (_stringData == "CompressionClick")
            {
                if (_masterActivity.AndroidApplication.ConnectedDeviceCollections.Values.Any(x => x.ConnectionState == Theme.ConnectionState.CONNECTED))
                {
                    Log.Info($"Action : OK button click - navigate to Compression page", null, "OkButton_Click");
                    if (_masterActivity.AndroidApplication.RaceMode)
                    {
                        intent = new Intent(_masterActivity, typeof(SELDETO.Droid.Multimanikin.FormsActivities.RaceActivity));
                        intent.PutExtra("Previous_Page", "Connect Manikin Page");
                    }
                    else if (_masterActivity.AndroidApplication.SessionEvent.SessionType == SessionType.Choking)
                    {
                        // If RunChoking reports that choking is available, this method stops here
                        // without navigating; otherwise it goes to the main activity with the
                        // choking toast flag.
                        var isChokingAvailable = new ChokingManager(_masterActivity).RunChoking(_masterActivity.AndroidApplication.DeviceCollectionList());
                        if (isChokingAvailable)
                            return;

                        intent = new Intent(_masterActivity, typeof(SELDETO.Droid.Multimanikin.MainActivity));
                        intent.PutExtra("ShowChokingToast", true);
                    }
                    else
                    {
                        EventHubHandler.LogEvents(JsonEventDataFactory.GetUserInteractionData("Multiple Manikin connection Page", "Start", "Click"), EventType.ElementInteraction);
                        intent = new Intent(_masterActivity, typeof(SELDETO.Droid.Multimanikin.MultimanikinCompressionActivity));
                        intent.PutExtra("Previous_Page", "Connect Manikin Page");
                    }
                }
            }

            //Coming from Manikin details page and need to navigate to device details page
            else if (_stringData == "ManageButton")
            {
                if (_masterActivity.AndroidApplication.ConnectedDeviceCollections.Values.Any(x => x.ConnectionState == Theme.ConnectionState.CONNECTED))
                {
                    EventHubHandler.LogEvents(JsonEventDataFactory.GetUserInteractionData("Multiple Manikin connection Page", "Ok", "Click"), EventType.ElementInteraction);
                    Log.Info($"Action : START button click - navigate to Main page", null, "OkButton_Click");
                    intent = new Intent(_masterActivity, typeof(MainActivity));
                }
            }
            // intent stays null when nothing is connected or the mode string matches neither
            // value, and the click then has no effect.
            if (intent != null)
            {
                _masterActivity.StartActivity(intent);
            }
        }

        /// <summary>
        /// All returns true on an empty collection, so the info dialog is skipped both when nothing
        /// is connected and when the dictionary is empty.
        /// </summary>
        private void InfoButton_Click(object sender, EventArgs e)
        {
            if (_masterActivity.AndroidApplication.ConnectedDeviceCollections.Values.All(x => x.ConnectionState != Theme.ConnectionState.CONNECTED))
            {
                return;
            }
            Log.Info($"Action : INFO button click - to show the connected manikin details", null, "InfoButton_Click");
            var dcc = new DialogInfoManikin(_masterActivity) { ShowLeftButton = false, ShowMiddleButton = false, ShowRightButton = true, LeftButtonText = "", MiddleButtonText = "", RightButtonText = SELDETOTranslation.AppResources.Localization.Ok, IsStatement = true, ShowHeader = true, HeaderText = SELDETOTranslation.AppResources.Localization.AboutManikins };
            _masterActivity.ShowNotification(dcc);
            // Each click creates a new dialog with its own subscription, and every upgrade click
            // is forwarded through UpgradeImageClick.
            dcc.UpgradeImageClick += Multimanikinconnectedviewhelper_UpgradeImageClick;
        }

        private void Multimanikinconnectedviewhelper_UpgradeImageClick(object sender, DeviceCollection e)
        {
            UpgradeImageClick?.Invoke(sender, e);
        }

        /// <summary>
        /// ID of the single device waiting to be reconnected; Guid.Empty means none is pending.
        /// </summary>
        private System.Guid _autoConnectDeviceID = System.Guid.Empty;
        /// <summary>
        /// The first registration wins: if device A is pending and this is called for B, the ID
        /// stays A, so B is disconnected but TryAutoConnectForNameChange will not reconnect it. The
        /// disconnect always uses adapter mode.
        /// </summary>
        public async Task DisconnectAndRegisterForReConnect(DeviceCollection deviceColl)
        {
            if (_autoConnectDeviceID.Equals(Guid.Empty))
            {
                _autoConnectDeviceID = deviceColl.ID;
            }
            await DisconnectDeviceLocal(deviceColl, true);
        }
        /// <summary>
        /// Acts only for the registered device; any other device is ignored. It shows the blank
        /// UPDATING overlay and sets IsConnecting before ConnectDeviceLocal, which clears the flag
        /// when it finishes.
        /// </summary>
        public async Task TryAutoConnectForNameChange(DeviceCollection devColl)
        {
            if (_autoConnectDeviceID.Equals(devColl.ID))
            {
                showOverlay(Theme.OverlayState.UPDATING);
                 _masterActivity.AndroidApplication.IsConnecting=true;
                await ConnectDeviceLocal(devColl);
            }
        }

        public void RemoveFromAvailableDevices(Guid guid)
        {
            _availableconnectionAdapter.RemoveItem(guid);
        }

        /// <summary>
        /// Checks the available list by ID and, when given, by name, as decided by the adapter's
        /// Contains.
        /// </summary>
        public bool HasDeviceSeenBefore(Guid deviceId,string deviceName = null)
        {
            return _availableconnectionAdapter.Contains(deviceId,deviceName);
        }


        public void AddAvailableDevice(DeviceCollection device)
        {
            _availableconnectionAdapter.Add(device);
        }
        public void AddConnectedDevice(DeviceCollection device)
        {
            ConnectedManikinAdapter.AddItem(device);
        }
        public void RemoveConnectedDevice(DeviceCollection device)
        {
            ConnectedManikinAdapter.RemoveDevice(device);
        }

        /// <summary>
        /// Passes the chosen instruction grid, both lists, their layouts, the no-manikins layout,
        /// the overlay text, the message and both buttons to ViewHelper.CleanUpView.
        /// </summary>
        internal void CleanupViews()
        {
            ViewHelper.CleanUpView(_gridTopSection);
            ViewHelper.CleanUpView(_availableManikinList);
            ViewHelper.CleanUpView(_connectedManikinList);
            ViewHelper.CleanUpView(_availableManikinListLayout);
            ViewHelper.CleanUpView(_connectedManikinListLayout);
            ViewHelper.CleanUpView(_noManikinsConnectedLayout);
            ViewHelper.CleanUpView(_overlayText);
            ViewHelper.CleanUpView(OkButton);
            ViewHelper.CleanUpView(_noManikinsMessage);
            ViewHelper.CleanUpView(_infoButton);
        }
    }
}
