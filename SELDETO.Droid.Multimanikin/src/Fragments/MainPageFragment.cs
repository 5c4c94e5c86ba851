/*
 * Runs the Android main page of a multi-manikin CPR trainer, where the user picks a session
 * length, toggles race mode and starts a compressions-only, CPR or choking-infant session.
 * OnCreateView binds the widgets, lazily creates the shared collections on the application object
 * and refreshes the minutes label. Every start click writes a session type into the shared
 * SessionEvent and then goes through SessionClicked, which gates on Bluetooth and location.
 * GotoSessionPage then copies settings into that event and routes to the race, choking or
 * compression screen when a manikin is connected, or to the connection screen when none is. While
 * the choking toast is shown, the start handlers are detached and are reattached when the toast
 * exits.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using AndroidX.Fragment.App;
using JsonEvents.CPREvents.Enums;
using Zalrevel.PCL.Common.Helpers;
using Zalrevel.PCL.Common.JsonEventHub;
using SELDETO.Droid.Bluetooth.LE;
using SELDETO.Droid.Common;
using SELDETO.Droid.Common.Fragments;
using SELDETO.Droid.Multimanikin.FormsActivities;
using SELDETO.PCL.Forms.Common.Settings;
using SELDETO.PCL.Models;
using AppResources = SELDETOTranslation.AppResources;

namespace SELDETO.Droid.Multimanikin.Fragments
{
    public class MainPageFragment : AndroidX.Fragment.App.Fragment
    {
        protected BluetoothAdapter BluetoothAdapter;
        private DialogContinueCancel _bluetoothConfirmedDialog;
        private const string ActionString = "ACTION - MainActivity - MainFragment - {0}";
        private const string PageString = "PAGE: MainActivity - MainFragment";

        private MainActivity _mainActivity;

        private TextView _txtMinutes;
        private ImageView _imgCompressionSwap;
        private ImageView _imgVentilationSwap;
        private Button _btnStartCompression;
        private Button _btnVentilationStart;
        private Button _btnMinues;
        private Button _btnPlus;
        private Switch _race_switch;
        private LinearLayout _layoutCompression;
        private LinearLayout _layoutVentilation;
        private LinearLayout _llCompression;
        private LinearLayout _llRaceCompression;
        private LinearLayout _llRaceVentilation;
        private LinearLayout _llVentilation;
        private LinearLayout _layoutVentilationBg;
        private LinearLayout _layoutCompressionBg;
        private LinearLayout _layoutBottom;
        private LinearLayout _chokingLayout;
        private ImageView _chokingImage;
        private TextView _chokingText;
        private LinearLayout _toastLayout;
        private SELDETO.Droid.Common.Toast _chokingToast;
        private AnimationSet anim;

        private TextView _noOfConnectedManikin;

        private long _sessionLength = 1;
        private bool _isRaceEnabled;
        private bool _isChokingToastActive;
        private bool _isShowChokingToast;
        private Bitmap _imgCompressionRace;
        private Bitmap _imgVentilationRace;
        private ImageView _imgCompressionSwap2;
        private ImageView _imgVentilationSwap2;


        /// <summary>
        /// Parameterless constructor used when Android recreates the fragment itself, so the
        /// choking-toast flag stays false in that case.
        /// </summary>
        public MainPageFragment() { }

        /// <summary>
        /// Lets the creator request the choking toast once the view exists; OnViewCreated reads and
        /// clears the flag.
        /// </summary>
        public MainPageFragment(bool isShowChokingToast)
        {
            _isShowChokingToast = isShowChokingToast;
        }

        /// <summary>
        /// JNI handle constructor needed so the Xamarin runtime can wrap an existing Java-side
        /// fragment instance.
        /// </summary>
        protected MainPageFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>
        /// Detaches itself from the dialog so the handler fires once and does not keep a reference
        /// to this fragment through the dialog.
        /// </summary>
        private void OnBlueToothDialogDismissed(object sender, bool e)
        {
            _bluetoothConfirmedDialog.Dismissed -= OnBlueToothDialogDismissed;
        }

        /// <summary>
        /// Lazily creates every piece of shared session state on the application object so the rest
        /// of the page can assume they are not null. Existing values are kept, so calling it again
        /// after navigation does not wipe connected devices or guidelines. Must run before any
        /// start click, because those handlers write SessionType straight into SessionEvent.
        /// </summary>
        public void recreateInstance()
        {
            // A fresh SessionEvent also clears BluetoothHandled, so Bluetooth handling starts over
            // for the new event object; an existing event leaves the flag as it is.
            if (_mainActivity.AndroidApplication.SessionEvent == null)
            {
                _mainActivity.AndroidApplication.SessionEvent = new SessionEvent();
                _mainActivity.AndroidApplication.BluetoothHandled = false;
            }

            if (_mainActivity.AndroidApplication.Characteristics == null)
                _mainActivity.AndroidApplication.Characteristics = new List<Zalrevel.PCL.Bluetooth.BLE.ICharacteristic>();
            if (_mainActivity.AndroidApplication.SessionEvents == null)
                _mainActivity.AndroidApplication.SessionEvents = new List<SessionEvent>();

            if (_mainActivity.AndroidApplication.DeviceCells == null)
                _mainActivity.AndroidApplication.DeviceCells = new List<DeviceCell>();

            if (_mainActivity.AndroidApplication.DevicesToNotUpdateNow == null)
                _mainActivity.AndroidApplication.DevicesToNotUpdateNow = new List<Guid>();

            // Concurrent dictionaries keyed by device ID, because disconnect callbacks and the UI
            // thread can both touch them.
            if (_mainActivity.AndroidApplication.ConnectedDeviceCollections == null)
                _mainActivity.AndroidApplication.ConnectedDeviceCollections =
                    new ConcurrentDictionary<Guid, DeviceCollection>();
            if (_mainActivity.AndroidApplication.TrackConnectedDeviceCollections == null)
                _mainActivity.AndroidApplication.TrackConnectedDeviceCollections =
                    new ConcurrentDictionary<Guid, ConnectInitiation>();

            // Builds guidelines from every Default value only when none are set yet, so guidelines
            // that were already chosen are never replaced here.
            if (_mainActivity.AndroidApplication.Guidelines == null)
                _mainActivity.AndroidApplication.Guidelines = new SELDETO.Guidelines.Guidelines(SELDETO.Guidelines.GuidelinesDescription.Default, SELDETO.Guidelines.GuidelinesStatus.Default, SELDETO.Guidelines.GuidelinesAvailable.Default, SELDETO.Guidelines.Compression.CompressionCountBaseGuideline.Default, SELDETO.Guidelines.Compression.CompressionCycleGuideline.Default, SELDETO.Guidelines.Compression.CompressionDepthGuideline.Default, SELDETO.Guidelines.Compression.CompressionDetection.Default, SELDETO.Guidelines.Compression.CompressionInactivityGuideline.Default, SELDETO.Guidelines.Compression.CompressionRateLimits.Default, SELDETO.Guidelines.Compression.CompressionReleaseGuideline.Default, SELDETO.Guidelines.Compression.HandPositionGuideline.Default, SELDETO.Guidelines.Ventilation.VentilationCountGuideline.Default, SELDETO.Guidelines.Ventilation.VentilationCyclesGuideline.Default, SELDETO.Guidelines.Ventilation.VentilationDetection.Default, SELDETO.Guidelines.Ventilation.VentilationInactivityGuideline.Default, SELDETO.Guidelines.Ventilation.VentilationInflationTimeGuideline.Default, SELDETO.Guidelines.Ventilation.VentilationRateGuideline.Default, SELDETO.Guidelines.Ventilation.VentilationVolumeGuideline.Default, SELDETO.Guidelines.Ventilation.PreVentilationGuideline.Default);
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.mainpage, container, false);
            // The fragment relies on its host being MainActivity; every later step reads shared
            // state through this cast reference.
            _mainActivity = (MainActivity)Activity;

            const string pageString = PageString;
            // The log call takes a property map; a single placeholder entry is passed because this
            // page has no data of its own to attach.
            var properties = new Dictionary<string, string> { { "", "" } };

            Log.Info(pageString, properties, nameof(OnCreateView));


            // Order matters: InitializeView needs _mainActivity (for IsPhone and RaceMode), and
            // UpdateSettings needs _txtMinutes to be bound. Any failure leaves the view returned,
            // but partly wired.
            try
            {
                InitializeView(view);
                recreateInstance();
                // Runs last so the minutes label reflects the stored session length, replacing any
                // text set by InitializeView or by the race-mode handler.
                UpdateSettings();
            }
            catch (Exception ex)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem initializing the buttons on the main fragment", ex, _mainActivity, "DDA1000");
            }

            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // The flag is cleared before showing so the toast appears only once for this instance
            // even if the view is created again.
            if (_isShowChokingToast)
            {
                _isShowChokingToast = false;
                ShowChokingToast();
            }

        }

        /// <summary>
        /// Finds and wires every control on the page. The compression and ventilation start actions
        /// are each wired to both an image and a surrounding layout, which ShowChokingToast and
        /// ChokingToastCompleted must detach and reattach in matching pairs.
        /// </summary>
        private void InitializeView(View view)
        {
            _btnStartCompression = view.FindViewById<Button>(Resource.Id.btnCompressionsStart);
            _btnStartCompression.Text = AppResources.Localization.Start.ToUpper();

            _btnVentilationStart = view.FindViewById<Button>(Resource.Id.btnVentilationStart);
            _btnVentilationStart.Text = AppResources.Localization.Start.ToUpper();

            _btnMinues = view.FindViewById<Button>(Resource.Id.btnMinus);
            _btnMinues.Click += _btnMinues_Click;
            _btnPlus = view.FindViewById<Button>(Resource.Id.btnPlus);
            _btnPlus.Click += _btnPlus_Click;

            _txtMinutes = view.FindViewById<TextView>(Resource.Id.txtTimeInMinutes);
            _txtMinutes.Text = AppResources.Localization.Minutes;

            _imgCompressionSwap = view.FindViewById<ImageView>(Resource.Id.imgCompressionSwap);
            _imgCompressionSwap.Click += _startCompressionsOnly_Click;
            _imgVentilationSwap = view.FindViewById<ImageView>(Resource.Id.imgVentilationSwap);
            _imgVentilationSwap.Click += _startThirtyTwo_Click;

            _layoutCompression = view.FindViewById<LinearLayout>(Resource.Id.compressionMain);
            _layoutCompression.Click += _startCompressionsOnly_Click;
            _layoutVentilation = view.FindViewById<LinearLayout>(Resource.Id.VentilationMain);
            _layoutVentilation.Click += _startThirtyTwo_Click;

            _llCompression = view.FindViewById<LinearLayout>(Resource.Id.llCompression);
            _llRaceCompression = view.FindViewById<LinearLayout>(Resource.Id.llRaceCompression);
            _llRaceVentilation = view.FindViewById<LinearLayout>(Resource.Id.llRaceVentilation);
            _llVentilation = view.FindViewById<LinearLayout>(Resource.Id.llVentilation);

            _layoutCompressionBg = view.FindViewById<LinearLayout>(Resource.Id.compressionBg);
            _layoutVentilationBg = view.FindViewById<LinearLayout>(Resource.Id.VentilationBg);
            _layoutBottom = view.FindViewById<LinearLayout>(Resource.Id.MainBg);

            _chokingLayout = view.FindViewById<LinearLayout>(Resource.Id.chokingLayout);
            _chokingImage = view.FindViewById<ImageView>(Resource.Id.chokingImage);
            _chokingImage.Click += _chokingImage_Click;
            // Phones and tablets keep the choking caption in different views; only the one picked
            // here is made visible and filled with text.
            if (_mainActivity.AndroidApplication.IsPhone)
            {
                _chokingText = view.FindViewById<TextView>(Resource.Id.chokingText);
                _chokingText.Visibility = ViewStates.Visible;
            }
            else
            {
                _chokingText = view.FindViewById<TextView>(Resource.Id.chokingTextTablet);
                _chokingText.Visibility = ViewStates.Visible;
            }
            _chokingText.Text = AppResources.Localization.ChokingInfant;

            _toastLayout = view.FindViewById<LinearLayout>(Resource.Id.toastLayout);

            _imgCompressionSwap2 = view.FindViewById<ImageView>(Resource.Id.imgCompressionSwap2);
            _imgVentilationSwap2 = view.FindViewById<ImageView>(Resource.Id.imgVentilationSwap2);

            // The handler is attached before Checked is set on purpose: a stored RaceMode of true
            // changes the switch from its unchecked default, which fires the handler and applies
            // the race layout. A stored false causes no change and fires nothing.
            _race_switch = view.FindViewById<Switch>(Resource.Id.raceMode_switch);
            _race_switch.Text = AppResources.Localization.RaceMode;
            _race_switch.CheckedChange += _race_switch_CheckedChange;
            _race_switch.Checked = _mainActivity.AndroidApplication.RaceMode;

            view.FindViewById<TextView>(Resource.Id.compText).Text = AppResources.Localization.CompressionsOnly;
            view.FindViewById<TextView>(Resource.Id.compLbText).Text = AppResources.Localization.CompressionsOnly;
            view.FindViewById<TextView>(Resource.Id.ventText).Text = AppResources.Localization.CPR;
            view.FindViewById<TextView>(Resource.Id.ventLbText).Text = AppResources.Localization.CPR;
        }

        /// <summary>
        /// Logs the toggle and then swaps the page between normal and race layouts. Turning race
        /// mode on cancels any choking toast, hides the choking option, locks the length buttons
        /// and fixes the session at one minute. Turning it off restores the choking option and the
        /// buttons but leaves the session length at whatever race mode set.
        /// </summary>
        private void _race_switch_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            var data = JsonEventDataFactory.GetUserInteractionData("Main Page", "Race mode", "Click", e.IsChecked ? "Enabled" : "Disabled");
            EventHubHandler.LogEvents(data, EventType.ElementInteraction);
            if (e.IsChecked)
            {
                CancelChokingToast();
                _chokingLayout.Visibility = ViewStates.Gone;
                _btnMinues.Enabled = false;
                _btnMinues.Clickable = false;
                _btnPlus.Clickable = false;
                _btnPlus.Enabled = false;
                _mainActivity.AndroidApplication.RaceMode = true;
                _llRaceCompression.Visibility = ViewStates.Visible;
                _llCompression.Visibility = ViewStates.Gone;
                _llRaceVentilation.Visibility = ViewStates.Visible;
                _llVentilation.Visibility = ViewStates.Gone;
                _layoutCompressionBg.SetBackgroundResource(Resource.Drawable.main_compression_bg);
                _layoutVentilationBg.SetBackgroundResource(Resource.Drawable.main_compression_bg);
                // The label is written by hand as one minute so it matches the OneMinute value set
                // on the next line.
                _txtMinutes.Text = $"{1} {AppResources.Localization.minute}";
                _mainActivity.AndroidApplication.SessionLengthForSession = Length.OneMinute;
                // Each image gets its own set from a separate getAnimation call rather than
                // sharing one instance.
                _imgVentilationSwap2.StartAnimation(getAnimation());
                _imgCompressionSwap2.StartAnimation(getAnimation());
            }
            else
            {
                _chokingLayout.Visibility = ViewStates.Visible;
                _btnMinues.Enabled = true;
                _btnMinues.Clickable = true;
                _btnPlus.Clickable = true;
                _btnPlus.Enabled = true;
                _mainActivity.AndroidApplication.RaceMode = false;
                _llRaceCompression.Visibility = ViewStates.Gone;
                _llCompression.Visibility = ViewStates.Visible;
                _llRaceVentilation.Visibility = ViewStates.Gone;
                _llVentilation.Visibility = ViewStates.Visible;
                // A resource ID of 0 clears the background that race mode applied.
                _layoutCompressionBg.SetBackgroundResource(0);
                _layoutVentilationBg.SetBackgroundResource(0);
            }
        }

        /// <summary>
        /// Builds a looping jiggle for the race images: a 100-pixel upward move combined with a 0
        /// to 15 degree rotation, both on one shared linear interpolator, lasting 500 ms and
        /// repeating without end. A new set is created on every call and overwrites the anim field,
        /// which then holds only the latest one.
        /// </summary>
        private AnimationSet getAnimation()
        {
            var changeAngel = new RotateAnimation(0, 15);
            var changeSpeed = new TranslateAnimation(0, 0, 0, -100);
            anim = new AnimationSet(true);
            anim.AddAnimation(changeSpeed);
            anim.AddAnimation(changeAngel);
            anim.Interpolator = new LinearInterpolator();
            anim.RepeatCount = Animation.Infinite;
            anim.Duration = 500;
            return anim;
        }

        /// <summary>
        /// Steps the session length up by one enum value. It refuses at Infinity, and in race mode
        /// at TenMinutes. The label is written here and then rewritten by UpdateSettings, so
        /// UpdateSettings decides the final text.
        /// </summary>
        private void _btnPlus_Click(object sender, System.EventArgs e)
        {
            if (_mainActivity.AndroidApplication.RaceMode && _mainActivity.AndroidApplication.SessionLengthForSession == Length.TenMinutes)
            {
                return;
            }
            else if (_mainActivity.AndroidApplication.SessionLengthForSession == Length.Infinity)
            {
                return;
            }
            _mainActivity.AndroidApplication.SessionLengthForSession++;
            // The enum's integer value is shown as the minute count, with the plural word only
            // above one. Example: a value that casts to 3 reads "3" followed by Minutes, while 1
            // uses the singular minute.
            var length = (int)_mainActivity.AndroidApplication.SessionLengthForSession;
            if (length > 1)
            {
                _txtMinutes.Text = $"{(int)_mainActivity.AndroidApplication.SessionLengthForSession} {AppResources.Localization.Minutes}";
            }
            else
            {
                _txtMinutes.Text = $"{(int)_mainActivity.AndroidApplication.SessionLengthForSession} {AppResources.Localization.minute}";
            }
            UpdateSettings();
        }

        /// <summary>
        /// Refreshes the minutes label from the stored length and also repairs it. A stored value
        /// that casts to 0 is reset to OneMinute before display. Infinity is shown as the infinity
        /// sign followed by the plural word.
        /// </summary>
        public void UpdateSettings()
        {
            if (_mainActivity.AndroidApplication.SessionLengthForSession == Length.Infinity)
            {
                _txtMinutes.Text = $"{"∞"} {AppResources.Localization.Minutes}";
            }
            else
            {
                int length = (int)_mainActivity.AndroidApplication.SessionLengthForSession;
                if (length.Equals(0))
                {
                    _mainActivity.AndroidApplication.SessionLengthForSession = Length.OneMinute;
                }
                // Read again because the reset above may have changed the stored value.
                length = (int)_mainActivity.AndroidApplication.SessionLengthForSession;
                if (length > 1)
                {
                    _txtMinutes.Text = $"{(int)_mainActivity.AndroidApplication.SessionLengthForSession} {AppResources.Localization.Minutes}";
                }
                else
                {
                    _txtMinutes.Text = $"{(int)_mainActivity.AndroidApplication.SessionLengthForSession} {AppResources.Localization.minute}";
                }
            }
        }

        /// <summary>
        /// Steps the session length down one enum value and stops at OneMinute, so a decrement
        /// never goes below it. The final label text comes from UpdateSettings.
        /// </summary>
        private void _btnMinues_Click(object sender, System.EventArgs e)
        {
            if (_mainActivity.AndroidApplication.SessionLengthForSession == Length.OneMinute)
            {
                return;
            }
            _mainActivity.AndroidApplication.SessionLengthForSession--;
            var length = (int)_mainActivity.AndroidApplication.SessionLengthForSession;
            if (length > 1)
            {
                _txtMinutes.Text = $"{(int)_mainActivity.AndroidApplication.SessionLengthForSession} {AppResources.Localization.Minutes}";
            }
            else
            {
                _txtMinutes.Text = $"{(int)_mainActivity.AndroidApplication.SessionLengthForSession} {AppResources.Localization.minute}";
            }

            UpdateSettings();
        }

        /// <summary>
        /// Wraps each connected device and returns true as soon as one supports 15-compression
        /// mode. With no connected devices it returns false.
        /// </summary>
        private bool IsConnectedDeviceSupports15Compression()
        {
            return _mainActivity.AndroidApplication.Adapter.ConnectedDevices.Any(connectedDevice =>
            {
                var device = new SeldetoDevice(connectedDevice.Value);

                return device.Supports15CompressionsMode;
            });
        }

        /// <summary>
        /// Handles the CPR start. The session type becomes FifteenTwo or ThirtyTwo depending on the
        /// Use15Compressions setting at click time, and is written before SessionClicked so
        /// GotoSessionPage routes on it.
        /// </summary>
        private async void _startThirtyTwo_Click(object sender, System.EventArgs e)
        {
            _mainActivity.AndroidApplication.SessionEvent.SessionType = Settings.Use15Compressions ? SessionType.FifteenTwo : SessionType.ThirtyTwo;
            var data = JsonEventDataFactory.GetUserInteractionData("Main Page", "Start", "Click", "CPR");
            EventHubHandler.LogEvents(data, EventType.ElementInteraction);
            await SessionClicked();
        }

        /// <summary>
        /// Sets the compressions-only type and logs the click before entering the shared start
        /// path.
        /// </summary>
        private async void _startCompressionsOnly_Click(object sender, System.EventArgs e)
        {
            _mainActivity.AndroidApplication.SessionEvent.SessionType = SessionType.CompressionsOnly;
            var data = JsonEventDataFactory.GetUserInteractionData("Main Page", "Start", "Click", "Compressionn only");
            EventHubHandler.LogEvents(data, EventType.ElementInteraction);
            await SessionClicked();
        }

        /// <summary>
        /// Marks the shared event as a choking session so that GotoSessionPage takes the choking
        /// branch instead of opening the compression screen.
        /// </summary>
        private async void _chokingImage_Click(object sender, System.EventArgs e)
        {
            _mainActivity.AndroidApplication.SessionEvent.SessionType = SessionType.Choking;
            var data = JsonEventDataFactory.GetUserInteractionData("Main Page", "Chocking infant", "Click");
            EventHubHandler.LogEvents(data, EventType.ElementInteraction);
            await SessionClicked();
        }

        /// <summary>
        /// Shared start path for all three session buttons. It asks the activity to turn Bluetooth
        /// on, stops if the default adapter is still off, and then requires location services
        /// before moving on. Errors are logged with no activity passed to the error handler.
        /// </summary>
        private async Task SessionClicked()
        {
            try
            {
                _mainActivity.ActivateBluetooth();
                BluetoothAdapter = BluetoothAdapter.DefaultAdapter;

                if (BluetoothAdapter.State == State.Off)
                {
                    //The bluetooth is OFF , we have to stop. The callback already displays a message to turn on bluetooth so we just need to stop.
                    return;
                }

                // When location is off, navigation is deferred into the dialog callback and this
                // method returns at once; nothing more happens unless the callback later reports
                // true.
                if (!_mainActivity.IsLocationServiceActivated())
                {
                    ShowLocationOptionDialog(async (bool enabled) =>
                    {
                        if (enabled)
                        {
                            await GotoSessionPage();
                        }
                    });

                    return;
                }
                else
                {
                    await GotoSessionPage();
                }
            }
            catch (Exception ex)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem going to the connection screen", ex, null, "IT102");
            }
        }
        /// <summary>
        /// Copies the chosen length and the 15-compression and pre-ventilation settings into the
        /// shared SessionEvent, then routes on the connection state. At least one CONNECTED manikin
        /// sends race mode to the race screen, a choking session to ChokingManager and any other
        /// type to the compression screen. With none connected it opens the connection screen.
        /// Settings are saved after every branch.
        /// </summary>
        private async Task GotoSessionPage()
        {
            _mainActivity.AndroidApplication.SessionEvent.SessionLength = _mainActivity.AndroidApplication.SessionLengthForSession;
            // Recomputed on each start because the set of connected manikins can change between
            // sessions.
            _mainActivity.AndroidApplication.SessionEvent.is15CompressionsPerCycleSupported = IsConnectedDeviceSupports15Compression();

            _mainActivity.AndroidApplication.SessionEvent.Use15Compressions = Settings.Use15Compressions;
            _mainActivity.AndroidApplication.SessionEvent.Use5PreVents = Settings.Use5PreVents;

            // Race mode is checked before session type, so a choking click with race mode on still
            // opens the race screen.
            if (_mainActivity.AndroidApplication.ConnectedDeviceCollections != null
                && _mainActivity.AndroidApplication.ConnectedDeviceCollections.Values.Any(x => x.ConnectionState == Theme.ConnectionState.CONNECTED))
            {
                if (_mainActivity.AndroidApplication.RaceMode)
                {
                    _mainActivity.NavigateToActivity(typeof(RaceActivity), null);
                }
                else if (_mainActivity.AndroidApplication.SessionEvent.SessionType == SessionType.Choking)
                {
                    // A false result from RunChoking shows the choking toast to the user instead
                    // of starting the session.
                    bool result = new ChokingManager(_mainActivity).RunChoking(_mainActivity.AndroidApplication.DeviceCollectionList());
                    if (!result)
                    {
                        ShowChokingToast();
                    }
                }
                else
                {
                    _mainActivity.NavigateToActivity(typeof(MultimanikinCompressionActivity), null);
                }
            }
            else
            {
                await GotoManageConnectionsAsync("CompressionClick");
            }

            await _mainActivity.SaveSettings();
        }

        /// <summary>
        /// Builds a two-button statement dialog asking for location access. Only the right-hand
        /// Allow button is hooked up; it hands the caller's callback to ActivateLocation, and the
        /// callback's bool decides in SessionClicked whether the session page opens.
        /// </summary>
        private void ShowLocationOptionDialog(Action<bool> callback)
        {
            var locationDialog = new DialogContinueCancel(new[] { AppResources.Localization.AccessDeviceLocation })
            {
                ShowCloseButton = false,
                ShowLeftButton = true,
                LeftButtonText = AppResources.Localization.Deny,
                ShowMiddleButton = false,
                ShowRightButton = true,
                RightButtonText = AppResources.Localization.Allow,
                IsStatement = true
            };

            _mainActivity.ShowNotification(locationDialog);

            locationDialog.RightButtonClick += (o, b) => _mainActivity.ActivateLocation(callback);
        }

        /// <summary>
        /// Writes the count of CONNECTED manikins into the counter label on the UI thread, so it
        /// can be called from Bluetooth callbacks. It does nothing while the label or the activity
        /// is null, and shows 0 when the collection is null or empty.
        /// </summary>
        public void UpdateNumberOfConnectedManikins()
        {
            try
            {
                if (_noOfConnectedManikin != null)
                {
                    if (_mainActivity != null)
                    {
                        if (_mainActivity.AndroidApplication.ConnectedDeviceCollections != null
                            && _mainActivity.AndroidApplication.ConnectedDeviceCollections.Count > 0)
                        {
                            // The count is computed on the calling thread and captured as a
                            // string, so the UI-thread lambda only assigns text.
                            var connectedDevices = _mainActivity.AndroidApplication.ConnectedDeviceCollections.Values.Where(x => x.ConnectionState == Theme.ConnectionState.CONNECTED).Count().ToString();
                            _mainActivity.RunOnUiThread(() =>
                            {
                                _noOfConnectedManikin.Text = connectedDevices;
                            });
                        }
                        else
                        {
                            _mainActivity.RunOnUiThread(() =>
                            {
                                _noOfConnectedManikin.Text = "0";
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem while calling UpdateNumberOfConnectedManikins", ex, _mainActivity, "QM71");
            }
        }

        /// <summary>
        /// Opens the connection screen only after permissions are granted. If they are refused, the
        /// activity's permission helper handles the error display and nothing opens here.
        /// </summary>
        private async Task GotoManageConnectionsAsync(string nextAction)
        {
            var result = await _mainActivity.AskPermissionsAndShowErrorIfNotGiven();

            if (result)
            {
                var connectActivity = new Intent(_mainActivity, typeof(ConnectDetailActivity));
                // The extra tells the connection screen which action started it; GotoSessionPage
                // always passes CompressionClick.
                connectActivity.PutExtra("My_Data", nextAction);
                connectActivity.SetFlags(ActivityFlags.NewTask);
                StartActivity(connectActivity);
            }
        }

        /// <summary>
        /// Tells the activity a connection was lost and then drops the device from the shared
        /// collection by ID. The counter refreshes only when an entry was really removed, so a
        /// repeated or unknown disconnect leaves the count alone.
        /// </summary>
        private void DeviceDisconnected(object sender, Zalrevel.PCL.Bluetooth.BLE.DeviceConnectionEventArgs e)
        {
            try
            {
                _mainActivity.LostConnection(false, false);
                var isRemoved = _mainActivity.AndroidApplication.ConnectedDeviceCollections.TryRemove(e.Device.ID, out _);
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

        /// <summary>
        /// Detaches the disconnect handler from the shared adapter so a destroyed fragment is not
        /// called back. Removing a handler that was never attached has no effect.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            try
            {
                Adapter.Current.DeviceDisconnected -= DeviceDisconnected;
            }
            catch (Exception ex)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem cleaning the main fragment", ex, _mainActivity, "DDA1001");
            }
        }


        /// <summary>
        /// Shows the choking info toast and blocks new sessions while it is visible by detaching
        /// all five start handlers. ChokingToastCompleted reattaches them when the toast raises
        /// ExitToast. The last Show argument is true on tablets.
        /// </summary>
        public void ShowChokingToast()
        {
            _isChokingToastActive = true;
            _imgCompressionSwap.Click -= _startCompressionsOnly_Click;
            _imgVentilationSwap.Click -= _startThirtyTwo_Click;
            _layoutCompression.Click -= _startCompressionsOnly_Click;
            _layoutVentilation.Click -= _startThirtyTwo_Click;
            _chokingImage.Click -= _chokingImage_Click;
            _chokingToast = new SELDETO.Droid.Common.Toast();
            _chokingToast.ExitToast += ChokingToastCompleted;
            _chokingToast.Show(_mainActivity, _toastLayout, 5, Application.Context.GetDrawable(Resource.Drawable.icon_info), AppResources.Localization.ConnectLbChoking, Color.ParseColor("#fffb98"), Color.Black, !_mainActivity.AndroidApplication.IsPhone);
        }

        /// <summary>
        /// Cancels only while the toast is active, because _chokingToast is null until the first
        /// ShowChokingToast.
        /// </summary>
        public void CancelChokingToast()
        {
            if (_isChokingToastActive)
            {
                _chokingToast.Cancel();
            }
        }

        /// <summary>
        /// Reverses ShowChokingToast: it unsubscribes from this toast's exit event, reattaches the
        /// same five start handlers and clears the active flag so CancelChokingToast becomes a
        /// no-op.
        /// </summary>
        private void ChokingToastCompleted(object sender, System.EventArgs e)
        {
            _chokingToast.ExitToast -= ChokingToastCompleted;
            _imgCompressionSwap.Click += _startCompressionsOnly_Click;
            _imgVentilationSwap.Click += _startThirtyTwo_Click;
            _layoutCompression.Click += _startCompressionsOnly_Click;
            _layoutVentilation.Click += _startThirtyTwo_Click;
            _chokingImage.Click += _chokingImage_Click;
            _isChokingToastActive = false;
        }
    }
}
