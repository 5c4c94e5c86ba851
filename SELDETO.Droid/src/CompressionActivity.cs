/*
 * Runs a live CPR session against the first connected BLE device: it shows compression depth, rate
 * and ventilation volume, and leaves for the score screen once scoring arrives. OnResume attaches
 * the device callbacks and subscribes to the compression wave. Each successful descriptor write
 * then subscribes the next characteristic in a fixed chain, which ends with session control
 * indications and an auto-start command. A start byte from the device starts a one-second timer.
 * Ending the session sends Stop, and scoring is requested either on the device's following control
 * update or on the next end request. The two public "Which…" properties record the step in
 * progress, so the shared write and update callbacks can tell their situations apart.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Com.Bumptech.Glide;
using Zalrevel.Common.PCL;
using Zalrevel.Droid.BLE;
using Zalrevel.PCL.Bluetooth.BLE;
using Zalrevel.PCL.Common.Helpers;
using Plugin.CurrentActivity;
using SELDETO.Droid.Common;
using SELDETO.Droid.Common.Fragments;
using SELDETO.Droid.Common.Views;
using SELDETO.Droid.Common.Views.CompressionStatus;
using SELDETO.Droid.Common.Views.VentilationStatus;
using SELDETO.Droid.Helpers;
using SELDETO.PCL;
using SELDETO.PCL.Helpers;
using SELDETO.PCL.Common;
using SELDETO.PCL.Common.Commands;
using SELDETO.PCL.Models;
using SELDETO.PCL.Models.Events;
using Timer = System.Timers.Timer;

namespace SELDETO.Droid
{
    /// <summary>
    /// Portrait only; because orientation and screen layout changes are declared as handled,
    /// Android does not recreate the activity for them, so the session state in the fields
    /// survives.
    /// </summary>
    [Activity(
        Theme = "@style/Theme.Zalrevel",
        ScreenOrientation = ScreenOrientation.Portrait,
        ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenLayout)]
    public class CompressionActivity : BaseActionBarActivity, SELDETO.PCL.Common.IBaseCompressionActivity
    {
        /// <summary>
        /// The last session command sent. SessionControlWriteCompleted reads it to run ResetSession
        /// after Abort. SessionControlUpdated reads it to fetch scoring after Stop.
        /// </summary>
        public SessionControl? WhichSessionCommandIsWritten { get; set; }
        /// <summary>
        /// Selects the branch in DescriptorWriteCompleted: CompressionWave while the notification
        /// chain is being built, Indication once the session control subscription is under way.
        /// </summary>
        public BleConstants.CharacteristicNotification? WhichDescriptorWasWritten { get; set; }
        /// <summary>
        /// Looked up in OnResume rather than OnCreate; OnBackPressed reads its visibility to decide
        /// whether to ask before leaving.
        /// </summary>
        protected internal LinearLayout Overlay;
        protected internal TextView OverlayText;

        private CompressionSlider _compressionDepthSlider;
        private CompressionSpeedometer _compressionSpeedometer;
        private VentilationLung _ventilationLung;
        private TextView _secondsRemainingOfSessionTextView;
        /// <summary>
        /// Seconds left in a timed session, or seconds elapsed in a continuous one; it is also
        /// handed to the scoring statistics as the total time.
        /// </summary>
        private int _secondsRemainingOfSession;
        /// <summary>
        /// System.Timers.Timer raises Elapsed off the UI thread, so TimerElapsed marshals its work
        /// with RunOnUiThread.
        /// </summary>
        private Timer _timer;
        private IAnimationHelper _animationHelper;
        private ISessionHelper _sessionHelper;
        private ImageView _batteryLowLevelWarning;
        /// <summary>
        /// Set once Stop has been sent; a later end request then asks for scoring directly instead
        /// of waiting for the device's control update.
        /// </summary>
        private bool _sessionIsStopped;
        /// <summary>
        /// False until the first compression-completed event, and reset by ResetSession; while
        /// false, ventilations are reported to the lung as being in the prevent phase.
        /// </summary>
        private bool _compressionsReceived;
        /// <summary>
        /// Guards navigation so that repeated scoring events open ScoreActivity only once.
        /// </summary>
        private bool _scoringIsReceived;

        /// <summary>
        /// Any exception during setup is caught and shown with an error code instead of crashing
        /// the activity.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                base.OnCreate(bundle);

                // Create your application here
                SetContentView(Resource.Layout.CompressionBox);

                // Assumes at least one connected device; the header shows the display name of the
                // first one.
                FindViewById<TextView>(Resource.Id.SessionHeader).Text = AndroidApplication.Adapter.ConnectedDevices.FirstOrDefault().Value.DisplayName;

                _timer = new Timer
                {
                    Interval = 1000
                };
                _animationHelper = new AnimationHelper(this);
                _sessionHelper = new SessionHelper(AndroidApplication.Adapter);

                // Clears the shared started and saved flags so state from a previous session does
                // not leak into this one.
                AndroidApplication.SessionStarted = false;
                AndroidApplication.SessionEvent.Saved = false;
                // Must follow the creation of _sessionHelper, because the characteristics are
                // handed to it.
                InitializeCharacteristics();
                InitializeContent();

                // Nothing has been written yet; the descriptor chain begins in OnResume.
                WhichSessionCommandIsWritten = null;
                WhichDescriptorWasWritten = null;
            }
            catch (Exception e)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem creating the compression activity", e, this, "AT609291235");
            }
        }
        /// <summary>
        /// Binds the three feedback views to the shared guidelines and the device, puts each into
        /// its inactive state, and wires the buttons.
        /// </summary>
        private void InitializeContent()
        {
            var layout = FindViewById<LinearLayout>(Resource.Id.CompressionBoxLayout);
            _compressionDepthSlider = FindViewById<CompressionSlider>(Resource.Id.CompressionDepthSlider);
            _compressionSpeedometer = FindViewById<CompressionSpeedometer>(Resource.Id.MetronomeView);
            _ventilationLung = FindViewById<VentilationLung>(Resource.Id.VentilationLung);
            _secondsRemainingOfSessionTextView = FindViewById<TextView>(Resource.Id.SecondsRemainingOfSession);
            _batteryLowLevelWarning = FindViewById<ImageView>(Resource.Id.BatteryLowLevelWarningBox);

            // Glide plays the animated battery drawable in the warning image; whether it is shown
            // is decided separately by SetBatteryLowLevelWarning.
            Glide.With(layout.Context)
                .Load(Resource.Drawable.battery_gif)
                .Into(_batteryLowLevelWarning); ;

            SetBatteryLowLevelWarning();
            // Shows the full session time before any start signal arrives.
            SetSessionTime();

            _compressionDepthSlider.Init(layout, _animationHelper, AndroidApplication.Guidelines);
            RunOnUiThread(() => _compressionDepthSlider.SetInactivity());

            _compressionSpeedometer.Init(layout, this);
            RunOnUiThread(() => _compressionSpeedometer.SetInactivity(0));

            _ventilationLung.Init(layout, _animationHelper, AndroidApplication.Guidelines, AndroidApplication.Adapter.ConnectedDevices.FirstOrDefault().Value);
            RunOnUiThread(() => _ventilationLung.SetInactivity());

            // The lung is only shown for the 30:15 session type; CompressionWaveUpdated checks the
            // same flag before touching it.
            if (!AndroidApplication.SessionEvent.IsSessionType30or15)
                _ventilationLung.Visibility = ViewStates.Gone;

            InitializeButtons();
        }
        /// <summary>
        /// Uses First, so it throws when no device is connected; the helper needs these
        /// characteristics before any StartUpdates or session command.
        /// </summary>
        public void InitializeCharacteristics()
        {
            var device = AndroidApplication.Adapter.ConnectedDevices.First();
            _sessionHelper.InitializeCharacteristics(device.Value.Characteristics);
        }
        private void ReadBatterylevelFromDevice()
        {
            _sessionHelper.ReadBatteryLevel(this.AndroidApplication.Adapter);
        }
        /// <summary>
        /// Stores the statistics and total time on every call, but navigates only the first time.
        /// </summary>
        private void ScoringRecieved(object sender, Statistics e)
        {
            AndroidApplication.SessionEvent.Scoring = e;
            AndroidApplication.SessionEvent.Scoring.SetTotalTime(
                _secondsRemainingOfSession,
                AndroidApplication.SessionEvent.SessionLength);

            if (_scoringIsReceived)
            {
                return;
            }

            _scoringIsReceived = true;
            NavigateToActivity(typeof(ScoreActivity));
        }
        /// <summary>
        /// CheckBatteryLevel runs first so the warning is refreshed from the shared BatteryLevelLow
        /// flag after it has been updated.
        /// </summary>
        private void BatteryLevelUpdated(object sender, BatteryLevelReadEventArgs batteryLevelReadEventArgs)
        {
            CheckBatteryLevel(batteryLevelReadEventArgs.BatteryLevel);
            SetBatteryLowLevelWarning();
        }
        /// <summary>
        /// Runs on the UI thread because battery callbacks arrive from BLE callbacks.
        /// </summary>
        private void SetBatteryLowLevelWarning()
        {
            RunOnUiThread(() =>
            {
                _batteryLowLevelWarning.Visibility = AndroidApplication.BatteryLevelLow ? ViewStates.Visible : ViewStates.Gone;              
            });
        }
        /// <summary>
        /// SessionLength is treated as minutes; a length with numeric value 2 gives 120 seconds.
        /// ResetSession calls this again to restore the full time.
        /// </summary>
        private void SetSessionTime()
        {
            _secondsRemainingOfSession = (int)AndroidApplication.SessionEvent.SessionLength * 60;
            _secondsRemainingOfSessionTextView.Text = Formatter.FormatSecondsToMinutesAndSeconds(_secondsRemainingOfSession);
        }
        /// <summary>
        /// The reset button stays hidden until the device sends its start signal (see EnableReset).
        /// The start button is hidden because the session is auto-started from
        /// DescriptorWriteCompleted.
        /// </summary>
        public void InitializeButtons()
        {
            var resetButton = FindViewById<Button>(Resource.Id.ResetButton);
            resetButton.Text = Resources.GetString(Resource.String.shared_button_reset);
            resetButton.Click += OnResetButtonClick;
            resetButton.Visibility = ViewStates.Invisible;

            FindViewById<Button>(Resource.Id.StartButton).Visibility = ViewStates.Invisible;

            var endButton = FindViewById<Button>(Resource.Id.StopButton);
            endButton.Text = Resources.GetString(Resource.String.shared_button_end_session);
            endButton.Click += OnEndSessionButtonClick;
        }
        /// <summary>
        /// Passes the raw feedback bytes to the slider; it is ignored until the slider has been
        /// bound.
        /// </summary>
        private void FeedbackRecieved(object sender, CharacteristicReadEventArgs e)
        {
            if (_compressionDepthSlider == null) return;
            RunOnUiThread(() => _compressionDepthSlider.FeedbackRecieved(e.Characteristic.Value));
        }
        /// <summary>
        /// Disconnect and connect timeout are handled the same way; they are ignored while the
        /// activity is finishing, so leaving normally raises no lost-connection prompt.
        /// </summary>
        private void DeviceDisconnected(object sender, DeviceConnectionEventArgs e)
        {
            if (!IsFinishing)
                LostConnection(false);
        }
        private void DeviceConnectTimeout(object sender, DeviceConnectionEventArgs e)
        {
            if (!IsFinishing)
                LostConnection(false);
        }
        /// <summary>
        /// While the overlay is visible (before the start signal, or after a reset), the user
        /// leaves at once. Otherwise a Yes/No dialog appears, and Yes aborts the session on the
        /// device before going home.
        /// </summary>
        public override void OnBackPressed()
        {
            if (!IsFinishing && Overlay.Visibility == ViewStates.Visible)
            {
                GoHome();
                return;
            }

            var dialog = new DialogContinueCancel(new[]
            {
                Resources.GetString(Resource.String.ActivityAlert_ExitSessionDialogMessage)
            })
            {
                HeaderText = Resources.GetString(Resource.String.ActivityAlert_ExitSessionQuestion),
                ShowLeftButton = true,
                ShowRightButton = true,
                LeftButtonText = Resources.GetString(Resource.String.shared_button_no),
                RightButtonText = Resources.GetString(Resource.String.shared_button_yes)
            };

            dialog.RightButtonClick += (o, b) =>
            {
                RunOnUiThread(() => _sessionHelper.Abort());
                GoHome();
            };

            ShowNotification(dialog);
        }
        /// <summary>
        /// Handlers are attached before the first subscription so that its descriptor write
        /// completion is not missed. Setting CompressionWave first puts DescriptorWriteCompleted on
        /// the chain branch.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            Overlay = FindViewById<LinearLayout>(Resource.Id.Overlay);
            OverlayText = FindViewById<TextView>(Resource.Id.OverlayText);
            AttachEventhandlers();
            RunOnUiThread(() =>
            {
                WhichDescriptorWasWritten = BleConstants.CharacteristicNotification.CompressionWave;
                this._sessionHelper.CompressionWave.StartUpdates(WhichDescriptorWasWritten, AndroidApplication.Adapter);
            });
        }
        /// <summary>
        /// Detaching the handlers stops BLE callbacks from updating views while paused; OnResume
        /// reattaches them and restarts the subscription chain.
        /// </summary>
        protected override void OnPause()
        {
            base.OnPause();
            RemoveEventhandlers();

            _compressionDepthSlider?.Cleanup();
            _compressionSpeedometer?.Cleanup();
            _ventilationLung?.Cleanup();
        }
        /// <summary>
        /// The timer is stopped and detached before disposal, so no tick can reach the views after
        /// destruction.
        /// </summary>
        protected override void OnDestroy()
        {
            if (_timer != null)
            {
                StopTimer();
                _timer.Dispose();
            }
            base.OnDestroy();
        }
        /// <summary>
        /// Handles each compression wave sample: it marks the speedometer active past the release
        /// depth, always moves the slider, and clears the lung volume past the detection depth in
        /// 30:15 sessions.
        /// </summary>
        private void CompressionWaveUpdated(object sender, CharacteristicReadEventArgs e)
        {
            try
            {
                if (_compressionDepthSlider == null) return;
                // The callback may carry other characteristics; only the compression wave ID is
                // handled.
                if (e.Characteristic.ID == SELDETO.PCL.Common.SeldetoConstants.Characteristic.CompressionService.CompressionWave)
                {
                    var wave = ByteParser.CompressionWave.GetWaveDepth(e.Characteristic.Value);

                    if (wave > AndroidApplication.Guidelines.CompressionReleaseGuideline.AcceptableReleaseDepthMm)
                        RunOnUiThread(() => _compressionSpeedometer?.SetActivity());

                    RunOnUiThread(() => _compressionDepthSlider?.CompressionWaveRecieved(wave));

                    if (wave > AndroidApplication.Guidelines.CompressionDetection.MinimumDepthForCompressionDetectionMm &&
                        AndroidApplication.SessionEvent.IsSessionType30or15)
                        RunOnUiThread(() => _ventilationLung?.SetNoVolume());
                }
            }
            catch (Exception exception)
            {
                ErrorHandling.ShowErrorMessageAndLog(
                    "There was a problem receiving compression wave",
                    exception,
                    this,
                    "AT612021437");
            }
        }
        /// <summary>
        /// Builds a CompressionEvent from the completed-compression payload, updates the slider and
        /// speedometer, and records the event with the session helper.
        /// </summary>
        private void CompressionCompletedEventUpdated(object sender, CharacteristicReadEventArgs e)
        {
            if (_ventilationLung == null) return;
            // Every completed compression resets the lung's ventilation counter.
            RunOnUiThread(() => _ventilationLung.resetVentilationCounter());

            var ce = new CompressionEvent
            {
                EndTime = ByteParser.CompressionCompletedEvent.GetStartTime(e.Characteristic.Value),
                StartToPeakTime = ByteParser.CompressionCompletedEvent.GetTimeToPeakField(e.Characteristic.Value)
            };

            var maxDepth = ByteParser.CompressionCompletedEvent.GetMaxDepth(e.Characteristic.Value);
            // A maximum depth below the acceptable release depth tells the slider that no bottom
            // was hit.
            if (maxDepth < AndroidApplication.Guidelines.CompressionReleaseGuideline.AcceptableReleaseDepthMm)
                RunOnUiThread(() => _compressionDepthSlider.SetNoPreviousHitBottom());

            ce.StartToEndTime = ByteParser.CompressionCompletedEvent.GetTimeToStopField(e.Characteristic.Value);
            // Peak time is the start time (end minus duration) plus time to peak; for EndTime
            // 5000, StartToEndTime 400 and StartToPeakTime 150 the result is 4750.
            ce.CompPeakTime = ce.EndTime - ce.StartToEndTime + ce.StartToPeakTime;
            ce.CompMeanRate = ByteParser.CompressionCompletedEvent.GetRate(e.Characteristic.Value);
            RunOnUiThread(() => _compressionSpeedometer.UpdateRate(ce.CompMeanRate));          
            ce.CompDepth = maxDepth;

            var isIncompleteRelease = ByteParser.CompressionCompletedEvent.GetIncompleteRelease(e.Characteristic.Value);
            if (isIncompleteRelease)
                RunOnUiThread(() => _compressionDepthSlider.SetIncompleteRelease());

            ce.CompIncompleteReleaseDetected = isIncompleteRelease;

            // The helper collects the events for the session.
            _sessionHelper.AddCompressionEvent(ce);

            // The measured bottom depth is only drawn in debug mode.
            if (PCL.Forms.Common.Settings.Settings.DebugMode) RunOnUiThread(() => _compressionDepthSlider.SetCompressionBottomDepth(maxDepth));
            // From now on, ventilations are no longer reported as in the prevent phase.
            _compressionsReceived = true;
        }
        /// <summary>
        /// The seconds are parsed first, but a payload whose first two bytes are both 0xFF is
        /// dropped without updating the views.
        /// </summary>
        private void CompressionInactivityTimeUpdated(object sender, CharacteristicReadEventArgs e)
        {
            var inactivityEvent = ByteParser.CompressionInactivityTime.GetInactivitySeconds(e.Characteristic.Value);
            if ((Zalrevel.Common.PCL.ByteParserHelper.GetU8(e.Characteristic.Value, 0) == 0xFF) && (Zalrevel.Common.PCL.ByteParserHelper.GetU8(e.Characteristic.Value, 1) == 0xFF))
                return;

            RunOnUiThread(() => _compressionSpeedometer.SetInactivity(inactivityEvent));
            RunOnUiThread(() => _compressionDepthSlider.SetInactivity());

        }
        /// <summary>
        /// Only successful writes are handled; failed ones are ignored. Only Abort causes further
        /// action (a full reset); Stop and AutoStart completions are just logged.
        /// </summary>
        private void SessionControlWriteCompleted(object sender, WriteEventArgs e)
        {
            if (IsFinishing) return;
            if (e.Status == BleConstants.GattCallbackStatus.Success)
            {
                if (WhichSessionCommandIsWritten == SessionControl.Abort)
                {
                    ResetSession();
                    Log.Debug("Session abort write completed", "SessionControlWriteCompleted");
                }
                else if (WhichSessionCommandIsWritten == SessionControl.Stop)
                {
                    Log.Debug("Session stop write completed", "SessionControlWriteCompleted");
                }
                else if (WhichSessionCommandIsWritten == SessionControl.AutoStart)
                {
                    Log.Debug("Session autostart write completed", "SessionControlWriteCompleted");
                }
            }
        }
        /// <summary>
        /// Sends each ventilation volume to the lung. On failure it shows a dialog that returns
        /// home when dismissed, and also logs the error.
        /// </summary>
        private void VentilationCompletedEventUpdated(object sender, CharacteristicReadEventArgs characteristicReadEventArgs)
        {
            try
            {
                if (_ventilationLung == null) return;
                var volume = ByteParser.VentilationCompletedEvent.GetVolume(characteristicReadEventArgs.Characteristic.Value);
                // Ventilations before the first compression-completed event count as the prevent
                // phase.
                var isInPreventPhase = !_compressionsReceived;
                RunOnUiThread(() => _ventilationLung.UpdateVolume(volume, isInPreventPhase));
            }
            catch (Exception e)
            {
                var messageString = "There was a problem handling a ventilations completed event" + e.Message;
                var dialog = new DialogContinueCancel(new []
                {
                    messageString
                })
                {
                    HeaderText = "Ventilation error",
                    ShowCloseButton = true
                };

                dialog.Dismissed += (s, b) =>
                {
                    GoHome();
                };

                ShowNotification(dialog);
                ErrorHandling.ShowErrorMessageAndLog("There was a problem when the ventilation was completed", e, this, "AT6092912234");
            }
        }
        /// <summary>
        /// Drives the subscription chain: compression wave, then compression complete, inactivity
        /// time, feedback, ventilation complete, and finally session control as an indication. Each
        /// step starts on the completion of the one before. A failed write shows a buttonless
        /// dialog that returns home when dismissed.
        /// </summary>
        private async void DescriptorWriteCompleted(object sender, WriteEventArgs e)
        {
            if (e.Status == BleConstants.GattCallbackStatus.Success)
            {
                // With no step recorded, a successful write is ignored.
                if (WhichDescriptorWasWritten != null)
                    switch ((BleConstants.CharacteristicNotification)WhichDescriptorWasWritten)
                    {
                        case BleConstants.CharacteristicNotification.CompressionWave:
                            // Subscribe for compression event once CompressionWave descriptor has been written
                            if (e.Characteristic.ID.Equals(SELDETO.PCL.Common.SeldetoConstants.Characteristic.CompressionService.CompressionWave))
                                RunOnUiThread(() => _sessionHelper.CompressionCompleteEvent.StartUpdates(WhichDescriptorWasWritten, AndroidApplication.Adapter));
                            else if (e.Characteristic.ID.Equals(SELDETO.PCL.Common.SeldetoConstants.Characteristic.CompressionService.CompressionCompleteEvent))
                                RunOnUiThread(() => _sessionHelper.CompressionInactivityTime.StartUpdates(WhichDescriptorWasWritten, AndroidApplication.Adapter));
                            else if (e.Characteristic.ID.Equals(SELDETO.PCL.Common.SeldetoConstants.Characteristic.CompressionService.CompressionInactivityTime))
                                RunOnUiThread(() => _sessionHelper.Feedback.StartUpdates(WhichDescriptorWasWritten, AndroidApplication.Adapter));
                            else
                                if (e.Characteristic.ID.Equals(SELDETO.PCL.Common.SeldetoConstants.Characteristic.FeedbackService.Feedback))
                                RunOnUiThread(() => _sessionHelper.VentilationCompleteEvent.StartUpdates(WhichDescriptorWasWritten, AndroidApplication.Adapter));
                            else if (e.Characteristic.ID.Equals(Zalrevel.PCL.Bluetooth.BLE.BleConstants.Characteristic.BatteryService.BatteryLevel))
                            {
                            }
                            else if (e.Characteristic.ID.Equals(SELDETO.PCL.Common.SeldetoConstants.Characteristic.VentilationService.VentilationCompleteEvent))
                            {
                                // Subscribe for session control events once the ventilation completed event descriptor has been written
                                WhichDescriptorWasWritten = BleConstants.CharacteristicNotification.Indication;
                                RunOnUiThread(() => _sessionHelper.SessionControl.StartUpdates(WhichDescriptorWasWritten, AndroidApplication.Adapter));
                            }
                            break;
                        // Reached when the session control indication descriptor has been written,
                        // which is the last step of the chain.
                        case BleConstants.CharacteristicNotification.Indication:
                            // Start the session automatically on the device
                            WhichSessionCommandIsWritten = SessionControl.AutoStart;

                            // Services and characteristics are discovered again only when the
                            // device has none, because the session type lookup and auto-start need
                            // them.
                            if (e.Device.Characteristics == null || e.Device.Characteristics.Count() <= 0)
                            {
                                await new SeldetoServiceHelper().FindAndAddServicesAndCharacteristicsAsync(e.Device);
                            }

                            var type = new SeldetoDevice(e.Device).GetDeviceSessionType(AndroidApplication.SessionEvent.SessionType);
                            await _sessionHelper.AutoStartAsync(type, e.Device.ManufacturerData.DeviceType);
                            // The overlay stays visible with a waiting message until
                            // SessionControlUpdated receives the start signal.
                            RunOnUiThread(() => OverlayText.Text = Resources.GetString(Resource.String.Activity_SeldetoAuto_WaitingForStart));
                            break;
                    }
            }
            else
            {
                var resourceString = Resources.GetStringArray(Resource.Array.Activity_Compression_WriteErrorString);
                var dialog = new DialogContinueCancel(
                    resourceString
                );
                dialog.ShowCloseButton = false;
                dialog.ShowLeftButton = false;
                dialog.ShowMiddleButton = false;
                dialog.ShowRightButton = false;
                dialog.Dismissed += (o, b) => GoHome();

                ShowNotification(dialog);
            }
        }
        /// <summary>
        /// Each StartTimer must be matched by a StopTimer, since Elapsed is attached here and
        /// detached there; two starts in a row would attach TimerElapsed twice and count two
        /// seconds per tick.
        /// </summary>
        private void StartTimer()
        {
            _timer.Elapsed += TimerElapsed;
            _timer.Start();
        }
        private void StopTimer()
        {
            _timer.Stop();
            _timer.Elapsed -= TimerElapsed;
        }
        /// <summary>
        /// Recording Abort first lets SessionControlWriteCompleted run ResetSession once the device
        /// confirms the write. The reset button is disabled until the next start signal calls
        /// EnableReset.
        /// </summary>
        private void OnResetButtonClick(object sender, EventArgs eventArgs)
        {
            WhichSessionCommandIsWritten = SessionControl.Abort;
            AndroidApplication.SessionStarted = false;
            _ventilationLung.Reset();
            this.RunOnUiThread(() =>
            {
                _sessionHelper.Abort();
                DisableReset();
            });
        }

        /// <summary>
        /// Both buttons are disabled so the end request cannot be repeated or mixed with a reset;
        /// any error shows an auto-closing dialog and is logged.
        /// </summary>
        private void OnEndSessionButtonClick(object sender, EventArgs e)
        {
            try
            {
                if (IsFinishing) return;

                ((Button)sender).Enabled = false;
                FindViewById<Button>(Resource.Id.ResetButton).Enabled = false;

                OnShouldEndSession();
            }
            catch (Exception x)
            {
                var dialog = new DialogContinueCancel(new[]
                {
                     "Error on exit session: " + x.Message
                })
                {
                    HeaderText = "Error",
                    AutoClose = true,
                    NotCancelable = false
                };

                ShowNotification(dialog);
                
                ErrorHandling.ShowErrorMessageAndLog("Error on exit session: " + x.Message, x, this, "DDA1012");
            }
        }
        /// <summary>
        /// Also called by TimerElapsed when the countdown reaches zero. On a first request for a
        /// started session, Stop is sent and scoring waits for the device's control update. On a
        /// later request, scoring is fetched at once and Stop is sent again while SessionStarted is
        /// still true. If the session never started, the device is sent Config and the user goes
        /// home.
        /// </summary>
        private void OnShouldEndSession()
        {
            Log.Info("CompressionActivity - Action - End Session button clicked.");

            if (_sessionIsStopped)
            {
                RunOnUiThread(() =>
                {
                    _sessionHelper.RetrieveScoring(AndroidApplication.Adapter);
                });
            }

            if (AndroidApplication.SessionStarted)
            {
                WhichSessionCommandIsWritten = SessionControl.Stop;

                RunOnUiThread(() =>
                {
                    _sessionHelper.Stop();
                });

                _sessionIsStopped = true;
            }
            else
            {
                RunOnUiThread(() =>
                {
                    _sessionHelper.Config();
                });

                GoHome();
            }
        }
        /// <summary>
        /// Reacts only to the first byte of the session control value. 0x03 starts the session.
        /// 0xFF fetches scoring, but only after Stop was sent. Other values are ignored.
        /// </summary>
        private void SessionControlUpdated(object sender, CharacteristicReadEventArgs e)
        {
            if (e.Characteristic.Value != null)
            {
                if (Zalrevel.Common.PCL.ByteParserHelper.GetU8(e.Characteristic.Value, 0) == 0x03)
                {
                    // Start signal
                    Log.Info("CompressionActivity - Session START signal sent from manikin. Starting count down timer");
                    AndroidApplication.SessionStarted = true;
                    // StartTimer runs on a pool thread; the timer raises its own ticks either way.
                    System.Threading.ThreadPool.QueueUserWorkItem(o => StartTimer());
                    RunOnUiThread(HideOverlay);
                    RunOnUiThread(EnableReset);
                }
                else if (Zalrevel.Common.PCL.ByteParserHelper.GetU8(e.Characteristic.Value, 0) == 0xFF)
                {
                    if (WhichSessionCommandIsWritten == SessionControl.Stop)
                    {
                        // > COMMON_SESSION_CONTROL_CONFIG
                        Log.Info("CompressionActivity - Session CONFIG signal sent from manikin. Session is stopped. Stopping count down timer");
                        RunOnUiThread(StopTimer);

                        RunOnUiThread(
                            () => {
                                _sessionHelper.RetrieveScoring(AndroidApplication.Adapter);
                            });
                    }
                }
            }
        }
        /// <summary>
        /// Shows the current value before changing it. A continuous session counts up without end.
        /// A timed one counts down, and when the value goes from 1 to 0 it ends the session, so 0
        /// itself is never displayed.
        /// </summary>
        private void TimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            RunOnUiThread(() =>
            {
                _secondsRemainingOfSessionTextView.Text = Formatter.FormatSecondsToMinutesAndSeconds(_secondsRemainingOfSession);

                if (AndroidApplication.SessionEvent.SessionLength == Length.Continuous)
                {
                    _secondsRemainingOfSession++;
                    return;
                }

                _secondsRemainingOfSession--;

                if (_secondsRemainingOfSession == 0)
                    OnShouldEndSession();
            });
        }
        /// <summary>
        /// Runs after the device confirms the Abort write. The UI goes back to the waiting overlay
        /// with the full time, and auto-start is sent again in the background; the device's next
        /// start signal restarts the timer through SessionControlUpdated.
        /// </summary>
        public void ResetSession()
        {
            Log.Info("CompressionActivity - Action - Reset button clicked.");

            RunOnUiThread(() =>
            {
                ShowOverlay();
                StopTimer();
                SetSessionTime();
                // Marks the resend as AutoStart, so its write completion is only logged.
                WhichSessionCommandIsWritten = SessionControl.AutoStart;
            });

            Task.Run(async () =>
            {
                var device = AndroidApplication.Adapter.ConnectedDevices.FirstOrDefault().Value;
                await _sessionHelper.AutoStartAsync(new SeldetoDevice(device).GetDeviceSessionType(AndroidApplication.SessionEvent.SessionType), device.ManufacturerData.DeviceType);
            });

            // Ventilations after a reset count as the prevent phase again until a compression
            // completes.
            _compressionsReceived = false;
        }
        /// <summary>
        /// Touches views, so callers run it on the UI thread.
        /// </summary>
        public void HideOverlay()
        {
            Overlay.Visibility = ViewStates.Invisible;
            OverlayText.Visibility = ViewStates.Invisible;
        }
        /// <summary>
        /// Called on the start signal; the reset button becomes usable only once a session is
        /// running.
        /// </summary>
        public void EnableReset()
        {
            var resetButton = FindViewById<Button>(Resource.Id.ResetButton);
            resetButton.Enabled = true;
            resetButton.Visibility = ViewStates.Visible;
        }
        /// <summary>
        /// Only disables the button; it stays visible until the activity ends.
        /// </summary>
        private void DisableReset()
        {
            FindViewById<Button>(Resource.Id.ResetButton).Enabled = false;
        }
        public void ShowOverlay()
        {
            Overlay.Visibility = ViewStates.Visible;
            OverlayText.Visibility = ViewStates.Visible;
        }
        /// <summary>
        /// Must mirror AttachEventhandlers exactly; a handler left attached would be added again on
        /// the next OnResume and would then run twice per event.
        /// </summary>
        private void RemoveEventhandlers()
        {
            AndroidApplication.Adapter.DeviceDisconnected -= DeviceDisconnected;
            AndroidApplication.Adapter.DescriptorWriteCompleted -= DescriptorWriteCompleted;
            AndroidApplication.Adapter.DeviceConnectTimeout -= DeviceConnectTimeout;
            AndroidApplication.CallbackHelper.SessionControlWriteCompleted -= SessionControlWriteCompleted;
            AndroidApplication.CallbackHelper.SessionControlUpdated -= SessionControlUpdated;
            AndroidApplication.CallbackHelper.CompressionWaveUpdated -= CompressionWaveUpdated;
            AndroidApplication.CallbackHelper.VentilationCompletedEventUpdated -= VentilationCompletedEventUpdated;

            AndroidApplication.CallbackHelper.FeedbackRecieved -= FeedbackRecieved;
            AndroidApplication.CallbackHelper.CompressionCompletedEventUpdated -= CompressionCompletedEventUpdated;
            AndroidApplication.CallbackHelper.CompressionInactivityTimeUpdated -= CompressionInactivityTimeUpdated;
            AndroidApplication.CallbackHelper.BatteryLevelUpdated -= BatteryLevelUpdated;                   

            _sessionHelper.ScoringRecieved -= ScoringRecieved;
        }
        /// <summary>
        /// Called from OnResume; every subscription here is undone in RemoveEventhandlers during
        /// OnPause.
        /// </summary>
        public void AttachEventhandlers()
        {
            AndroidApplication.Adapter.DeviceDisconnected += DeviceDisconnected;
            AndroidApplication.Adapter.DeviceConnectTimeout += DeviceConnectTimeout;
            AndroidApplication.Adapter.DescriptorWriteCompleted += DescriptorWriteCompleted;
            AndroidApplication.CallbackHelper.SessionControlWriteCompleted += SessionControlWriteCompleted;
            AndroidApplication.CallbackHelper.SessionControlUpdated += SessionControlUpdated;
            AndroidApplication.CallbackHelper.CompressionWaveUpdated += CompressionWaveUpdated;
            AndroidApplication.CallbackHelper.FeedbackRecieved += FeedbackRecieved;
            AndroidApplication.CallbackHelper.CompressionCompletedEventUpdated += CompressionCompletedEventUpdated;
            AndroidApplication.CallbackHelper.CompressionInactivityTimeUpdated += CompressionInactivityTimeUpdated;
            AndroidApplication.CallbackHelper.VentilationCompletedEventUpdated += VentilationCompletedEventUpdated;
            AndroidApplication.CallbackHelper.BatteryLevelUpdated += BatteryLevelUpdated;

            _sessionHelper.ScoringRecieved += ScoringRecieved;
        }
    }
}
