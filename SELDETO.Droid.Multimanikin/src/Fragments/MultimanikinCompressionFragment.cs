/*
 * Runs the live session screen that shows one grid cell per connected manikin device and switches
 * the three bottom buttons between the waiting, live, score and saving layouts. OnCreateView drops
 * devices that are not connected, sizes the grid from how many remain, and listens to the
 * adapter's SessionStarted and SessionEnded events, which drive the button layout through a pair
 * of counters. The overall state comes from the status of every cell in the application's
 * DeviceCells list, and the End button's action depends on that state. Saving walks the
 * application's SessionEvents list in order, fills in rescuer and manikin names from the matching
 * cells, and writes each event to local storage. Bluetooth turning off or devices disconnecting
 * end the sessions and show dialogs, guarded by a shared closing flag so each ending dialog
 * appears once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Threading;
using System.Timers;
using Android.Bluetooth;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Zalrevel.PCL.Bluetooth.BLE;
using SELDETO.Droid.Bluetooth.LE;
using SELDETO.Droid.Common;
using Android.Util;
using Android.Runtime;
using static SELDETO.Droid.Multimanikin.Theme;
using Zalrevel.PCL.Common.Helpers;
using Zalrevel.PCL.Common.JsonEventHub;
using SELDETO.Droid.Common.Fragments;
using SELDETO.PCL.Models;
using JsonEvents;
using SELDETO.Droid.Multimanikin;
using Log = Zalrevel.PCL.Common.Helpers.Log;

namespace SELDETO.Droid.Multimanikin.Fragments
{
    /// <summary>
    /// OnCreateView casts Activity to BaseActionBarActivity outside any try block, so the host
    /// activity must be of that type or view creation throws. Almost every method below reads state
    /// through that activity's AndroidApplication, so it is shared with other screens.
    /// </summary>
    public class MultimanikinCompressionFragment : BaseSessionFragment
    {
        private AndroidX.RecyclerView.Widget.RecyclerView.LayoutManager mLayoutManager;
        /// <summary>
        /// Whole-class state that getSessionStatus derives from the individual cell statuses. It is
        /// recomputed on every read and never stored.
        /// </summary>
        public enum ClassSessionStatus
        {
            AllWaitingForFirstCompression= 0,
            AtLeastOneSessionIsRunning= 1,
            AllSessionsHasEnded= 2,
            SomeSessionsHasEndedSomeAreWaitingForFirstCompression = 3
        }

        public List<DeviceCell> mycell;

        private MultimanikinAdapter multimanikinAdapter;
        public Button LeftButton, RightButton, MiddleButton;
        private System.Timers.Timer _timer;
        private int _sessionsStarted;
        private AndroidX.RecyclerView.Widget.RecyclerView _manikinGrid;
        private TextView _textSaveOverlay;

        /// <summary>
        /// Counts of SessionEnded and SessionStarted events seen from the adapter since the view
        /// was created or last reset by ResetAKATryAgainSessions. The started count only triggers
        /// the live layout when it first reaches 1.
        /// </summary>
        int howManySessionEnded;
        int howManySessionStarted;

        private BaseActionBarActivity _mainActivity;
        /// <summary>
        /// Set by the first SessionEnded event so the score layout is wired only once per round.
        /// ResetAKATryAgainSessions clears it.
        /// </summary>
        private bool isRegisterbutton = false;

        private Helpers.BluetoothStateChangeService bluetoothStateChangeService;
        /// <summary>
        /// Set when an ending dialog is shown for Bluetooth off or all manikins disconnected. Both
        /// paths check it first, so at most one such dialog appears for the life of this fragment.
        /// </summary>
        private bool closing;
        public MultimanikinCompressionFragment()
        {
        }

        public MultimanikinCompressionFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            //Does Require Javadoc Constructor for Inherited Xamarin Fragments
        }

        public override View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container,
            Android.OS.Bundle savedInstanceState)
        {
            //Metric
            EventHubHandler.LogEvents(JsonEventDataFactory.GetUserInteractionData("Session Page", null, "Page Open"));

            mycell = new List<DeviceCell>();
            //Assigning the view
            var view = inflater.Inflate(Resource.Layout.bottom_connectcell, container, false);

            _mainActivity = (BaseActionBarActivity)Activity;
            // 10000 ms, so the saving overlay fails after 10 seconds. The timer is only started by
            // ShowWaitingOverlay.
            _timer = new System.Timers.Timer
            {
                Interval = 10000
            };
            try
            {
                Adapter.Current.StopScanningForDevices();

                LeftButton = view.FindViewById<Button>(Resource.Id.leftButton);
                LeftButton.Text = SELDETOTranslation.AppResources.Localization.TryAgain;
                RightButton = view.FindViewById<Button>(Resource.Id.rightButton);
                RightButton.Text = SELDETOTranslation.AppResources.Localization.End;
                MiddleButton = view.FindViewById<Button>(Resource.Id.middleButton);
                MiddleButton.Text = SELDETOTranslation.AppResources.Localization.Save;

                _manikinGrid = view.FindViewById<AndroidX.RecyclerView.Widget.RecyclerView>(Resource.Id.recyclerView);
                _textSaveOverlay = view.FindViewById<TextView>(Resource.Id.textSavingOverlay);


                DisplayMetrics metrics = _mainActivity.Resources.DisplayMetrics;
                float width = metrics.WidthPixels;
                float height = metrics.HeightPixels;

                // Devices that are not connected, or disconnected but still shown, are removed
                // from the shared collection first, so the layout choice and the adapter below
                // only see the devices that remain.
                List<Guid> devicekeys = _mainActivity.AndroidApplication.ConnectedDeviceCollections.Values.Where(x => x.ConnectionState == Theme.ConnectionState.NOT_CONNECTED || x.ConnectionState == Theme.ConnectionState.DISCONNECTED_LIVE_BUT_SHOWING).Select(x => x.ID).ToList();
                foreach (Guid key in devicekeys)
                {
                    DeviceCollection c;
                    _mainActivity.AndroidApplication.ConnectedDeviceCollections.TryRemove(key, out c);
                }

                // Exactly one device gets a single full-height column. Two devices also get one
                // column, but each cell's height is reduced by 260 px on a phone and 200 px
                // otherwise. Any other count, including zero, gets two columns with the same
                // reduction.
                if (_mainActivity.AndroidApplication.ConnectedDeviceCollections.Count == 1)
                {
                    mLayoutManager = new AndroidX.RecyclerView.Widget.GridLayoutManager(_mainActivity, 1);
                }
                else if (_mainActivity.AndroidApplication.ConnectedDeviceCollections.Count == 2)
                {
                    if(_mainActivity.AndroidApplication.IsPhone)
                    {
                        height = metrics.HeightPixels - 260;
                    }
                    else
                    {
                        height = metrics.HeightPixels - 200;
                    }
                    mLayoutManager = new AndroidX.RecyclerView.Widget.GridLayoutManager(_mainActivity, 1);
                }
                else
                {
                    if (_mainActivity.AndroidApplication.IsPhone)
                    {
                        height = metrics.HeightPixels - 260;
                    }
                    else
                    {
                        height = metrics.HeightPixels - 200;
                    }
                    mLayoutManager = new AndroidX.RecyclerView.Widget.GridLayoutManager(_mainActivity, 2);
                }
                // The session event list is emptied so that saving later only sees events produced
                // on this screen.
                _manikinGrid.SetLayoutManager(mLayoutManager);
                _mainActivity.AndroidApplication.SessionEvents.Clear();


                // Cells are ordered by the device name from the manufacturer data, so the grid
                // order does not depend on the order of the concurrent dictionary. The adjusted
                // width and height are handed to the adapter for sizing.
                multimanikinAdapter = new MultimanikinAdapter(_mainActivity.AndroidApplication.ConnectedDeviceCollections.Values.OrderBy(x=>x.Device.ManufacturerData.DeviceName).ToList(), _manikinGrid, _mainActivity, width, height);
                _manikinGrid.SetAdapter(multimanikinAdapter);

                multimanikinAdapter.CellSelected += MultimanikinAdapter_CellSelected;

                try
                {
                    // The screen starts in the waiting-for-compression layout. The started and
                    // ended handlers below move it to the live and score layouts.
                    SetCompressionView();

                    // Only the first start after creation or reset switches to the live layout.
                    // Later starts only raise the counter.
                    multimanikinAdapter.SessionStarted += (a, b) =>
                    {
                        howManySessionStarted++;
                        if (howManySessionStarted == 1)
                        {
                            SetButtonsToLiveView();
                        }
                    };

                    // Each session end raises the counter. The first one also wires the score
                    // layout, guarded by isRegisterbutton.
                    multimanikinAdapter.SessionEnded += (a, b) =>
                    {
                        howManySessionEnded++;

                        if (!isRegisterbutton)
                        {
                            isRegisterbutton = true;
                            SetSimpleScoreView();
                        }

                        // The End and Save buttons are re-enabled only once the number of cells
                        // reporting Ended matches the number of end events received. For example,
                        // with two sessions ended by the End button, the first event gives 1
                        // against two Ended cells and changes nothing, while the second gives 2
                        // against 2 and enables both buttons.
                        if (_mainActivity.AndroidApplication.DeviceCells.Count(x => x.SessionStatus == IndividualSessionStatus.Ended) == howManySessionEnded)
                        {
                            _mainActivity.RunOnUiThread(() =>
                            {
                                RightButton.Enabled = true;
                            });

                            if (!MiddleButton.Enabled)
                            {
                                _mainActivity.RunOnUiThread(() => 
                                {
                                    MiddleButton.Enabled = true;
                                });
                            }
                        }
                    };
                   }
                catch (Exception ex)
                {
                    Log.Error("CompressionFragment OnCreateView - INNER block", ex, "MCF2018301125");
                }
                // Registers for Bluetooth state changes only if none of the setup above threw. An
                // exception in the inner block is logged and does not stop registration.
                RegisterBluetoothChangeService();
            }
            catch (Exception ex)
            {
                Log.Error("CompressionFragment OnCreateView - OUTTER block", ex, "MCF20183011251");
            }

            //metric
            String pageName = "Page: Session Collection View";
            // This page metric runs even when setup failed. It reads SessionEvent from the
            // application and the Previous_Page value from Arguments, so the fragment needs an
            // Arguments bundle or this line throws.
            Dictionary<string, string> properties = new System.Collections.Generic.Dictionary<string, string>();
            properties.Add("Session Type", _mainActivity.AndroidApplication.SessionEvent.SessionType.ToString());
            properties.Add("Session Duration", _mainActivity.AndroidApplication.SessionEvent.SessionLength.ToString());
            properties.Add("Number of Manikins Connected", GetConnectedDevicesCount().ToString());
            properties.Add("Connected Manikins Types", GetConnectedManikinsTypes());
            properties.Add("Previous page", Arguments.GetString("Previous_Page"));
            Log.Info(pageName, properties,"OnCreateView");

            return view;
        }

        /// <summary>
        /// The first call creates the service and subscribes the handler, then returns without
        /// calling Register. Later calls, such as from OnResume, only re-register the existing
        /// service, so the handler is subscribed once.
        /// </summary>
        private void RegisterBluetoothChangeService()
        {
            if (bluetoothStateChangeService == null)
            {
                bluetoothStateChangeService = new Helpers.BluetoothStateChangeService(_mainActivity);
                bluetoothStateChangeService.BluetoothStateChange += BluetoothStateChangeService_BluetoothStateChange;
                return;
            }

            bluetoothStateChangeService.Register(_mainActivity);
        }

        private void UnRegisterBluetoothChangeService()
        {
            // Does nothing if the service was never created.
            bluetoothStateChangeService?.UnRegister(_mainActivity);
        }

        /// <summary>
        /// Reacts only to the Off state. The event arguments are cast with as, so arguments of
        /// another type cause a null dereference that lands in the catch block and is shown as an
        /// error.
        /// </summary>
        private void BluetoothStateChangeService_BluetoothStateChange(object sender, System.EventArgs e)
        {
            try 
            {
                var blueToothstate = (e as Helpers.BluetoothStateEventArgs).bluetoothState;
                if (blueToothstate == Helpers.BluetoothState.Off)
                {
                    // The closing flag makes sure only one "lost connection" dialog is shown, even
                    // if the Off state is reported again.
                    if (!closing)
                    {
                        closing = true;
                        DialogContinueCancel d = new DialogContinueCancel(SELDETOTranslation.AppResources.Localization.Lostconnection)
                        {
                            RightButtonText = SELDETOTranslation.AppResources.Localization.Ok,
                            ShowRightButton = true,
                            HeaderText = SELDETOTranslation.AppResources.Localization.SessionEnded,
                        };
                        _mainActivity.ShowNotification(d);
                        // Choosing OK ends every cell's session, empties the adapter's connected
                        // devices, the application's device collections and guideline list, and
                        // then returns to the home screen.
                        d.RightButtonClick += (a, b) =>
                        {
                            AllSessionsHasEnded();
                            Adapter.Current.ConnectedDevices.Clear();
                            _mainActivity.AndroidApplication.ConnectedDeviceCollections.Clear();
                            _mainActivity.AndroidApplication.ManikinGuidelinesList.Clear();
                            _mainActivity.GoHome();
                        };
                    }
                }
            }
            catch (System.Exception ex)
            {
                Common.ErrorHandling.ShowErrorMessageAndLog("Bluetooth disconnected, unable to close session.", ex, _mainActivity, "II701211");
            }          
        }


        /// <summary>
        /// Opens the score details only for a cell that has ended with a session event, or for a
        /// disconnected cell. Tapping a waiting or running cell does nothing.
        /// </summary>
        private void MultimanikinAdapter_CellSelected(object sender, DeviceCell e)
        {
            if((e.SessionEvent !=null && e.SessionStatus == IndividualSessionStatus.Ended)|| e.SessionStatus == IndividualSessionStatus.Disconnected)
            {
                //metric
                string pageName = "Page: Score Details";
                Dictionary<string, string> properties = new System.Collections.Generic.Dictionary<string, string>();
                properties.Add("Started from", "Live Session");
                Log.Info(pageName, properties, "MultimanikinAdapter_CellSelected");

                var saveableSessionEvent = new SaveableSessionEvent(_mainActivity.AndroidApplication.Guidelines)
                {
                    Type = e.SessionEvent.SessionType,
                    ScoreDetail = e.SessionEvent.Scoring,
                    ManikinName = e._deviceName,
                    DeviceType = e.deviceCollection.Device.ManufacturerData.DeviceType,
                    Use5PreVents = SELDETO.PCL.Forms.Common.Settings.Settings.Use5PreVents
                };

                // The built event is also stored on the application before the detail fragment is
                // added, so it is available in both places.
                _mainActivity.AndroidApplication.saveableSessionEvent = saveableSessionEvent;
                _mainActivity.AddFragment(new ScoreDetailFragment(saveableSessionEvent, true, Resource.Id.fragmentHolder), Resource.Id.fragmentHolder, true);
            }
        }

        public ClassSessionStatus SessionStatus
        {
            get
            {
                return getSessionStatus();
            }
        }

        /// <summary>
        /// Walks every cell and clears flags. A Running cell clears all_not_started and all_waiting
        /// and sets atLeastOneRunning. A WaitingToStart cell clears all_not_started. An Ended cell
        /// clears all_waiting. Disconnected and any other status change nothing.
        /// </summary>
        private ClassSessionStatus getSessionStatus()
        {
            bool all_not_started = true;
            bool all_waiting = true;
            bool all_ended = true;
            bool atLeastOneRunning = false;

            foreach (var devicecell in _mainActivity.AndroidApplication.DeviceCells)
            {
                switch(devicecell.SessionStatus)
                {
                    case IndividualSessionStatus.Ended:
                        all_waiting = false;
                        all_ended = false;
                        break;
                    case IndividualSessionStatus.Running:
                        all_not_started = false;
                        all_waiting = false;
                        atLeastOneRunning = true;
                        break;
                    case IndividualSessionStatus.WaitingToStart:
                        all_not_started = false;
                        all_ended = false;
                        break;
                    default:
                        break;

                }
            }

            // The checks are tried in this order. Only Ended or Disconnected cells, or no cells at
            // all, return AllSessionsHasEnded. Only WaitingToStart cells return
            // AllWaitingForFirstCompression. Any Running cell returns AtLeastOneSessionIsRunning.
            // For example, one WaitingToStart cell plus one Ended cell returns
            // SomeSessionsHasEndedSomeAreWaitingForFirstCompression.
            if(all_not_started)
            {
                return ClassSessionStatus.AllSessionsHasEnded;
            }
            else if(all_waiting)
            {
                return ClassSessionStatus.AllWaitingForFirstCompression;
            }
            else if (atLeastOneRunning)
            {
                return ClassSessionStatus.AtLeastOneSessionIsRunning;
            }
            else
            {
                return ClassSessionStatus.SomeSessionsHasEndedSomeAreWaitingForFirstCompression ;
            }
        }

        /// <summary>
        /// Called from DeviceDisconnected to re-fit the buttons after a status change. Each read of
        /// SessionStatus walks the cells again.
        /// </summary>
        private void updateBottomButtons()
        {
            if (SessionStatus == ClassSessionStatus.AllSessionsHasEnded || SessionStatus == ClassSessionStatus.SomeSessionsHasEndedSomeAreWaitingForFirstCompression)
            {
                SetSimpleScoreView();
                // With no cells left, Try Again has nothing to reset, so the left button is
                // disabled.
                if (_mainActivity.AndroidApplication.DeviceCells.Count == 0)
                {
                    _mainActivity.RunOnUiThread(() =>
                    {
                        LeftButton.Enabled = false;
                    });
                }
            }
            else if (SessionStatus == ClassSessionStatus.AllWaitingForFirstCompression)
            {
                SetCompressionView();
            }
            else
            {
                //anything else mianly ClassSessionStatus.AtLeastOneSessionIsRunning:
                SetButtonsToLiveView();
            }
        }

        /// <summary>
        /// The button changes run on the UI thread because this can be called from event handlers.
        /// Removing OnEndSessionButtonClick before adding it keeps a single subscription, however
        /// many times this runs.
        /// </summary>
        private void SetCompressionView()
        {
            try
            {
                _mainActivity.RunOnUiThread(() =>
                {
                    SetButtonsForWaitingForCompressionView();
                    RightButton.Click -= OnEndSessionButtonClick;
                    RightButton.Click += OnEndSessionButtonClick;
                });

                //metric
                string pageName = "Setting Compression View";
                Dictionary<string, string> properties = new System.Collections.Generic.Dictionary<string, string>();
                properties.Add("","");
                Log.Info(pageName, properties, "SetCompressionView");
                
            }
            catch (System.Exception ex)
            {
                Common.ErrorHandling.ShowErrorMessageAndLog("There was a problem setting the compression view", ex, _mainActivity, "II701200");
            }
        }

        /// <summary>
        /// Wires the score layout: Try Again on the left, Save in the middle, End on the right.
        /// Each handler is removed before it is added, so repeated calls from SessionEnded,
        /// updateBottomButtons and FinishSaving never stack duplicate handlers.
        /// </summary>
        private void SetSimpleScoreView()
        {
            System.Console.WriteLine("SETTING UP ResetAKATryAgainSessions EVENT HANDLING: ");

            _mainActivity.RunOnUiThread(() =>
            {
                LeftButton.Click -= ResetAKATryAgainSessions;
                LeftButton.Click += ResetAKATryAgainSessions;

                MiddleButton.Click -= SaveOrSetLearnerNames;
                MiddleButton.Click += SaveOrSetLearnerNames;

                RightButton.Click -= OnEndSessionButtonClick;
                RightButton.Click += OnEndSessionButtonClick;

                LeftButton.Visibility = ViewStates.Visible;
                MiddleButton.Visibility = ViewStates.Visible;

                LeftButton.Text = SELDETOTranslation.AppResources.Localization.TryAgain;
                MiddleButton.Text = SELDETOTranslation.AppResources.Localization.Save;
                RightButton.Text = SELDETOTranslation.AppResources.Localization.End;
            });           
        }

        /// <summary>
        /// The End button's behaviour depends on the class status at the moment of the click.
        /// </summary>
        private void OnEndSessionButtonClick(object sender, EventArgs e)
        {
            try
            {
                //metric
                string pageName = "Action: Session Collection View Controller, On End Session Button";
                Dictionary<string, string> properties = new System.Collections.Generic.Dictionary<string, string>();
                properties.Add("","");
                Log.Info(pageName, properties, "OnEndSessionButtonClick");

                EventHubHandler.LogEvents(JsonEventDataFactory.GetUserInteractionData("Session Page", "End", "Click"));
                switch (SessionStatus)
                {
                    // With nothing running, every session is ended, the cell list is cleared and
                    // the app returns home.
                    case ClassSessionStatus.AllWaitingForFirstCompression:
                    case ClassSessionStatus.AllSessionsHasEnded:
                    case ClassSessionStatus.SomeSessionsHasEndedSomeAreWaitingForFirstCompression:
                        AllSessionsHasEnded();
                        _mainActivity.GoHome();                     
                        break;
                    // With sessions running, End disables itself and ends each running cell. The
                    // SessionEnded handler in OnCreateView re-enables it once the ended count
                    // catches up.
                    case ClassSessionStatus.AtLeastOneSessionIsRunning:
                        _mainActivity.RunOnUiThread(() =>
                        {
                            RightButton.Enabled = false;
                        });
                        foreach (var devicecell in _mainActivity.AndroidApplication.DeviceCells)
                        {
                            if (devicecell.SessionStatus == IndividualSessionStatus.Running)
                            {
                                devicecell.EndSession();
                            }
                        }
                        break;
                }
            }
            catch (System.Exception ex)
            {
                Common.ErrorHandling.ShowErrorMessageAndLog("There was a problem ending session", ex, _mainActivity, "II0620");
            }
        }

        /// <summary>
        /// Puts every cell back into its configuration state, then queues the clearing of the cell
        /// list on the UI thread. It also stops listening for device disconnects, so this screen no
        /// longer reacts to them until OnResume subscribes again.
        /// </summary>
        private void AllSessionsHasEnded()
        {
            foreach(var devicecell in _mainActivity.AndroidApplication.DeviceCells)
            {
                devicecell.SetToConfigState();
            }
            _mainActivity.RunOnUiThread(_mainActivity.AndroidApplication.ClearDeviceCells);
            Adapter.Current.DeviceDisconnected -= DeviceDisconnected;
        }
        /// <summary>
        /// Asks whether to add learner names before saving. No Thanks saves right away without
        /// rescuer names, and Add Names switches every cell to name entry.
        /// </summary>
        private void SaveOrSetLearnerNames(object sender, EventArgs e)
        {
            //metric
            string pageName = "Action - Save or set learner names";
            Dictionary<string, string> properties = new System.Collections.Generic.Dictionary<string, string>();
            properties.Add("","");
            Log.Info(pageName, properties, "SaveOrSetLearnerNames");

            EventHubHandler.LogEvents(JsonEventDataFactory.GetUserInteractionData("Session Page", "Save", "Click"));
            var d = new DialogContinueCancel(SELDETOTranslation.AppResources.Localization.AddLearners)
            {
                ShowLeftButton = true,
                ShowRightButton = true,
                LeftButtonText = SELDETOTranslation.AppResources.Localization.NoThanks,
                RightButtonText = SELDETOTranslation.AppResources.Localization.AddNames,
                IsStatement = true
            };

            d.LeftButtonClick += (s, exit) =>
            {
                //metric
                Log.Info(string.Format("Save Learner Name. Value {0}", false), null, "SaveOrSetLearnerNames");

                EventHubHandler.LogEvents(JsonEventDataFactory.GetUserInteractionData("Session Page", "No thanks", "Click"));

                Save(false);
            };

            d.RightButtonClick += (s, o) =>
            {
                EventHubHandler.LogEvents(JsonEventDataFactory.GetUserInteractionData("Session Page", "Add names", "Click"));
                // The outer click's EventArgs are passed on, not the dialog's.
                // GoToSetLearnerNameScreen does not read either.
                GoToSetLearnerNameScreen(s, e);
            };
            _mainActivity.ShowNotification(d);
        }

        /// <summary>
        /// Switches the buttons to the Cancel and Save layout, then asks every cell to show name
        /// entry. An error while switching the buttons is shown but does not stop the cells from
        /// being updated.
        /// </summary>
        private void GoToSetLearnerNameScreen(object sender, EventArgs e)
        {
            try
            {
                Log.Info("GoToSetLearnerNameScreen", null, "GoToSetLearnerNameScreen");

                try
                {
                    SetSaveWithLearnerNameView();
                }
                catch (Exception ex)
                {
                    Common.ErrorHandling.ShowErrorMessageAndLog("There was setting the middle button", ex, _mainActivity, "II701041");
                }

                // Each cell receives true until one cell's ShowSetLearnerNames returns true, and
                // false after that. For example, with results false, true, false for cells A, B
                // and C, A and B get true and C gets false.
                bool any_running = false;

                foreach (var devicecell in _mainActivity.AndroidApplication.DeviceCells)
                {
                    bool running = devicecell.ShowSetLearnerNames(!any_running);
                    if (running)
                    {
                        any_running = true;
                    }
                }

            }
            catch (Exception ex)
            {
                Common.ErrorHandling.ShowErrorMessageAndLog("There was a problem saving the result", ex, _mainActivity, "II7010");
            }
        }

        /// <summary>
        /// Swaps the handlers during name entry: the left button becomes Cancel and calls
        /// CancelSaving, the middle button is detached and blanked, and the right button becomes
        /// Save and calls Save. CleanUpSaveEventHandlers and SetSimpleScoreView undo this swap.
        /// </summary>
        private void SetSaveWithLearnerNameView()
        {
            _mainActivity.RunOnUiThread(() =>
            {
                LeftButton.Text = SELDETOTranslation.AppResources.Localization.Cancel;

                LeftButton.Click -= ResetAKATryAgainSessions;
                LeftButton.Click += CancelSaving;

                MiddleButton.Click -= SaveOrSetLearnerNames;
                MiddleButton.Text = "";

                RightButton.Text = SELDETOTranslation.AppResources.Localization.Save;

                RightButton.Click -= OnEndSessionButtonClick;
                RightButton.Click += Save;
            });
        }

        /// <summary>
        /// Click handler for the right button in the name-entry layout. It always saves with
        /// rescuer names.
        /// </summary>
        private void Save(object sender, EventArgs e)
        {
            //metric
            String pageName = "Action - Saving";
            Dictionary<string, string> properties = new System.Collections.Generic.Dictionary<string, string>();
            properties.Add("", "");
            Log.Info(pageName, properties, "Save");

            Save(true);
        }

        /// <summary>
        /// Saves the session events one at a time, awaiting each write before starting the next. It
        /// always ends in FinishSaving, whether the writes succeeded, failed or threw, so the
        /// buttons return to the score layout.
        /// </summary>
        private async void Save(bool saveWithRescuerName)
        {
            try
            {
                MiddleButton.Click -= Save;
                int savedCount = 0;

                try
                {
                    List<DeviceCell> devicecells = _mainActivity.AndroidApplication.DeviceCells;

                    // The loop runs over SessionEvents, not cells, and finds each event's cell by
                    // matching the cell's device ID to the event's DeviceId.
                    for (int i = 0; i < _mainActivity.AndroidApplication.SessionEvents.Count; i++)
                    {
                        // When every event has a cell, the rescuer name is copied when requested
                        // and the manikin name is always filled in.
                        if (devicecells.Count == _mainActivity.AndroidApplication.SessionEvents.Count)
                        {
                            string rescuerName = "";
                            if (saveWithRescuerName)
                            {
                                // The name is read from the cell once, then written both to the
                                // event and back to the cell through SetRescuerName.
                                rescuerName = devicecells.FirstOrDefault(x => x.deviceCollection.ID.Equals(_mainActivity.AndroidApplication.SessionEvents[i].DeviceId)).GetRescuerNameForSave();
                                _mainActivity.AndroidApplication.SessionEvents[i].RescuerName = rescuerName;
                                devicecells.FirstOrDefault(x => x.deviceCollection.ID.Equals(_mainActivity.AndroidApplication.SessionEvents[i].DeviceId)).SetRescuerName(rescuerName);
                            }

                            string manikinName = "";

                            if (devicecells.Count == _mainActivity.AndroidApplication.SessionEvents.Count)
                            {
                                manikinName = devicecells.FirstOrDefault(x => x.deviceCollection.ID.Equals(_mainActivity.AndroidApplication.SessionEvents[i].DeviceId)).GetManikinName();
                            }

                            // If the cell gives an empty manikin name, the cell's device name is
                            // used.
                            if (string.IsNullOrEmpty(manikinName) && manikinName == "")
                            {
                                manikinName = devicecells.FirstOrDefault(x => x.deviceCollection.ID.Equals(_mainActivity.AndroidApplication.SessionEvents[i].DeviceId))._deviceName;
                            }
                            _mainActivity.AndroidApplication.SessionEvents[i].ManikinName = manikinName;
                        }
                        else
                        {
                            // When the counts differ, only one name is filled in: the rescuer name
                            // when saving with names, or the manikin name when saving without.
                            // Events that are null are skipped here, though they still reach
                            // SaveResult.
                            string rescuerName = "";
                            string manikinName = "";
                            if (saveWithRescuerName)
                            {
                                if ((_mainActivity.AndroidApplication.SessionEvents[i] != null))
                                {
                                    rescuerName = devicecells.FirstOrDefault(x => x.deviceCollection.ID.Equals(_mainActivity.AndroidApplication.SessionEvents[i].DeviceId)).GetRescuerNameForSave();
                                    _mainActivity.AndroidApplication.SessionEvents[i].RescuerName = rescuerName;
                                    devicecells.FirstOrDefault(x => x.deviceCollection.ID.Equals(_mainActivity.AndroidApplication.SessionEvents[i].DeviceId)).SetRescuerName(rescuerName);
                                }
                            }
                            else
                            {
                                if ((_mainActivity.AndroidApplication.SessionEvents[i] != null))
                                {
                                    manikinName = devicecells.FirstOrDefault(x => x.deviceCollection.ID.Equals(_mainActivity.AndroidApplication.SessionEvents[i].DeviceId)).GetManikinName();
                                    _mainActivity.AndroidApplication.SessionEvents[i].ManikinName = manikinName;

                                }
                            }
                        }

                        // Only writes that report success count towards savedCount.
                        var a = await SaveResult(_mainActivity.AndroidApplication.SessionEvents[i]);
                        if (a) savedCount++;
                    }
                }
                catch (System.Exception)
                {
                    // Any exception stops the remaining writes and shows the lost-connection
                    // dialog, with the application's Version value as the name. savedCount then
                    // stays below the event count, so the completion dialog is skipped.
                    LostConnection(_mainActivity.AndroidApplication.Version);
                }

                // The "all saved" dialog appears only when every event was written. With no events
                // at all, 0 equals 0, so it still appears and the session is marked Saved.
                if (savedCount == _mainActivity.AndroidApplication.SessionEvents.Count)
                {
                    DialogContinueCancel d = new DialogContinueCancel(SELDETOTranslation.AppResources.Localization.SaveCompleted + "\n" + SELDETOTranslation.AppResources.Localization.AllSessionsSaved)
                    {
                        ShowLeftButton = false,
                        ShowRightButton = false,
                        ShowMiddleButton = true,
                        MiddleButtonText = SELDETOTranslation.AppResources.Localization.Ok,
                        IsStatement = true
                    };
                    _mainActivity.ShowNotification(d);
                    _mainActivity.AndroidApplication.SessionEvent.Saved = true;
                    this.MiddleButton.Enabled = false;
                }
                FinishSaving(true);
            }
            catch (System.Exception ex)
            {
                Common.ErrorHandling.ShowErrorMessageAndLog("There was a problem clicking the middle button", ex, _mainActivity, "II608");
            }
        }

        /// <summary>
        /// Hides name entry on every cell and shows the result box only on cells whose session has
        /// Ended. It then removes the save-mode handlers before SetSimpleScoreView restores the
        /// normal ones, so no button ends up with both sets.
        /// </summary>
        private void FinishSaving(bool disableSaving)
        {
            List<DeviceCell> devicecells = _mainActivity.AndroidApplication.DeviceCells;

            foreach (var devicecell in devicecells)
            {
                bool showResultEnteryBox = devicecell.SessionStatus == IndividualSessionStatus.Ended ? true : false;
                devicecell.HideSetLearnerNames(showResultEnteryBox);
            }

            CleanUpSaveEventHandlers();
            SetSimpleScoreView();
        }

        /// <summary>
        /// Undoes the handlers that SetSaveWithLearnerNameView added to the left and right buttons.
        /// </summary>
        private void CleanUpSaveEventHandlers()
        {
            _mainActivity.RunOnUiThread(() =>
            {
                LeftButton.Click -= CancelSaving;
                RightButton.Click -= Save;

            });
        }

        /// <summary>
        /// Clears the rescuer name the user typed and returns to the score layout without saving.
        /// </summary>
        private void CancelSaving(object sender, EventArgs e)
        {
            //metric
            string pageName = "Action - Cancel the saving";
            Dictionary<string, string> properties = new System.Collections.Generic.Dictionary<string, string>();
            properties.Add("", "");
            Log.Info(pageName, properties, "CancelSaving");

            for (int i = 0; i < _mainActivity.AndroidApplication.SessionEvents.Count; i++)
            {
                if ((_mainActivity.AndroidApplication.SessionEvents[i] != null))
                {
                    // SessionEvents and DeviceCells are matched by position here, not by device
                    // ID, so DeviceCells needs at least as many entries as SessionEvents or the
                    // index throws.
                    _mainActivity.AndroidApplication.DeviceCells[i].ClearResuerName();
                }
            }
            FinishSaving(false);
        }
        /// <summary>
        /// Returns null instead of throwing when the Downloads folder object cannot be created. The
        /// message is written only to the console.
        /// </summary>
        private static SELDETO.Droid.Helpers.ExternalStorageFolder GetExternalFolder()
        {
            SELDETO.Droid.Helpers.ExternalStorageFolder externalFolder;
            try
            {
                externalFolder = new SELDETO.Droid.Helpers.ExternalStorageFolder(Android.OS.Environment.DirectoryDownloads);
            }
            catch (System.Exception ex)
            {
                externalFolder = null;
                System.Console.WriteLine(ex.Message);

            }
            return externalFolder;
        }

        /// <summary>
        /// Builds a saveable copy of the event with its score, type, names, device type and the
        /// current Use5PreVents setting, and writes it through LocalStorage. It returns true only
        /// after the write completes. The Downloads folder acts only as a gate: if it cannot be
        /// created, nothing is written and false is returned.
        /// </summary>
        public async Task<bool> SaveResult(PCL.Models.SessionEvent sessionEvent)
        {
            var externalFolder = GetExternalFolder();
            if (externalFolder != null)
            {
                try
                {
                    var device = _mainActivity.AndroidApplication.ConnectedDeviceFromID(sessionEvent.DeviceId);
                    var result = new PCL.Models.SaveableSessionEvent(_mainActivity.AndroidApplication.Guidelines)
                    {
                        ScoreDetail = sessionEvent.Scoring,
                        Type = sessionEvent.SessionType,
                        RescuerName = sessionEvent.RescuerName,
                        ManikinName = sessionEvent.ManikinName,
                        Use5PreVents = SELDETO.PCL.Forms.Common.Settings.Settings.Use5PreVents,
                        DeviceType = sessionEvent.DeviceType,
                    };

                    await PCL.Helpers.LocalStorage.SaveResult(result);
                    // The Saved flag is set on the event itself, so the event list records which
                    // entries were written.
                    sessionEvent.Saved = true;
                    return true;

                }
                catch (System.Exception ex)
                {
                    // A failed write shows an error and returns false, so the caller keeps going
                    // with the remaining events.
                    Common.ErrorHandling.ShowErrorMessageAndLog("There was a problem saving the result", ex, _mainActivity, "II6080");
                    return false;
                }
            }
            else
            {
                return false;
            }

        }

        /// <summary>
        /// Each call adds one Elapsed subscription and HideWaitingOnSavingOverlay removes one, so
        /// calls should be paired. If the overlay is not hidden within the 10-second interval,
        /// TimerElapsed reports the save as failed.
        /// </summary>
        public void ShowWaitingOverlay()
        {
            _textSaveOverlay.Visibility = ViewStates.Visible;
            _timer.Elapsed += TimerElapsed;
            _timer.Start(); //Trying 10 seconds 25052016
        }

        /// <summary>
        /// Stops the timer before detaching the handler so no further ticks reach TimerElapsed.
        /// </summary>
        public void HideWaitingOnSavingOverlay()
        {
            try
            {
                _textSaveOverlay.Visibility = ViewStates.Gone;
                _timer.Stop();
                _timer.Elapsed -= TimerElapsed;
            }
            catch (System.Exception ex)
            {
                Common.ErrorHandling.ShowErrorMessageAndLog("There was a problem hiding the overlay", ex, _mainActivity, "II60413");
            }
        }

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so the overlay and dialog
        /// changes are posted to the UI thread. Hiding the overlay first also stops the timer, so
        /// the failure dialog appears once per start.
        /// </summary>
        private void TimerElapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                _mainActivity.RunOnUiThread(() =>
                {
                    HideWaitingOnSavingOverlay();
                    DialogContinueCancel d = new DialogContinueCancel(SELDETOTranslation.AppResources.Localization.SavingSessionsNotSuccessful)
                    {
                        RightButtonText = SELDETOTranslation.AppResources.Localization.Ok,
                        ShowRightButton = true,
                        HeaderText = SELDETOTranslation.AppResources.Localization.Savefailedsession,
                    };
                    _mainActivity.ShowNotification(d);
                });

            }
            catch (System.Exception ex)
            {
                Common.ErrorHandling.ShowErrorMessageAndLog("There was a problem as the time elapsed", ex, _mainActivity, "II612121");
            }
        }

        /// <summary>
        /// Starts a new round: the counters and the score-layout flag are cleared so the next start
        /// and end events switch the layout again. Every cell that is not disconnected is reset,
        /// the collected events are dropped and the waiting layout is restored. This touches
        /// RightButton directly, so it must run on the UI thread, which is the case for a click
        /// handler.
        /// </summary>
        private void ResetAKATryAgainSessions(object sender, EventArgs e)
        {
            howManySessionEnded = 0;
            howManySessionStarted = 0;
            isRegisterbutton = false;
            RightButton.Enabled = true;

            //metric
            String pageName = "Action: Session Collection, Reset AKA Try Again";
            Dictionary<string, string> properties = new System.Collections.Generic.Dictionary<string, string>();
            properties.Add("", "");
            Log.Info(pageName, properties, "ResetAKATryAgainSessions");

            EventHubHandler.LogEvents(JsonEventDataFactory.GetUserInteractionData("Session Page", "Reset AKA Try Again", "Click"));
            List<DeviceCell> devicecells = _mainActivity.AndroidApplication.DeviceCells;

            foreach (DeviceCell devicecell in devicecells)
            {
                if (devicecell.SessionStatus != IndividualSessionStatus.Disconnected)
                {
                    devicecell.Reset();
                }
            }
            _mainActivity.AndroidApplication.SessionEvents.Clear();
            SetCompressionView();
        }

        /// <summary>
        /// The live layout shows Reset on the left but uses the same reset handler as Try Again.
        /// Remove-then-add keeps one subscription on each button.
        /// </summary>
        private void SetButtonsToLiveView()
        {      
            _mainActivity.RunOnUiThread(() =>
            {
                SetBottomButtonsToLive();
                LeftButton.Click -= ResetAKATryAgainSessions;
                LeftButton.Click += ResetAKATryAgainSessions;
                RightButton.Click -= OnEndSessionButtonClick;
                RightButton.Click += OnEndSessionButtonClick;
                Log.Debug("Setting button to live view", "SetButtonsToLiveView");
            });
        }

        /// <summary>
        /// Sets view properties directly without posting to the UI thread, so callers must already
        /// be on it, as SetCompressionView is. The middle button stays enabled but invisible so it
        /// is ready once it is shown again.
        /// </summary>
        public void SetButtonsForWaitingForCompressionView()
        {          
            LeftButton.Visibility = ViewStates.Invisible;
            MiddleButton.Visibility = ViewStates.Invisible;
            MiddleButton.Enabled = true;
            RightButton.Text = SELDETOTranslation.AppResources.Localization.End;
        }

        /// <summary>
        /// Only changes visibility and text. Click handlers are wired by SetSimpleScoreView.
        /// </summary>
        public void SetButtonsForSimpleScoreView()
        {
            _mainActivity.RunOnUiThread(() =>
            {
                LeftButton.Visibility = ViewStates.Visible;
                LeftButton.Text = SELDETOTranslation.AppResources.Localization.TryAgain;

                MiddleButton.Visibility = ViewStates.Visible;
                MiddleButton.Text = SELDETOTranslation.AppResources.Localization.Save;

                RightButton.Text = SELDETOTranslation.AppResources.Localization.End;
            });
        }

        /// <summary>
        /// Like SetButtonsForWaitingForCompressionView, this touches views directly and expects the
        /// UI thread. Errors are written only to the console.
        /// </summary>
        public void SetBottomButtonsToLive()
        {
            try
            {
                LeftButton.Text = SELDETOTranslation.AppResources.Localization.Reset;
                LeftButton.Visibility = ViewStates.Visible;
                MiddleButton.Visibility = ViewStates.Invisible;
                MiddleButton.Enabled = true;
            }
            catch(Exception e)
            {
                System.Console.WriteLine((e.InnerException ?? e).ToString());
            }

        }

        /// <summary>
        /// Re-registers the Bluetooth listener undone by OnPause. Removing DeviceDisconnected
        /// before adding it keeps one subscription across repeated resumes, including after
        /// AllSessionsHasEnded has removed it.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            RegisterBluetoothChangeService();
            Adapter.Current.DeviceDisconnected -= DeviceDisconnected;
            Adapter.Current.DeviceDisconnected += DeviceDisconnected;
        }

        /// <summary>
        /// Bluetooth changes are not handled while paused. Device disconnects are still handled
        /// because OnPause leaves that subscription in place.
        /// </summary>
        public override void OnPause()
        {
            UnRegisterBluetoothChangeService();
            base.OnPause();
        }

        /// <summary>
        /// Removes the listeners so the adapter and Bluetooth service stop calling into a destroyed
        /// fragment, then releases the grid and overlay views and asks the Java runtime to collect
        /// garbage.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();

            //Metric
            EventHubHandler.LogEvents(JsonEventDataFactory.GetUserInteractionData("Session Page", null, "Page Close"));

            UnRegisterBluetoothChangeService();
            Adapter.Current.DeviceDisconnected -= DeviceDisconnected;
            SELDETO.Droid.Helpers.ViewHelper.CleanUpView(_manikinGrid);
            SELDETO.Droid.Helpers.ViewHelper.CleanUpView(_textSaveOverlay);
            Java.Lang.JavaSystem.Gc();

        }

        /// <summary>
        /// Handles one device dropping out. It records the manikin name on that device's pending
        /// event, marks its collection and cell as disconnected, and then either ends everything or
        /// reports just this device. Errors while looking up the device are shown and stop the
        /// handling at that point.
        /// </summary>
        private void DeviceDisconnected(object sender, DeviceConnectionEventArgs e)
        {
            try
            {
                DeviceCollection deviceCollectionDisconnected = null;

                try
                {
                    deviceCollectionDisconnected = _mainActivity.AndroidApplication.ConnectedDeviceFromID(e.Device.ID);

                    if (e != null && e.Device != null)
                    {
                        //metric
                        String pageName = "Action-MultimanikinCompressionFragment-DeviceDisconnected- inside the Device disconnected method";
                        Dictionary<string, string> properties = new System.Collections.Generic.Dictionary<string, string>();
                        properties.Add("ID", e.Device.Name);
                        Log.Info(pageName, properties,"DeviceDisconnected");
                    }

                    // The device name is copied onto the matching session event so that a later
                    // save can still name the manikin after the device is gone.
                    if (_mainActivity.AndroidApplication.SessionEvents.Count > 0 && deviceCollectionDisconnected != null)
                    {
                        var removeCannotSaveEvent = _mainActivity.AndroidApplication.SessionEvents.FirstOrDefault(x => x.DeviceId.Equals(e.Device.ID));
                        if (removeCannotSaveEvent != null)
                        {
                            //metric
                            String pageName = "Action-MultimanikinCompressionFragment-DeviceDisconnected- assign the manikin name to sessionEvent in order to use while saving the session.";
                            Dictionary<string, string> properties = new System.Collections.Generic.Dictionary<string, string>();
                            properties.Add("Device", deviceCollectionDisconnected.DeviceName);
                            Log.Info(pageName, properties,"DeviceDisconnected");

                            _mainActivity.AndroidApplication.SessionEvents.FirstOrDefault(x => x.DeviceId.Equals(e.Device.ID)).ManikinName = deviceCollectionDisconnected.DeviceName;
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    Common.ErrorHandling.ShowErrorMessageAndLog("There was a problem finding device to remove", ex, null, "QM7042413045");
                    return;
                }


                // Devices not in the application's collection are only logged and otherwise
                // ignored.
                if (deviceCollectionDisconnected == null)
                {
                    //metric
                    String pageName = "Disconnected Device not found in Application ConnectedDeviceCollections";
                    Dictionary<string, string> properties = new System.Collections.Generic.Dictionary<string, string>();
                    properties.Add("Class", "MultimanikinCompressionFragment");
                    properties.Add("Method", "DeviceDisconnected");
                    properties.Add("Field - Value", "deviceToRemove - null");
                    Log.Info(pageName, properties,"DeviceDisconnected");
                    return;
                }
                // This state makes OnCreateView drop the device the next time the screen is built.
                deviceCollectionDisconnected.ConnectionState = ConnectionState.DISCONNECTED_LIVE_BUT_SHOWING;

                DeviceCell deviceCellDisconnected = null;
                
                _sessionsStarted--;

                if (_mainActivity.AndroidApplication.DeviceCells.Count > 0)
                {
                    deviceCellDisconnected = _mainActivity.AndroidApplication.DeviceCells.FirstOrDefault(x => x.deviceCollection.ID.Equals(e.Device.ID));
                    if (deviceCellDisconnected != null)
                    {
                        //metric
                        Log.Info($"Action-MultimanikinCompressionFragment-DeviceDisconnected- found deviceCellDisconnected and devicecell count:{_mainActivity.AndroidApplication.DeviceCells.Count}", null, "DeviceDisconnected");


                        // The first cell whose device ID matches is marked Disconnected before the
                        // cell runs its own Disconnected handling, so the status checks below
                        // already count it.
                        foreach (var item in _mainActivity.AndroidApplication.DeviceCells)
                        {
                            if (item.deviceCollection.Device.ID == deviceCellDisconnected.deviceCollection.Device.ID)
                            {
                                item.SessionStatus = IndividualSessionStatus.Disconnected;
                                break;
                            }
                        }
                        deviceCellDisconnected.Disconnected();
                    }
                }


                // When every cell is Disconnected, all sessions end and the buttons are re-fitted.
                // An empty cell list also satisfies this, because 0 equals 0.
                if (_mainActivity.AndroidApplication.DeviceCells.Count(x => x.SessionStatus == IndividualSessionStatus.Disconnected) == _mainActivity.AndroidApplication.DeviceCells.Count)
                {
                    //metric
                    Log.Info($"Action-MultimanikinCompressionFragment-DeviceDisconnected- AllSessionsHasEnded  and updateBottomButtons", null, "DeviceDisconnected");
                                        
                    AllSessionsHasEnded();
                    updateBottomButtons();
                    // Save is disabled when the cell was showing its session view at the moment of
                    // disconnection.
                    if (deviceCellDisconnected != null && deviceCellDisconnected.SessionViewIsActive)
                    {
                        _mainActivity.RunOnUiThread(() =>
                        {
                            MiddleButton.Enabled = false;
                        });
                    }
                }

                // With no cells left and the disconnected cell's session view active, the "all
                // manikins disconnected" dialog is shown, at most once because of the closing
                // flag. OK clears the device collections and returns home.
                if (_mainActivity.AndroidApplication.DeviceCells.Count == 0 && deviceCellDisconnected != null && deviceCellDisconnected.SessionViewIsActive)
                {

                    //metric
                    Log.Info("Action-MultimanikinCompressionFragment-DeviceDisconnected- AllSessionsHasEnded", null, "DeviceDisconnected");
                    

                    AllSessionsHasEnded();
                    if (!closing)
                    {
                        DialogContinueCancel d = new DialogContinueCancel(SELDETOTranslation.AppResources.Localization.AllManikinsDisconnected)
                        {
                            RightButtonText = SELDETOTranslation.AppResources.Localization.Ok,
                            ShowRightButton = true,
                            HeaderText = SELDETOTranslation.AppResources.Localization.SessionEnded,
                        };
                        closing = true;
                        _mainActivity.ShowNotification(d);
                        d.RightButtonClick += (a, b) =>
                        {
                            _mainActivity.AndroidApplication.ConnectedDeviceCollections.Clear();
                            _mainActivity.GoHome();
                        };
                    }
                }
                else
                {
                    //metric
                    Log.Info("Action-MultimanikinCompressionFragment-DeviceDisconnected- showing lost connection message", null, "DeviceDisconnected");
                    
                    // Otherwise the "lost connection" message names the device, provided the cell
                    // was showing its session view and has a non-blank device name. The device is
                    // then removed from the application's collection.
                    if (deviceCellDisconnected != null && deviceCellDisconnected.SessionViewIsActive && deviceCellDisconnected.deviceCollection != null && !string.IsNullOrWhiteSpace(deviceCellDisconnected.deviceCollection.DeviceName))
                    {
                        LostConnection(deviceCellDisconnected.deviceCollection.DeviceName);
                        DeviceCollection c;
                        _mainActivity.AndroidApplication.ConnectedDeviceCollections.TryRemove(deviceCellDisconnected.deviceCollection.ID, out c);
                    }
                }

            }
            catch (System.Exception ex)
            {
                Common.ErrorHandling.ShowErrorMessageAndLog("There was a problem disconnecting the device", ex, null, "II0417430");
            }
        }

        /// <summary>
        /// The message is the localized prefix, one space, then the given name.
        /// </summary>
        public void LostConnection(string deviceName)
        {
            String messageBody = SELDETOTranslation.AppResources.Localization.ManikinWithName + " " + deviceName;
            DialogContinueCancel d = new DialogContinueCancel(messageBody)
            {
                RightButtonText = SELDETOTranslation.AppResources.Localization.Ok,
                ShowRightButton = true,
                HeaderText = SELDETOTranslation.AppResources.Localization.ManikinDisconnected,
            };
            _mainActivity.ShowNotification(d);
        }

        /// <summary>
        /// Only devices in the CONNECTED state are counted. Returns 0 when the collection is null
        /// or the count throws.
        /// </summary>
        private int GetConnectedDevicesCount()
        {
            try
            {
                if(_mainActivity.AndroidApplication.ConnectedDeviceCollections !=null )
                {
                    return _mainActivity.AndroidApplication.ConnectedDeviceCollections.Values.Count(x => x.ConnectionState == Theme.ConnectionState.CONNECTED);
                }
                else
                {
                    return 0;
                }
            }
            catch (System.Exception ex)
            {
                Log.Error("There was a problem retriving Connected Manikin count", ex,"GCMEXP00201");
                return 0;
            }
        }

        /// <summary>
        /// Joins the distinct device types of connected devices with a comma and a space. For
        /// example, two devices of one type and one of another give two entries.
        /// </summary>
        private string GetConnectedManikinsTypes()
        {
            var results = _mainActivity.AndroidApplication.ConnectedDeviceCollections.Values.Where(x => x.ConnectionState == Theme.ConnectionState.CONNECTED);
            return string.Join(", ", results.Select(x => x.Device.ManufacturerData.DeviceType.ToString()).Distinct());
        }
    }
}
