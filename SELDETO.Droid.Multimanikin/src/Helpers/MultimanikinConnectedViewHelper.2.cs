/*
 * Drives the manikin connection screen. It binds the available and connected lists, localized
 * labels and the OK and Info buttons inside a given view, and starts BLE connects and disconnects
 * from list clicks and adapter events. The shared application object holds the connected
 * collections and a tracking map of pending connect or disconnect initiations. This helper reads
 * and updates both, then calls RedrawGrids to choose which layouts and OK-button state to show.
 * The FromId string given to the constructor decides where OK leads. Showing the overlay sets
 * Connecting, which also drives the static IsOverlayVisible flag and blocks further list clicks
 * until the overlay is hidden.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Widget;
using Android.Views;
using static SELDETO.Droid.Common.Theme;
using Android.Graphics;
using static SELDETO.Helpers.EventHelper;
using Zalrevel.PCL.Common.Helpers;
using SELDETO.Droid.Common;
using Zalrevel.Droid.BLE.Services;
using System.Collections.Concurrent;
using SELDETO.Droid.Bluetooth.LE;
using Zalrevel.PCL.Bluetooth.BLE;
using Zalrevel.PCL.Bluetooth.Android;
using SELDETO.Droid.Multimanikin.Fragments;
using Adapter = SELDETO.Droid.Bluetooth.LE.Adapter;
using Log = Zalrevel.PCL.Common.Helpers.Log;
using SELDETO.Droid.Common.Fragments;
using System.Linq;
using static SELDETO.Droid.Multimanikin.Theme;
using AppResources = SELDETOTranslation.AppResources;

namespace SELDETO.Droid.Multimanikin.Helpers
{
   public class Multimanikinconnectedviewhelper
    {
        /// <summary>
        /// Button text colours: the OK button gets SelectedColor in RedrawGrids once at least one
        /// collection is connected, and DisabledColor while a connect is being started from a list
        /// click.
        /// </summary>
        private static readonly Color SelectedColor = new Color(66, 150, 180);
        private static readonly Color NotSelectedColor = new Color(115, 115, 115);
        private static readonly  Color DisabledColor = new Color(188, 188, 188);
        /// <summary>
        /// Static, so it holds the overlay state of whichever helper instance last set Connecting;
        /// in this code it is written only through the Connecting setter.
        /// </summary>
        public static bool IsOverlayVisible;

        private bool _isConnecting;

        private ConnectDetailActivity _MasterActivity;
        private View _view;

        public ListView _availableManikinList;
        public ListView _connectedManikinList;
        public RelativeLayout _availableManikinListLayout;
        public RelativeLayout _connectedManikinListLayout;
        public RelativeLayout _noManikinsConnectedLayout;
        public RelativeLayout _lblmsglayout;
        public TextView _overlayText;
        public LinearLayout _layoutTopSection;
        public Button _okButton;
        public TextView _NoManikinsMessage;
        public Button _InfoButton;
        public TextView _textConnectManikin1;
        public TextView _textConnectManikin2;
        public TextView _noManikinsMessage;
        public TextView _avilableManikinLabel;
        public TextView _connectedManikinUpper;


        /// <summary>
        /// Setting this also mirrors the value into IsOverlayVisible. showOverlay sets it true and
        /// hideOverlay sets it false, and clicks on the available list are ignored while it is
        /// true.
        /// </summary>
        public bool Connecting
        {
            get => _isConnecting;
            set
            {
                _isConnecting = value;
                IsOverlayVisible = _isConnecting;
            }
        }
        /// <summary>
        /// Built from a new list copied from the application's connected collections at
        /// construction time, so later changes reach it only through AddConnectedDevice,
        /// RemoveConnectedDevice or SetDeviceAsDisconnected, followed by NotifyDataSetChanged.
        /// </summary>
        public Resources.Adapters.ConnectedManikinAdapter _connectedManikinAdapter { get; set; }
        /// <summary>
        /// Starts empty; entries arrive through AddAvailableDevice and leave through
        /// RemoveFromAvailableDevices or SetDeviceAsDisconnected.
        /// </summary>
        public Resources.Adapters.AvailableConnectionsAdapter _availableconnectionAdapter { get; set; }
        /// <summary>
        /// Re-raised from the connected adapter's own DeviceNumberEdit event, with the adapter's
        /// sender passed through, so subscribers can listen on this helper instead of on the
        /// adapter.
        /// </summary>
        public event EventHandler<DeviceCollection> DeviceNumberEdit;
        /// <summary>
        /// Given an empty delegate so the connect continuation can invoke it without a null check;
        /// it is raised only when the adapter lists the device as connected after
        /// ConnectToDeviceAsync.
        /// </summary>
        public event EventHandler<Zalrevel.PCL.Bluetooth.BLE.IDevice> DeviceConnectedFromConnectedViewHelper = delegate {};
        /// <summary>
        /// Holds the constructor's FromId and is compared with "CompressionClick" and
        /// "ManageButton" in RedrawGrids and the OK click handler. With any other value the OK
        /// click does nothing.
        /// </summary>
        string stringData = "";
        /// <summary>
        /// Each FindViewById lookup expects the layout to contain that id, because the following
        /// Text, Click or LayoutParameters assignment uses the result directly.
        /// </summary>
        public Multimanikinconnectedviewhelper(ConnectDetailActivity MasterActivity, View view,  string FromId)
        {
            stringData = FromId;
            _MasterActivity = MasterActivity;

            _view = view;

            _availableManikinList = _view.FindViewById<ListView>(Resource.Id.listViewLeftAvailableManikinList);

            _availableManikinList.ItemClick += _availableManikinList_ItemClick;
            _connectedManikinList = _view.FindViewById<ListView>(Resource.Id.listViewConnectedManikinList);

            _availableManikinListLayout = _view.FindViewById<RelativeLayout>(Resource.Id.relativeLayoutLeftAvailableManikinList);
            _connectedManikinListLayout = _view.FindViewById<RelativeLayout>(Resource.Id.relativeLayoutconnectedManikinList);
            _noManikinsConnectedLayout = _view.FindViewById<RelativeLayout>(Resource.Id.relativeLayoutNoManikinContainer);
            _lblmsglayout = _view.FindViewById<RelativeLayout>(Resource.Id.lblMessagelayout);
            _textConnectManikin1 = _view.FindViewById<TextView>(Resource.Id.textViewHowToConnectManikin1);
            _textConnectManikin1.Text = AppResources.Localization.AreYourManikinsActivated;

            _textConnectManikin2 = _view.FindViewById<TextView>(Resource.Id.textViewHowToConnectManikin2);
            _textConnectManikin2.Text = AppResources.Localization.CoupleOfChestCompressions;

            _NoManikinsMessage = view.FindViewById<TextView>(Resource.Id.textViewNoManikinConnected);
            _NoManikinsMessage.Text = AppResources.Localization.NoManikinsConnected;

            _avilableManikinLabel = view.FindViewById<TextView>(Resource.Id.textViewAvailableManikin);
            _avilableManikinLabel.Text = AppResources.Localization.AvailableManikins;

            _connectedManikinUpper = view.FindViewById<TextView>(Resource.Id.textViewConnectedManikinsUpperPart);
            _connectedManikinUpper.Text = AppResources.Localization.ConnectedManikins;

            _overlayText = _view.FindViewById<TextView>(Resource.Id.lblMessage);
            _layoutTopSection = _view.FindViewById<LinearLayout>(Resource.Id.layoutTopSection);
            // Non-phones get 20 sp and 13 sp instruction text and a top section 400 pixels high.
            // Phones get 25 sp and 18 sp text and a 600-pixel top section.
            if ( !_MasterActivity.AndroidApplication.IsPhone )
            {
                _textConnectManikin1.SetTextSize(Android.Util.ComplexUnitType.Sp, 20f);
                _textConnectManikin2.SetTextSize(Android.Util.ComplexUnitType.Sp, 13f);
                var layoutParams = new
                Android.Widget.LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, 400);

                _layoutTopSection.LayoutParameters = layoutParams;
            }
            else
            {
                _textConnectManikin1.SetTextSize(Android.Util.ComplexUnitType.Sp, 25f);
                _textConnectManikin2.SetTextSize(Android.Util.ComplexUnitType.Sp, 18f);
                var layoutParams = new
                Android.Widget.LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, 600);

                _layoutTopSection.LayoutParameters = layoutParams;
            }
            _NoManikinsMessage = _view.FindViewById<TextView>(Resource.Id.textViewNoManikinConnected);
           
            _okButton = _view.FindViewById<Button>(Resource.Id.buttonOkConnectedManikin);
            _okButton.Text = AppResources.Localization.Ok;
            _okButton.Click += _okButton_Click;
            // OK stays hidden until RedrawGrids sets its visibility from the connection state.
            _okButton.Visibility = ViewStates.Gone;

            _InfoButton = _view.FindViewById<Button>(Resource.Id.buttonInfoConnectedManikin);
            _InfoButton.Click += _InfoButton_Click;

            _availableconnectionAdapter = new Resources.Adapters.AvailableConnectionsAdapter(new List<DeviceCollection>(), _MasterActivity);
            _availableManikinList.Adapter = _availableconnectionAdapter;

            // ConnectedDeviceCollections is a concurrent dictionary, and Values.ToList takes its
            // current values as the adapter's starting rows.
            _connectedManikinAdapter = new Resources.Adapters.ConnectedManikinAdapter(_MasterActivity.AndroidApplication.ConnectedDeviceCollections.Values.ToList(), _MasterActivity);
            _connectedManikinList.Adapter = _connectedManikinAdapter;
             // A disconnect request from a row in the connected list runs through DisconnectDevice
             // below.
             _connectedManikinAdapter.DeviceShouldBeDisconnected += DisconnectDevice;
             _connectedManikinAdapter.DeviceNumberEdit += (sender, currentDeviceT) =>
             {
                 DeviceNumberEdit?.Invoke(sender, currentDeviceT);
             };

        }

        /// <summary>
        /// Cleans up after a device has gone away. It drops the device from the application's
        /// connected and tracking maps and from the connected adapter, and removes it from the
        /// available list if the adapter finds its id (checked with a null name). It then hides the
        /// overlay unless the application still reports a connect in progress, and redraws. Ids
        /// that are not in a map do no harm, because TryRemove just returns false. Errors are shown
        /// and logged, not thrown.
        /// </summary>
        public void SetDeviceAsDisconnected(DeviceCollection deviceCollection)
        {
            try
            {
                _MasterActivity.AndroidApplication.ConnectedDeviceCollections.TryRemove(deviceCollection.ID, out var remove);
                _connectedManikinAdapter.RemoveDevice(deviceCollection);
                _MasterActivity.AndroidApplication.TrackConnectedDeviceCollections.TryRemove(deviceCollection.ID, out var removeInitiation);

                if (_availableconnectionAdapter.Contains(deviceCollection.ID, null))
                {
                    _availableconnectionAdapter.RemoveItem(deviceCollection.ID);
                }
                // While a connect is still running the overlay stays up, so this disconnect
                // cleanup does not remove the connecting message.
                if (!_MasterActivity.AndroidApplication.IsConnecting)
                {
                    hideOverlay();
                }

                RedrawGrids();
            }
            catch (Exception ex)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem setting device as disconnected", ex, err: "II61207");
            }

        }

        /// <summary>
        /// Clears Connecting at once on the calling thread but hides the message layout through
        /// RunOnUiThread, so the flag can read false slightly before the overlay disappears.
        /// </summary>
        public void hideOverlay()
        {
            Connecting = false;
            try
            {
                _MasterActivity.RunOnUiThread(() =>
                {
                    if (_lblmsglayout != null)
                    {
                        _lblmsglayout.Visibility = ViewStates.Gone;
                    }
                 
                });
            }
            catch (Exception ex) { }

        }

        /// <summary>
        /// Connecting is set before the UI-thread post, so list clicks are refused even before the
        /// overlay is drawn. Any state other than CONNECTING shows the disconnecting text.
        /// </summary>
        public void showOverlay(OverlayState Identification)
        {
            Connecting = true;
            _MasterActivity.RunOnUiThread(() =>
            {
                _lblmsglayout.Visibility = ViewStates.Visible;
                _overlayText.Text = Identification == OverlayState.CONNECTING ? AppResources.Localization.Connecting : AppResources.Localization.Disconnecting;
            });
        }

      
        /// <summary>
        /// Picks one of three screen states on the UI thread, by priority. If any collection is
        /// connected, both lists and an enabled OK are shown. Otherwise, if any device is
        /// available, only the available list is shown. Otherwise the no-manikins layout is shown.
        /// In the last two states OK is shown disabled, titled START for CompressionClick or OK for
        /// ManageButton. Both adapters are then refreshed. Exceptions are logged rather than
        /// rethrown, because this runs inside a UI-thread callback.
        /// </summary>
        public  void RedrawGrids()
        {
            _MasterActivity.RunOnUiThread(() =>
            {
               try
               { if (_MasterActivity.AndroidApplication.ConnectedDeviceCollections.Count > 0)
                  {
                    _connectedManikinListLayout.Visibility = ViewStates.Visible;
                    _availableManikinListLayout.Visibility = ViewStates.Visible;
                    _noManikinsConnectedLayout.Visibility = ViewStates.Gone;
                    // In this state the OK text keeps whatever was set earlier; only visibility,
                    // enabled state and colour change.
                    _okButton.Visibility = ViewStates.Visible;
                    _okButton.Enabled = true;
                    _okButton.SetTextColor(SelectedColor);


                }
                else if (_availableconnectionAdapter.Count > 0)
                {
                    _connectedManikinListLayout.Visibility = ViewStates.Gone;
                    _availableManikinListLayout.Visibility = ViewStates.Visible;
                    _noManikinsConnectedLayout.Visibility = ViewStates.Gone;
                        if (stringData == "CompressionClick")
                        {
                        _okButton.Text = AppResources.Localization.START;
                        _okButton.Visibility = ViewStates.Visible;
                        _okButton.Enabled = false;
                    }
                        else if(stringData=="ManageButton")
                        {
                            _okButton.Text = AppResources.Localization.Ok;
                            _okButton.Enabled = false;
                            _okButton.Visibility = ViewStates.Visible;
                        }
                }
                else
                {
                    _connectedManikinListLayout.Visibility = ViewStates.Gone;
                    _availableManikinListLayout.Visibility = ViewStates.Gone;
                    _noManikinsConnectedLayout.Visibility = ViewStates.Visible;
                        if (stringData == "CompressionClick")
                        {
                            _okButton.Text = AppResources.Localization.START;
                            _okButton.Visibility = ViewStates.Visible;
                            _okButton.Enabled = false;
                        }
                        else if (stringData == "ManageButton")
                        {
                            _okButton.Text = AppResources.Localization.Ok;
                            _okButton.Visibility = ViewStates.Visible;
                            _okButton.Enabled = false;
                        }
                       
                }

                // Refreshing inside the same UI-thread callback keeps the list rows in step with
                // the layouts just chosen.
                UpdateManikinList();
               }
               catch (Exception e)
               {
                  Log.Error("Failed do render grid", e, err: "MMCVH01");
               }
            });
        }

        /// <summary>
        /// RedrawGrids calls this from the UI thread. Any other caller needs to be on it too, since
        /// these adapters feed ListViews.
        /// </summary>
        public void UpdateManikinList()
        {
            this._connectedManikinAdapter.NotifyDataSetChanged();

            this._availableconnectionAdapter.NotifyDataSetChanged();
        }


        /// <summary>
        /// Handles a disconnect request from the connected adapter. It is async void because it is
        /// an event handler, so every failure has to be caught here: the error is logged and the
        /// overlay hidden. If the id is in the connected map, a DISCONNECTING initiation is
        /// recorded before Disconnect is awaited, and then the entry is removed and the grids
        /// redrawn. If the id is not in the map, only the overlay is hidden. The closing info log
        /// is written on both paths.
        /// </summary>
        private async void DisconnectDevice(object sender, DeviceCollection device)
        {
            try
            {

                Log.Info("Instructor : About to disconnect the device.",
                    new Dictionary<string, string>
                {
                    {"device name", device.DeviceName }
                },
                tag: "DisconnectDevice");
                showOverlay(OverlayState.DISCONNECTING);
                DeviceCollection connectedDevice = null;

                if (_MasterActivity.AndroidApplication.ConnectedDeviceCollections.TryGetValue(device.ID, out connectedDevice))
                {
                    // Recording the initiation before the await lets code that reads the tracking
                    // map see this id as disconnecting while the call is pending. It overwrites
                    // any earlier entry for the same id.
                    _MasterActivity.AndroidApplication.TrackConnectedDeviceCollections[device.ID] = new ConnectInitiation(device.ID, device,
                            OverlayState.DISCONNECTING);
                    await connectedDevice.Disconnect(_MasterActivity, this);
                   _MasterActivity.AndroidApplication.ConnectedDeviceCollections.TryRemove(connectedDevice.ID, out var x);

                    RedrawGrids();

                }
                else
                {
                    hideOverlay();
                }
                Log.Info("Instructor : Successfully disconnected the device.",
                    new Dictionary<string, string>
                {
                    {"device name", device.DeviceName }
                },
                tag: "DisconnectDevice");
            }
            catch (Exception ex)
            {

                Log.Error($"Something went wrong while disconnecting devices:{device.DeviceName}", ex, err: "DISC20180628");
                hideOverlay();
            }
        }


        /// <summary>
        /// Maps the three listed device types to fixed display names; any other type yields an
        /// empty name.
        /// </summary>
        private string Devicetype(BleConstants.DeviceType deviceType)
        {
            string type = "";
            switch (deviceType)
            {
                case BleConstants.DeviceType.RJUNIOR:
                    type = "Resusci Junior";
                    break;
                case BleConstants.DeviceType.ANNE:
                    type = "Resusci Anne";
                    break;
                case BleConstants.DeviceType.LITTLE_JUNIOR:
                    type = "Little Junior";
                    break;
            }


            return type;
        }


        /// <summary>
        /// Shows a single-button statement dialog with the device type name followed by the
        /// localized compatibility text.
        /// </summary>
        private void showCompatibleMessage(BleConstants.DeviceType dt)
        {

            var type = Devicetype(dt);
            var msg = $"{type} {AppResources.Localization.SELDETOAndroidCompatible}";
            var dialog = new DialogContinueCancel(
                 msg
                ) { ShowLeftButton = false, ShowRightButton = false, ShowMiddleButton = true, MiddleButtonText = AppResources.Localization.Ok, IsStatement = true };


            _MasterActivity.ShowNotification<DialogContinueCancel>(dialog);
        }

        /// <summary>
        /// Starts a connection to the tapped available device. It returns at once while Connecting
        /// is true. The application-wide IsConnecting flag is set here and cleared in finally when
        /// this method returns. The connect goes ahead only if the connection limit allows it and
        /// no tracking entry is in CONNECTING state. The work then runs as an async lambda on the
        /// UI thread: overlay on, OK disabled and greyed, a CONNECTING initiation recorded, then
        /// ConnectToDeviceAsync.
        /// </summary>
        void _availableManikinList_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            if (Connecting)
            {
                return;
            }
            
            DeviceCollection clickedItem = null;
            _MasterActivity.AndroidApplication.IsConnecting = true;
            try
            {
                // The click position indexes the adapter directly; an invalid position throws into
                // the catch below, which shows the failed-to-connect dialog.
                clickedItem = this._availableconnectionAdapter[e.Position];
                // IsOkToConnectToAnotherDevice shows its own dialog when the limit is reached.
                // Because && short-circuits, DeviceConnectionNotInProgress is not evaluated in
                // that case.
                if (IsOkToConnectToAnotherDevice() && DeviceConnectionNotInProgress())
                {
                    _MasterActivity.RunOnUiThread(async () =>
                    {
                        showOverlay(OverlayState.CONNECTING);
                        _okButton.Enabled = false;
                        _okButton.SetTextColor(DisabledColor);
                        _MasterActivity.AndroidApplication.TrackConnectedDeviceCollections[clickedItem.ID] = new ConnectInitiation(clickedItem.ID, clickedItem,
                             OverlayState.CONNECTING);

                        Log.Info($"Calling the  ConnectToDeviceAsync, device status:{Adapter.Current.ConnectedDevices.ContainsKey(clickedItem.ID)}",
                                   new Dictionary<string, string>
                                   {
                                              { "devColl name", clickedItem.DeviceName}
                                   },
                                   tag: "_availableManikinList_ItemClick");

                        // Success is judged by whether the adapter's ConnectedDevices contains the
                        // id afterwards, not by the task's result. A faulted task is logged and
                        // then still goes through the same containment check.
                        await Adapter.Current.ConnectToDeviceAsync(clickedItem.Device).ContinueWith(t =>
                       {
                           if (t.IsFaulted)
                           {
                               Log.Error("Error in clicked manikin", t.Exception, err: "MMVH02");
                           }
                           // This branch only raises the event and logs; the tracking entry and
                           // the overlay are left as they are.
                           if (Adapter.Current.ConnectedDevices.ContainsKey(clickedItem.ID))
                           {
                              DeviceConnectedFromConnectedViewHelper(this, clickedItem.Device);
                              Console.WriteLine("It is connected");
                               Log.Info("ConnectToDeviceAsync returned  true",
                                    new Dictionary<string, string>
                                    {
                                              { "devColl name", clickedItem.DeviceName}
                                    },
                                    tag: "_availableManikinList_ItemClick");

                           }
                           else
                           {
                               // On failure the CONNECTING entry is removed so that
                               // DeviceConnectionNotInProgress allows a new attempt. The overlay
                               // is hidden before the failure dialog is posted.
                               if (clickedItem != null)
                               {
                                   _MasterActivity.AndroidApplication.TrackConnectedDeviceCollections.TryRemove(clickedItem.ID, out var remove);

                               }

                               Log.Info("ConnectToDeviceAsync returned  false",
                                    new Dictionary<string, string>
                                    {
                                              { "devColl name", clickedItem.DeviceName}
                                    },
                                    tag: "_availableManikinList_ItemClick");
                               Console.WriteLine("not connected");
                               hideOverlay();
                               // A ContinueWith continuation with no scheduler given may run off
                               // the UI thread, so the dialog is posted back to it.
                               _MasterActivity.RunOnUiThread(() =>
                               {
                                   var dialogFailed = new DialogContinueCancel(AppResources.Localization.FaliledToConnect) { ShowLeftButton = false, ShowRightButton = false, ShowMiddleButton = true, MiddleButtonText = AppResources.Localization.Ok, IsStatement = true };
                                   _MasterActivity.ShowNotification<DialogContinueCancel>(dialogFailed);
                               });
                           }

                       });
                    });
                }
            }
            catch (Exception exception)
            {
                // Catches failures raised before the async lambda is posted, such as an invalid
                // position. Exceptions inside the posted lambda do not come back to this catch.
                Log.Error("Error in clicked manikin", exception, err: "MMVH02");
                hideOverlay();
                if (clickedItem != null)
                {
                    _MasterActivity.AndroidApplication.TrackConnectedDeviceCollections.TryRemove(clickedItem.ID, out var removeInitiation);
                    Log.Info("ConnectToDeviceAsync throwned exception ",
                                 new Dictionary<string, string>
                                 {
                                              { "devColl name", clickedItem.DeviceName}
                                 },
                                 tag: "_availableManikinList_ItemClick");

                }

                var dialogError = new DialogContinueCancel(AppResources.Localization.FaliledToConnect) { ShowLeftButton = false, ShowRightButton = false, ShowMiddleButton = true, MiddleButtonText = AppResources.Localization.Ok, IsStatement = true };
                _MasterActivity.ShowNotification<DialogContinueCancel>(dialogError);
            }
            finally
            {
                // Runs as soon as the connect work has been posted, not when ConnectToDeviceAsync
                // completes.
                _MasterActivity.AndroidApplication.IsConnecting = false;
                Log.Info("_availableManikinList_ItemClick return from here ",
                                 new Dictionary<string, string>
                                 {
                                              { "devColl name", clickedItem?.DeviceName}
                                 },
                                 tag: "_availableManikinList_ItemClick");
            }
        }

        /// <summary>
        /// Counts collections whose state is CONNECTED and refuses, with a dialog, when the count
        /// is at or above Theme.MaxConnections. For example, if the limit were 6, six connected
        /// gives false and five gives true. If counting throws, the error is logged and true is
        /// returned, so the click proceeds.
        /// </summary>
        bool IsOkToConnectToAnotherDevice()
        {
            bool flag = true;
            try
            {
                var numberOfConnectedDevices = _MasterActivity.AndroidApplication.ConnectedDeviceCollections.Values.Count(x => x.ConnectionState == Theme.ConnectionState.CONNECTED);
                if (numberOfConnectedDevices >= Theme.MaxConnections)
                {
                    var dialogTestTimerReset = new DialogContinueCancel(AppResources.Localization.TriedToConnectTooManyManikins) { IsStatement = true, AutoClose = false, ShowMiddleButton = true, MiddleButtonText = AppResources.Localization.Ok, ShowHeader = true };
                    _MasterActivity.ShowNotification<DialogContinueCancel>(dialogTestTimerReset);
                    flag = false;
                }
            }
            catch (Exception exception)
            {
                Log.Error("Something went wrong checking number of connected devices to check _maxConnection", exception, err: "CHKCNCT012");
            }

            return flag;
        }

        /// <summary>
        /// True when no tracking entry is in CONNECTING state; DISCONNECTING entries do not block a
        /// new connect.
        /// </summary>
        bool DeviceConnectionNotInProgress()
        {
            var connectingDevice = _MasterActivity.AndroidApplication.TrackConnectedDeviceCollections.Any(arg => arg.Value.OverlayState == OverlayState.CONNECTING);
            return !connectingDevice;
        }
        /// <summary>
        /// Acts only when at least one collection is CONNECTED; otherwise the click does nothing.
        /// With CompressionClick it opens the race screen in race mode and the compression screen
        /// otherwise, passing the previous page name. With ManageButton it opens the main activity.
        /// </summary>
        void _okButton_Click(object sender, EventArgs e)
        {
            if (stringData == "CompressionClick")
            {
                if (_MasterActivity.AndroidApplication.ConnectedDeviceCollections.Values.Any(x => x.ConnectionState == Theme.ConnectionState.CONNECTED))
                {
                    Log.Info("Action : OK button click - navigate to Compression page", tag: "_okButton_Click");

                    Intent intent;

                    if (_MasterActivity.AndroidApplication.RaceMode)
                    {
                        intent = new Intent(_MasterActivity, typeof(FormsActivities.RaceActivity));
                    }
                    else
                    {
                        intent = new Intent(_MasterActivity, typeof(MultimanikinCompressionActivity));
                    }

                    intent.PutExtra("Previous_Page", "Connect Manikin Page");
                    _MasterActivity.StartActivity(intent);
                }
            }
            else if (stringData == "ManageButton")
            {
                if (_MasterActivity.AndroidApplication.ConnectedDeviceCollections.Values.Any(x => x.ConnectionState == Theme.ConnectionState.CONNECTED))
                {
                    Log.Info("Action : START button click - navigate to Main page", tag: "_okButton_Click");

                    Intent intent = new Intent(_MasterActivity, typeof(MainActivity));

                    _MasterActivity.StartActivity(intent);
                }
            }
        }



        /// <summary>
        /// Returns unless some collection is CONNECTED; All over an empty map is true, so an empty
        /// map also returns. Otherwise it shows the manikin info dialog and forwards that dialog's
        /// upgrade-image clicks through UpgradeImageClick.
        /// </summary>
        void _InfoButton_Click(object sender, EventArgs e)
        {
            if (_MasterActivity.AndroidApplication.ConnectedDeviceCollections.Values.All(x => x.ConnectionState != Theme.ConnectionState.CONNECTED))
            {
                return;
            }

            Log.Info("Action : INFO button click - to show the connected manikin details", tag: "_InfoButton_Click");

            var dialogInfoManikin = new DialogInfoManikin(_MasterActivity)
            {
                ShowLeftButton = false,

                ShowMiddleButton = false,

                ShowRightButton = true,

                LeftButtonText = "",
                MiddleButtonText = "",
                RightButtonText = AppResources.Localization.Ok,
                IsStatement=true,
                ShowHeader=true,
                HeaderText= AppResources.Localization.AboutManikins
            };

            _MasterActivity.ShowNotification<DialogInfoManikin>(dialogInfoManikin);

            // Each Info click builds a new dialog with its own subscription, attached after the
            // dialog has been handed to ShowNotification.
            dialogInfoManikin.UpgradeImageClick += Multimanikinconnectedviewhelper_UpgradeImageClick;

        }

        public event EventHandler<DeviceCollection> UpgradeImageClick = delegate { };
        /// <summary>
        /// Re-raises the info dialog's upgrade click with the dialog as sender and the chosen
        /// collection as argument.
        /// </summary>
        private void Multimanikinconnectedviewhelper_UpgradeImageClick(object sender, DeviceCollection e)
        {
            UpgradeImageClick?.Invoke(sender, e);
        }
        /// <summary>
        /// Removal is by id alone, regardless of name.
        /// </summary>
        public void RemoveFromAvailableDevices(Guid guid)
        {
            _availableconnectionAdapter.RemoveItem(guid);
        }

        /// <summary>
        /// Passes both id and name to the adapter's Contains; how the two are matched is decided by
        /// the adapter.
        /// </summary>
        public bool HasDeviceSeenBefore(Guid deviceId, string deviceName)
        {
            return _availableconnectionAdapter.Contains(deviceId, deviceName);
        }

        /// <summary>
        /// This and the two methods below only change adapter contents. The lists show the change
        /// after NotifyDataSetChanged, for example through RedrawGrids.
        /// </summary>
        public void AddAvailableDevice(DeviceCollection device)
        {
            _availableconnectionAdapter.Add(device);
        }

        public void AddConnectedDevice(DeviceCollection device)
        {
            _connectedManikinAdapter.AddItem(device);
        }

        public void RemoveConnectedDevice(DeviceCollection device)
        {
            _connectedManikinAdapter.RemoveDevice(device);
        }

    }
}
