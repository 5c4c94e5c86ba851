/*
 * Runs one manikin's session over Bluetooth LE: it subscribes to the device's characteristics,
 * starts the session, shows live compression, ventilation, feedback and battery data in a device
 * view, counts session time, and records the score when the session stops.
 * InitializeMultiManikinSessionHelper must run before anything else, because it creates the
 * callback helper, the session helper and the view helper that every other method uses.
 * WriteDescriptors then starts a chain of subscription writes. Each successful write reported to
 * DescriptorWriteCompleted enables the next characteristic, until an indication on session control
 * leads to Config and AutoStart. A session-control value of 3 attaches the live-data handlers and
 * starts the timer. A value of 255, after Stop was written, fetches scoring and raises
 * SessionEnded. The properties WhichDescriptorWasWritten and WhichSessionCommandIsWritten are
 * shared state that the asynchronous callbacks read to decide their next step.
 */
using Zalrevel.Common.PCL;
using PCLStorage;
using SELDETO.Droid.Common;
using SELDETO.Droid.Multimanikin.Fragments;
using SELDETO.PCL;
using static SELDETO.PCL.Common.ByteParser;
using static SELDETO.PCL.Common.Commands;
using static SELDETO.PCL.Common.SeldetoConstants;
using static SELDETO.PCL.Common.SeldetoConstants.Characteristic;
using SELDETO.PCL.Helpers;
using SELDETO.PCL.Models;
using System;
using System.Collections.Generic;
using Zalrevel.Common.PCL;
using Zalrevel.PCL;
using Zalrevel.PCL.Bluetooth.BLE;
using Zalrevel.PCL.Common;
using Zalrevel.PCL.Common.Helpers;
using Zalrevel.Droid.BLE;
using SELDETO.PCL.Common;
using SELDETO.Droid.Common.Fragments;
using System.Threading;
using System.Timers;
using System.Threading.Tasks;
using SELDETO.Droid.Multimanikin.Helpers;
using AppResources = SELDETOTranslation.AppResources;
using SELDETO.Droid.Bluetooth.LE;
using Android.Views;
using Statistics = SELDETO.PCL.Models.Statistics;

namespace SELDETO.Droid.Multimanikin
{
    /// <summary>
    /// Bound to the single DeviceCollection passed to the constructor. Callbacks are checked
    /// against _deviceId, so events from other devices are ignored. UI changes are posted through
    /// RunOnUiThread, because BLE callbacks and the timer fire on other threads.
    /// </summary>
    public class MultiManikinSessionHelper: IBaseCompressionActivity
    {
        //Declarations
        private DeviceViewHolder _dv;
        private BaseActionBarActivity _mainActivity;
        /// <summary>
        /// For a finite session this counts down from SessionLength * 60; for Length.Infinity it
        /// counts up from 0. ScoringRecieved passes its current value to SetTotalTime.
        /// </summary>
        private int _secondsRemainingOfSession;
        private AnimationHelper _animationHelper;
        private string _deviceName;
        /// <summary>
        /// Compared with Characteristic.DeviceId in every session-control and descriptor callback,
        /// so this instance only reacts to its own manikin.
        /// </summary>
        private Guid _deviceId;
        private readonly DeviceCollection _deviceCollection;
        private MultiManikinViewHelper _multiManikinViewHelper;
        private ISessionHelper _sessionHelper;
        /// <summary>
        /// StopTimer disposes the timer and sets this to null; StartTimer creates a new one if it
        /// finds null.
        /// </summary>
        public System.Timers.Timer _timer;
        /// <summary>
        /// Set to null by Finish. Finish returns early when this is null, so a second call does
        /// nothing.
        /// </summary>
        private SeldetoCallbackHelper _callbackHelper;
        private SessionEvent _sessionEvent;
        /// <summary>
        /// Stays false until the first compression-completed event. Ventilations that arrive before
        /// then are passed to the lung view as being in the prevent phase. ResetSession sets it
        /// back to false.
        /// </summary>
        private bool _compressionsReceived;
        public BleConstants.BatteryLevel BatteryLevel;

        public SessionEvent SessionEvent()
        {
            return _sessionEvent;
        }

        public IEnumerable<ICharacteristic> GetCharacteristics()
        {
            return _deviceCollection.Characteristics;
        }

        public SeldetoCallbackHelper GetCallBackHelper()
        {
            return _callbackHelper;
        }

        public event EventHandler<SessionEvent> SessionEnded = delegate {};

        public event EventHandler<SessionEvent> SessionStarted = delegate {};

        public event EventHandler EndSessionManual = delegate {};

        /// <summary>
        /// The last command sent to session control. A 255 session-control notification only
        /// triggers scoring when this is Stop.
        /// </summary>
        public SessionControl? WhichSessionCommandIsWritten { get; set; }

        /// <summary>
        /// The subscription kind being enabled. It is Notification during the characteristic chain
        /// and becomes Indication for session control. The Indication branch of
        /// DescriptorWriteCompleted starts the session.
        /// </summary>
        public BleConstants.CharacteristicNotification? WhichDescriptorWasWritten { get; set; }

        //Constructor
        public MultiManikinSessionHelper(DeviceCollection deviceCollection)
        {
            // Only stores the collection. Views, activity, timer and helpers stay unset until
            // InitializeMultiManikinSessionHelper runs, so no other member can be used before it.
            _deviceCollection = deviceCollection;
            WhichSessionCommandIsWritten = null;
            WhichDescriptorWasWritten = null;
        }
        
        public void InitializeMultiManikinSessionHelper(DeviceViewHolder dv, BaseActionBarActivity mainActivity, AnimationHelper animationHelper, Guid deviceId)
        {
            _dv = dv;
			_mainActivity = mainActivity;
            _animationHelper = animationHelper;
            _deviceName = _dv.Caption.Text;
            _deviceId = deviceId;
            // Elapsed is not attached here; StartTimer attaches it when the device reports the
            // session has started.
            _timer = new System.Timers.Timer { Interval = 1000, AutoReset = true };
            // The length enum is cast to minutes and multiplied by 60, so a length of 2 gives 120
            // seconds. StartTimer recomputes this value and uses 0 for Length.Infinity.
            _secondsRemainingOfSession = (int) (_mainActivity.AndroidApplication.SessionEvent.SessionLength) * 60;
            // Reuses an existing callback helper, so calling this again does not create a second
            // emitter for the device. After Finish it is null and a new one is made.
            if (_callbackHelper == null)
            {
                var characteristicEventEmitter = new DroidCharacteristicEventEmitter(_deviceCollection.Device, Adapter.Current);
                _callbackHelper = new SeldetoCallbackHelper(characteristicEventEmitter, _deviceCollection.Device );
            }
            // A failure here is reported, but the view content is still built and the handlers are
            // still attached.
            try
            {
                InitializeCharacteristics();
            }
            catch (Exception ex)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem initializing the Characteristics (SessionHelper)", ex, _mainActivity, "II452018");
            }
            
            InitializeContent();
            // Only the descriptor-write, session-control and ventilation handlers are attached
            // here. The compression, feedback and battery handlers are added later, in
            // SessionControlUpdated, once the device reports that the session has started.
            AttachEventhandlers();
        }

        private void InitializeContent()
        {
            try
            {
                _multiManikinViewHelper = new MultiManikinViewHelper(_dv, _mainActivity, _animationHelper, _deviceName, _deviceCollection);
                _multiManikinViewHelper.initializeControls();
                _multiManikinViewHelper.InitializeVisibilityStates();
                _multiManikinViewHelper.SetSessionTime();
                _multiManikinViewHelper.SetBatteryLowLevelWarning();
            }
            catch (Exception ex)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem initializing the content of the Instructor compression view", ex, _mainActivity, "II14");
            }
        }

        public void AttachEventhandlers()
        {
            Log.Debug($"MultiManikinSessionHelper - AttachEventhandlers - Device: {_deviceName}", nameof(AttachEventhandlers));
            _callbackHelper.OnDescriptorWriteCompleted += DescriptorWriteCompleted;
            _callbackHelper.SessionControlUpdated += SessionControlUpdated;
            _callbackHelper.VentilationCompletedEventUpdated += VentilationCompletedEventUpdated;
        }

        /// <summary>
        /// Starts the subscription chain on the compression-wave characteristic.
        /// DescriptorWriteCompleted continues it in this order: complete event, inactivity time,
        /// feedback, battery, ventilation (skipped in Test), then session control. Each step starts
        /// only after the previous write completes, so two writes never overlap.
        /// </summary>
        public void WriteDescriptors()
        {
            WhichDescriptorWasWritten = BleConstants.CharacteristicNotification.Notification;
            _mainActivity.RunOnUiThread(() =>
            {
                _sessionHelper.CompressionWave.StartUpdates(WhichDescriptorWasWritten, Adapter.Current);
            });
		}

        /// <summary>
        /// Stops and resets the displayed time, then sends AutoStart. It tries up to four times,
        /// 100 ms apart, while the write result carries an Error. If Bluetooth has been switched
        /// off, the manikin is removed and lost connection is reported instead. If AutoStart
        /// throws, one more attempt is made through WriteAutoStartAsync, without retry. The outer
        /// catch only writes the inner exception to the console.
        /// </summary>
        public async Task Reset_TrySession()
        {
            try
            {
                Log.Debug($"MultiManikinSessionHelper - ResetSession - Device: {_deviceName} ", nameof(Reset_TrySession));
                StopTimer();
                _multiManikinViewHelper.SetSessionTime();
                WhichSessionCommandIsWritten = SessionControl.Autostart;
                int _count = 0;
                if (_mainActivity.AndroidApplication.SessionEvent != null)
                {
                    try
                    {
                        WriteEventArgs success;
                        do
                        {
                            if(!_mainActivity.BluetoothEnabled())
                            {
                                _mainActivity.AndroidApplication.RemoveDisconnectedManikin(_deviceCollection.Device.ID);
                                _mainActivity.LostConnection(false,false);
                                return;
                            }

                            // Non-Test sessions on SELDETO or CCF devices are sent as Training.
                            // Every other case sends the session's own type: for example, a Test
                            // session stays Test on any device.
                            success = await _sessionHelper.AutoStartAsync((_mainActivity.AndroidApplication.SessionEvent.SessionType != SessionType.Test) && ((_deviceCollection.Device.ManufacturerData.DeviceType == BleConstants.DeviceType.SELDETO) || (_deviceCollection.Device.ManufacturerData.DeviceType == BleConstants.DeviceType.CCF)) ? SessionType.Training : _mainActivity.AndroidApplication.SessionEvent.SessionType, _deviceCollection.Device.ManufacturerData.DeviceType);
                            await Task.Delay(100);
                            // The counter reaches 4 after the fourth attempt, which ends the loop
                            // even if an error remains.
                            _count++;
                        } while (success.Error != null && _count < 4);
                    }
                    catch (Exception ex)
                    {
                        // A single fallback attempt. Its result is not checked and any exception
                        // from it propagates to the outer catch.
                        await WriteAutoStartAsync();
                    }


                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.InnerException);
            }
        }

        /// <summary>
        /// Sends AutoStart once, with the same mapping as Reset_TrySession: non-Test sessions on
        /// SELDETO or CCF devices become Training.
        /// </summary>
        private async Task WriteAutoStartAsync()
        {
                await _sessionHelper.AutoStartAsync(_mainActivity.AndroidApplication.SessionEvent.SessionType != SessionType.Test && ((_deviceCollection.Device.ManufacturerData.DeviceType == BleConstants.DeviceType.SELDETO) || (_deviceCollection.Device.ManufacturerData.DeviceType == BleConstants.DeviceType.CCF)) ? SessionType.Training : _mainActivity.AndroidApplication.SessionEvent.SessionType, _deviceCollection.Device.ManufacturerData.DeviceType);
            
        }

        /// <summary>
        /// Attached only after the session has started. It stores the level, then refreshes the
        /// icon; UpdateBatteryStatus posts to the UI thread again.
        /// </summary>
        private void BatteryLevelUpdated(object sender, BatteryLevelReadEventArgs e)
        {
            _mainActivity.RunOnUiThread(() =>
            {
                try
                {
                    BatteryLevel = e.BatteryLevel;
                    UpdateBatteryStatus();
                }
                catch(Exception ex)
                {
                    ErrorHandling.ShowErrorMessageAndLog("There was a problem as battery level updated", ex, _mainActivity, "QIC703");
                }
            });
        }

        /// <summary>
        /// Only BatteryLevel.Low shows the alert icon; every other level shows the no-alert icon.
        /// </summary>
        public void UpdateBatteryStatus()
        {
            _mainActivity.RunOnUiThread(() =>
            {
                if (BatteryLevel == BleConstants.BatteryLevel.Low)
                {
                        _dv._batteryLowLevelWarning.SetBackgroundResource(Resource.Drawable.ic_battery_alert_white_24dp);
                }
                else
                {
                    _dv._batteryLowLevelWarning.SetBackgroundResource(Resource.Drawable.ic_battery_noalert_white_24dp);
                }
            });
        }

        /// <summary>
        /// After a successful session-control write whose last command was Config or none, it sends
        /// AutoStart again through Reset_TrySession. The returned task is not awaited.
        /// </summary>
        private void SessionControlWriteCompleted(object sender, WriteEventArgs e)
        {
            if (e.Status == (BleConstants.GattCallbackStatus.Success))
            {
                if (WhichSessionCommandIsWritten == SessionControl.Config || WhichSessionCommandIsWritten == null)
                {
                    Reset_TrySession();
                }
            }
        }

        /// <summary>
        /// The order matters. DetachEventHandlers only works while _callbackHelper is not null, so
        /// it must run before the helper is disposed and cleared.
        /// </summary>
        public void Finish()
        {
            if (_callbackHelper == null) return;
            _sessionHelper.CleanUp();
            DetachEventHandlers();
            _callbackHelper.CleanUp();
            _multiManikinViewHelper.CleanUp();
            _callbackHelper.Dispose();
            _callbackHelper = null;
            Log.Debug($"MultiManikinSessionHelper - Finish - Device: {_deviceName} -  and event handler for scoring received and SessionControlUpdated removed", nameof(Finish));
            EndSessionManual -= EndSessionManual;
        }

        /// <summary>
        /// Removes all eight handlers, whether they were attached in AttachEventhandlers or in
        /// SessionControlUpdated. Removing a handler that was never added has no effect on a C#
        /// event.
        /// </summary>
        public void DetachEventHandlers()
        {
            if (_callbackHelper != null)
            {
                _callbackHelper.OnDescriptorWriteCompleted -= DescriptorWriteCompleted;
                _callbackHelper.SessionControlUpdated -= SessionControlUpdated;
                _callbackHelper.CompressionWaveUpdated -= CompressionWaveUpdated;
                _callbackHelper.FeedbackRecieved -= FeedbackRecieved;
                _callbackHelper.CompressionCompletedEventUpdated -= CompressionCompletedEventUpdated;
                _callbackHelper.VentilationCompletedEventUpdated -= VentilationCompletedEventUpdated;
                _callbackHelper.CompressionInactivityTimeUpdated -= CompressionInactivityTimeUpdated;
                _callbackHelper.BatteryLevelUpdated -= BatteryLevelUpdated;
 
            }
        }

        /// <summary>
        /// Changes views directly, so callers must already be on the UI thread;
        /// SessionControlUpdated posts it with RunOnUiThread.
        /// </summary>
        public void HideOverlay()
        {
            _dv.Overlay.Visibility = ViewStates.Invisible;
            _dv.OverlayText.Visibility = ViewStates.Invisible;
        }

        public void InitializeButtons()
		{
        }

        /// <summary>
        /// Sends Config only while the device is connected, but calls Finish in every case.
        /// </summary>
        internal void SetToConfigState()
        {
            if (_deviceCollection.ConnectionState == Theme.ConnectionState.CONNECTED)
            {
                _sessionHelper.Config();
            }
            Finish();
        }

        /// <summary>
        /// Creates the session helper once, then binds it to the device's current characteristics
        /// on each call.
        /// </summary>
        public void InitializeCharacteristics()
        {
            if (_sessionHelper == null )
            {
                _sessionHelper = new SessionHelper();
            }
            _sessionHelper.InitializeCharacteristics(_deviceCollection.Characteristics);
        }

        /// <summary>
        /// Writes a single byte 1 to session control, recorded as Config, on the UI thread. The
        /// remaining steps do not wait for that write. DetachEventHandlers also removes the three
        /// handlers from AttachEventhandlers, so AttachEventhandlers must be called again before
        /// the next session can react to device events.
        /// </summary>
        public void ResetSession()
        {
            Log.Debug($"MultiManikinSessionHelper - ResetSession - Device: {_deviceName} ", nameof(ResetSession));
            WhichSessionCommandIsWritten = SessionControl.Config;
            _mainActivity.RunOnUiThread(async () =>
            {
                try
                {
                    var success = await _sessionHelper.SessionControl.WriteAsync(new byte[] { 1 });
                    _dv.OverlayText.Text = AppResources.Localization.StartWhenYouAreReady;
                }
                catch (Exception ex)
                {
                    Log.Error("There was a problem in Reset Session", ex, "AT612021438");
                }
            });
            StopTimer();
            _mainActivity.RunOnUiThread(() =>
            {
                ShowOverlay();
                _dv.inactivitySeconds.Text = "";
            });
            DetachEventHandlers();
            // Ventilations in the next session count as prevent phase again until a compression
            // completes.
            _compressionsReceived = false;
        }

        public void ShowOverlay()
        {
            _dv.Overlay.Visibility = ViewStates.Visible;
            _dv.OverlayText.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Called from the thread pool in SessionControlUpdated. It creates a new timer if
        /// StopTimer disposed the previous one. An infinite session starts at 0 and counts up; a
        /// finite one starts at its length in seconds. StopTimer removes the Elapsed handler added
        /// here.
        /// </summary>
        private void StartTimer()
        {
            if (_timer == null)
            {
                _timer = new System.Timers.Timer { Interval = 1000 };
            }
            _secondsRemainingOfSession = _mainActivity.AndroidApplication.SessionEvent.SessionLength == Length.Infinity ? 0 : (int)_mainActivity.AndroidApplication.SessionEvent.SessionLength * 60;
            _timer.Elapsed += TimerElapsed;
            _timer.Start();
        }

        /// <summary>
        /// Runs on a timer thread once a second and shows the value before changing it. For a
        /// 2-minute session the first tick shows 120 seconds and then stores 119. The 120th tick
        /// reaches 0, which stops the timer and raises EndSessionManual. An infinite session only
        /// counts up and never ends here.
        /// </summary>
        private void TimerElapsed(object sender, ElapsedEventArgs e)
        {
            _mainActivity.RunOnUiThread(() =>
            {
                _dv._secondsRemainingOfSessionTextView.Text = Formatter.FormatSecondsToMinutesAndSeconds(_secondsRemainingOfSession);
            });
            if (_mainActivity.AndroidApplication.SessionEvent.SessionLength == Length.Infinity)
            {
                _secondsRemainingOfSession += 1;
            }
            else
            {
                _secondsRemainingOfSession -= 1;
                // Only an exact 0 ends the session. The countdown starts from a whole number of
                // seconds and moves by 1, so it passes through 0.
                if (_secondsRemainingOfSession == 0)
                {
                    StopTimer();
                    Console.WriteLine("End session by manual");
                    // The event starts with an empty delegate, so this is non-null unless every
                    // handler, including that delegate, has been removed.
                    if (EndSessionManual != null)
                    {
                        Log.Info("Compression duration timer elapsed. End session is being called", new Dictionary<string, string>
                        {
                            { "seconds remaining", _secondsRemainingOfSession.ToString() },
                            { "Session length", _mainActivity.AndroidApplication.SessionEvent.SessionLength.ToString() }
                        }, nameof(TimerElapsed));
                        EndSessionManual(this, null);
                    }
                }
            }
        }

        /// <summary>
        /// Reacts only to this device's session-control values. A first byte of 3 is treated as
        /// session start: the live-data handlers are attached, the application is marked as
        /// started, the timer starts and the overlay hides. A first byte of 255 is used only when
        /// Stop was the last command written: scoring is fetched, forwarded, and the timer stops.
        /// The method is async void, so a caller cannot await it.
        /// </summary>
        private async void SessionControlUpdated(object sender, CharacteristicReadEventArgs e)
        {

                if (e.Characteristic.Value != null && e.Characteristic.DeviceId.Equals(_deviceId))
                {
                    if (ByteParserHelper.GetU8(e.Characteristic.Value, 0) == 3)
                    {
                            // These handlers are added on each start value. DetachEventHandlers,
                            // called from ResetSession and Finish, removes them again.
                            _callbackHelper.FeedbackRecieved += FeedbackRecieved;
                            _callbackHelper.CompressionWaveUpdated += CompressionWaveUpdated;
                            _callbackHelper.CompressionCompletedEventUpdated += CompressionCompletedEventUpdated;
                            _callbackHelper.CompressionInactivityTimeUpdated += CompressionInactivityTimeUpdated;
                            _callbackHelper.BatteryLevelUpdated += BatteryLevelUpdated;

                        Log.Debug($"MultiManikinSessionHelper - SessionControlUpdated - Device: {_deviceName} -  Compression activating start of session for one manikin. Session Type {_mainActivity.AndroidApplication.SessionEvent.SessionType} Session duration {_mainActivity.AndroidApplication.SessionEvent.SessionLength}", nameof(SessionControlUpdated));
                        _mainActivity.AndroidApplication.SessionStarted = true;
                        // The timer is started from the thread pool instead of this callback;
                        // TimerElapsed posts its UI updates itself.
                        ThreadPool.QueueUserWorkItem(o => StartTimer());
                        _mainActivity.RunOnUiThread(HideOverlay);
                        SessionStarted?.Invoke(this, _sessionEvent);
                    }
                    else if (ByteParserHelper.GetU8(e.Characteristic.Value, 0) == 255)
                    {
                        if (WhichSessionCommandIsWritten != null && WhichSessionCommandIsWritten == SessionControl.Stop)
                        {
                            //get score
                            try
                            {
                                // Scoring is read from the device after it reports 255 in response
                                // to Stop. A failure is reported, but the timer is still stopped
                                // afterwards.
                                var statistics = await new ScoringHelper().RetrieveScoringAsync(_deviceCollection.Device);
								Log.Debug($"MultiManikinSessionHelper - SessionControlUpdated - Device: {_deviceName} - Updated with config, and ScoringReceived called directly", nameof(SessionControlUpdated));
                                ScoringRecieved(sender, statistics);
                            }
                            catch(Exception ex)
                            {
                                ErrorHandling.ShowErrorMessageAndLog("There was a problem receiving the score", ex, _mainActivity, "II6093");
                            }

                            _mainActivity.RunOnUiThread(StopTimer);
                        }
                    }
                }
        }

        /// <summary>
        /// Builds the finished session's record from the scoring, using the same Training mapping
        /// as AutoStart, plus the length and the device's id and type. SetTotalTime receives the
        /// seconds left (or counted, for infinite sessions). The record is appended to the
        /// application's SessionEvents, and SessionEnded is raised with the original callback
        /// sender.
        /// </summary>
        private void ScoringRecieved(object sender, Statistics e)
        {
            try
            {
                var sessionEvent = new SessionEvent
                {
                    SessionType = _mainActivity.AndroidApplication.SessionEvent.SessionType != SessionType.Test && ((_deviceCollection.Device.ManufacturerData.DeviceType == BleConstants.DeviceType.SELDETO) || (_deviceCollection.Device.ManufacturerData.DeviceType == BleConstants.DeviceType.CCF)) ? SessionType.Training : _mainActivity.AndroidApplication.SessionEvent.SessionType,
                    SessionLength = _mainActivity.AndroidApplication.SessionEvent.SessionLength,
                    Scoring = e,
                    DeviceId = _deviceCollection.ID,
                    DeviceType = _deviceCollection.Device.ManufacturerData.DeviceType
                };
                sessionEvent.Scoring.SetTotalTime(_secondsRemainingOfSession, _mainActivity.AndroidApplication.SessionEvent.SessionLength);
                _mainActivity.AndroidApplication.SessionEvents.Add(sessionEvent);
                SessionEnded?.Invoke(sender, sessionEvent);
                Log.Debug($"MultiManikinSessionHelper - ScoringRecieved - Device: {_deviceName} -  Scoring received, and session event added. Overall Score {e.TotalScore}", nameof(ScoringRecieved));
            }
            catch (Exception ex)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem receiving the score", ex, _mainActivity, "II6092");
            }

        }

        /// <summary>
        /// Clears the field after disposing the timer, so repeated calls do nothing. Elapsed is
        /// detached first, so a disposed timer cannot update the view.
        /// </summary>
        private void StopTimer()
        {
            if (_timer != null)
            {
                _timer.Stop();
                _timer.Elapsed -= TimerElapsed;
                _timer.Dispose();
                _timer = null;
            }
        }

        /// <summary>
        /// Advances the subscription chain after each successful write for this device, choosing
        /// the next characteristic from the one just written. A failed write retries StartUpdates
        /// on the same characteristic with the current mode. If that retry throws, a dialog without
        /// buttons is shown, and dismissing it returns to the home screen.
        /// </summary>
        private void DescriptorWriteCompleted(object sender, WriteEventArgs e)
        {
            if (e.Status == (BleConstants.GattCallbackStatus.Success))
            {

                if (e.Characteristic.DeviceId.Equals(_deviceId))
                {
                    switch (WhichDescriptorWasWritten)
                    {
                        // In Notification mode, the characteristic whose write just finished
                        // selects the next subscription.
                        case BleConstants.CharacteristicNotification.Notification:
                                    if (e.Characteristic.ID == SeldetoConstants.Characteristic.CompressionService.CompressionWave)
                                    {
                                        _mainActivity.RunOnUiThread(() =>
                                        {

                                            _sessionHelper.CompressionCompleteEvent.StartUpdates(WhichDescriptorWasWritten, Adapter.Current);
                                        });

                                    }
                                    else if (e.Characteristic.ID == SeldetoConstants.Characteristic.CompressionService.CompressionCompleteEvent)
                                    {
                                        //COMPRESSION COMPLETED   
                                        _mainActivity.RunOnUiThread(() =>
                                        {
                                            _sessionHelper.CompressionInactivityTime.StartUpdates(WhichDescriptorWasWritten, Adapter.Current);
                                        });
                                    }
                                    else if (e.Characteristic.ID == SeldetoConstants.Characteristic.CompressionService.CompressionInactivityTime)
                                    {
                                        //COMPRESSION INACTIVITY TIME
                                        _mainActivity.RunOnUiThread(() =>
                                        {
                                            _sessionHelper.Feedback.StartUpdates(WhichDescriptorWasWritten, Adapter.Current);
                                        });
                                    }
                                    else if (e.Characteristic.ID == FeedbackService.Feedback)
                                    {
                                        //BATTERY
                                        _mainActivity.RunOnUiThread(() =>
                                        {

                                            _sessionHelper.BatteryLevel.StartUpdates(WhichDescriptorWasWritten, Adapter.Current);
                                        });
                                    }
                                    else if (e.Characteristic.ID == BleConstants.Characteristic.BatteryService.BatteryLevel)
                                    {
                                        // Test sessions skip the ventilation subscription and move
                                        // straight to session control, as an indication.
                                        if (_mainActivity.AndroidApplication.SessionEvent.SessionType == SessionType.Test)
                                        {
                                            WhichDescriptorWasWritten = BleConstants.CharacteristicNotification.Indication;
                                        _mainActivity.RunOnUiThread(() =>
                                        {

                                            _sessionHelper.SessionControl.StartUpdates(WhichDescriptorWasWritten, Adapter.Current);
                                        });
                                        }
                                        else
                                        {
                                        _mainActivity.RunOnUiThread(() =>
                                        {

                                            _sessionHelper.VentilationCompleteEvent.StartUpdates(WhichDescriptorWasWritten, Adapter.Current);
                                        }); 
                                        }
                                    }
                                    else if (SeldetoConstants.Characteristic.VentilationService.IsVentilationCompleteEvent(e.Characteristic.ID))
                                    {
                                        // Session control is the last subscription and uses
                                        // indications. The next completed write therefore enters
                                        // the Indication case below.
                                        WhichDescriptorWasWritten = BleConstants.CharacteristicNotification.Indication;
                                        _mainActivity.RunOnUiThread(() =>
                                        {
                                            _sessionHelper.SessionControl.StartUpdates(WhichDescriptorWasWritten, Adapter.Current);
                                        }); 
                                }
                            break;
                        // Any successful write in Indication mode starts the session; the
                        // characteristic id is not checked. Config is sent, the app settings are
                        // pushed to the manikin, AutoStart is sent, and the overlay prompts the
                        // user to begin.
                        case BleConstants.CharacteristicNotification.Indication:
                            WhichSessionCommandIsWritten = SessionControl.Autostart;
                            _sessionHelper.Config();
                            // This catch only covers posting to the UI thread. Exceptions inside
                            // the async lambda are handled by its own catch.
                            try
                            {
                            _mainActivity.RunOnUiThread(async () => 
                            {
                                try
                            {
                                await _mainActivity.AndroidApplication.UpdateSettingsToManikin(_deviceCollection.Device);

                                await _sessionHelper.AutoStartAsync((_mainActivity.AndroidApplication?.SessionEvent?.SessionType != SessionType.Test) && ((_deviceCollection.Device.ManufacturerData.DeviceType == BleConstants.DeviceType.SELDETO) || (_deviceCollection.Device.ManufacturerData.DeviceType == BleConstants.DeviceType.CCF)) ? SessionType.Training : _mainActivity.AndroidApplication.SessionEvent.SessionType, _deviceCollection.Device.ManufacturerData.DeviceType);// always start directly for training and test. Decided in config it it must be started or not.
                                _dv.OverlayText.Text = AppResources.Localization.StartWhenYouAreReady;
                            }
                            catch (Exception ex)
                            {
                                Log.Error("There was a problem in AutoStart", ex, "AT612021439");
                            }
                            });
                            }
                            catch (Exception ex)
                            {
                                ErrorHandling.ShowErrorMessageAndLog("There was a problem in AutoStart", ex, _mainActivity, "II15");
                            }
                            break;
                    }
                }
            }
            else
            {
                if (e.Characteristic.DeviceId.Equals(_deviceId))
                {
                    _mainActivity.RunOnUiThread(() =>
                    {
                        try
                        {
                            e.Characteristic.StartUpdates(WhichDescriptorWasWritten, Adapter.Current);
                        }
                        catch (Exception ex) // sometimes characteristics is already on beeing notified on characteristic
                        {
                            var fragment = new DialogContinueCancel(AppResources.Localization.AnErrorHasOccurred)
                            {
                                ShowCloseButton = false,
                                ShowLeftButton = false,
                                ShowMiddleButton = false,
                                ShowRightButton = false
                            };
                            System.EventHandler<bool> onDismissed = (o, b) =>
                            {
                                _mainActivity.GoHome();
                            };
                            fragment.Dismissed += onDismissed;
                            _mainActivity.ShowNotification(fragment);
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Handles only the compression-wave characteristic, and skips the update if the depth
        /// slider is missing. The slider always receives the depth. A depth above the acceptable
        /// release depth resets the speedometer's activity state. For example, with a release
        /// guideline of 5 mm, a 30 mm wave does this. In Training sessions, a depth above the
        /// compression-detection minimum also clears the lung volume.
        /// </summary>
        private void CompressionWaveUpdated(object sender, CharacteristicReadEventArgs e)
        {
            try
            {
                if (_dv._compressionDepthSlider == null) return;

                if (e.Characteristic.ID == SeldetoConstants.Characteristic.CompressionService.CompressionWave)
                {
                    var wave = CompressionWave.GetWaveDepth(e.Characteristic.Value);
                    if (wave > _mainActivity.AndroidApplication.Guidelines.CompressionReleaseGuideline.AcceptableReleaseDepthMm)
                    {
                        //Bug fix. The speedometer was not reset if the compressions was too deep
                        _mainActivity.RunOnUiThread(() =>
                        {
                            _dv._compressionSpeedometer?.SetActivity();
                        });
                    }
                    _mainActivity.RunOnUiThread(() =>
                    {
                        _dv._compressionDepthSlider?.CompressionWaveRecieved(wave);

                    });

                    //Compression can be registered without the manikin reporting ventilations completed. Fix bug VENT
                    if (wave > _mainActivity.AndroidApplication.Guidelines.CompressionDetection.MinimumDepthForCompressionDetectionMm && _mainActivity.AndroidApplication.SessionEvent.SessionType == SessionType.Training)
                    {
                        _mainActivity.RunOnUiThread(() =>
                        {
                            _dv._ventilationLung?.SetNoVolume();
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("There was a problem receiving compression wave", ex, "AT612021437");
            }

        }


        /// <summary>
        /// The volume parser also takes the characteristic id, because several ventilation-complete
        /// characteristics exist. The prevent-phase flag is captured before posting, so the UI sees
        /// the state at the time of the event. Errors open a dialog that returns home when
        /// dismissed, and are also logged.
        /// </summary>
        private void VentilationCompletedEventUpdated(object sender, CharacteristicReadEventArgs characteristicReadEventArgs)
        {
            try
            {
                if (_dv._ventilationLung == null) return;
                var volume = SELDETO.PCL.Common.ByteParser.VentilationCompletedEvent.GetVolume(characteristicReadEventArgs.Characteristic.Value, characteristicReadEventArgs.Characteristic.ID);
                bool isInPreventPhase = !_compressionsReceived;
                _mainActivity.RunOnUiThread(() =>
                {
                    _dv._ventilationLung.UpdateVolume(volume, isInPreventPhase);
                });
            }
            catch(Exception ex)
            {
                var fragment = new DialogContinueCancel("There was a problem handling a ventilations completed event" + ex.Message)
                {
                    HeaderText = "Ventilation error",
                    ShowCloseButton = true
                };
                fragment.Dismissed += (s, b) => { _mainActivity.GoHome();};
                _mainActivity.ShowNotification(fragment);
                ErrorHandling.ShowErrorMessageAndLog("There was a problem when the ventilation was completed", ex, _mainActivity, "AT6092912234");
            }
        }

        /// <summary>
        /// A value whose first two bytes are both 0xFF is ignored. Any other value updates the
        /// speedometer with the parsed seconds and puts the depth slider into its inactivity state.
        /// </summary>
        private void CompressionInactivityTimeUpdated(object sender, CharacteristicReadEventArgs e)
        {
            var inactivitySeconds = CompressionInactivityTime.GetInactivitySeconds(e.Characteristic.Value);

            if (ByteParserHelper.GetU8(e.Characteristic.Value, 0) == 0xFF && ByteParserHelper.GetU8(e.Characteristic.Value, 1) == 0xFF)
            {
                return;
            }
            else
            {
                _mainActivity.RunOnUiThread(() =>
                {
                    _dv._compressionSpeedometer.SetInactivity(inactivitySeconds);
                });
                _mainActivity.RunOnUiThread(() =>
                {
                    _dv._compressionDepthSlider.SetInactivity();
                });
            }

        }

        /// <summary>
        /// Converts a compression-completed notification into a CompressionEvent and updates the
        /// views. It resets the ventilation counter and updates the rate, hand position,
        /// incomplete-release mark and the slider's bottom state. The event is added to the session
        /// helper, and _compressionsReceived is set, which ends the ventilation prevent phase.
        /// </summary>
        private void CompressionCompletedEventUpdated(object sender, CharacteristicReadEventArgs e)
        {
            if (_dv._ventilationLung == null) return;

            _mainActivity.RunOnUiThread(() =>
            {
                _dv._ventilationLung.resetVentilationCounter();
            });

            var compressionEvent = new CompressionEvent();
            compressionEvent.EndTime = CompressionCompletedEvent.GetStartTime(e.Characteristic.Value);
            compressionEvent.StartToPeakTime = CompressionCompletedEvent.GetTimeToPeakField(e.Characteristic.Value);
            var compressionDepth = CompressionCompletedEvent.GetMaxDepth(e.Characteristic.Value);

            // A maximum depth below the acceptable release depth means this compression did not go
            // deep enough to count as hitting bottom on the slider.
            if (compressionDepth < _mainActivity.AndroidApplication.Guidelines.CompressionReleaseGuideline.AcceptableReleaseDepthMm)
            {

                _mainActivity.RunOnUiThread(() =>
                {
                    _dv._compressionDepthSlider.SetNoPreviousHitBottom();
                });

            }
            compressionEvent.StartToEndTime = CompressionCompletedEvent.GetTimeToStopField(e.Characteristic.Value);
            // Works back from the end time to find the peak. For example, EndTime 1000,
            // StartToEndTime 400 and StartToPeakTime 150 give a start at 600 and a peak at 750.
            compressionEvent.CompPeakTime = compressionEvent.EndTime - compressionEvent.StartToEndTime + compressionEvent.StartToPeakTime;
            compressionEvent.CompMeanRate = CompressionCompletedEvent.GetRate(e.Characteristic.Value);

            _mainActivity.RunOnUiThread(() =>
            {
                _dv._compressionSpeedometer.UpdateRate(compressionEvent.CompMeanRate);
            });

            var handPosition = (CompressionService.HandPosition)CompressionCompletedEvent.GetHandPosition(e.Characteristic.Value);
            // Any hand position other than OK is shown as wrong.
            var handPositionWrong = handPosition != CompressionService.HandPosition.OK;
            _multiManikinViewHelper.SetHandPosition(handPositionWrong);


            compressionEvent.CompDepth = compressionDepth;
            var incompleteRelease = CompressionCompletedEvent.GetIncompleteRelease(e.Characteristic.Value);
            if (incompleteRelease)
            {
                _mainActivity.RunOnUiThread(() =>
                {
                    _dv._compressionDepthSlider.SetIncompleteRelease();
                });
            }
            compressionEvent.CompIncompleteReleaseDetected = incompleteRelease;
            _sessionHelper.AddCompressionEvent(compressionEvent);
            _compressionsReceived = true;
        }

        /// <summary>
        /// Forwards the raw feedback bytes to the depth slider on the UI thread, and skips them if
        /// the slider is missing.
        /// </summary>
        private void FeedbackRecieved(object sender, CharacteristicReadEventArgs e)
        {
            if (_dv._compressionDepthSlider == null) return;

            _mainActivity.RunOnUiThread(() =>
            {
                _dv._compressionDepthSlider.FeedbackRecieved(e.Characteristic.Value);
            });
        }

        /// <summary>
        /// Stop is recorded before the command is sent, so the following 255 session-control
        /// notification is recognised as the end and triggers scoring. The timer stops right away
        /// instead of waiting for that notification.
        /// </summary>
        public void EndSession()
        {
            try
            {
                Log.Debug($"MultiManikinSessionHelper - EndSession - Device: {_deviceName} ", nameof(EndSession));
                WhichSessionCommandIsWritten = SessionControl.Stop;
                _sessionHelper.Stop();
                StopTimer();
            }
            catch (Exception ex)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem ending session", ex, _mainActivity, "IT18");
            }

        }
    }
}
