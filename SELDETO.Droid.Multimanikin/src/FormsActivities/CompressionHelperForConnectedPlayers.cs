/*
 * Drives compression feedback for one connected manikin. The constructor builds a session helper
 * and a callback helper for a device collection, hooks their write and update events, and requests
 * notifications for the compression wave, compression complete and inactivity characteristics.
 * Each compression wave update briefly enlarges the ambulance image. DescriptorWriteCompleted
 * walks a fixed subscription chain, starting updates on the next characteristic after each
 * successful descriptor write, through feedback, battery and ventilation to session control.
 * WhichDescriptorWasWritten is the shared state that picks the branch: Notification during the
 * chain, and Indication once session control is reached, after which the session is auto-started.
 */
using System;
using Zalrevel.Droid.BLE;
using Zalrevel.PCL.Bluetooth.BLE;
using Zalrevel.PCL.Common;
using SELDETO.Droid;
using SELDETO.Droid.Bluetooth.LE;
using SELDETO.Droid.Common;
using SELDETO.Droid.Common.Fragments;
using SELDETO.PCL.Common;
using static SELDETO.PCL.Common.Commands;
using SELDETO.PCL.Helpers;
using AppResources = SELDETOTranslation.AppResources;
using Math = System.Math;
using Xamarin.Forms;

namespace SELDETO.Droid.Multimanikin.FormsActivities
{
    public class CompressionHelperForConnectedPlayers
    {
        private SessionHelper _sessionHelper;
        /// <summary>
        /// Raises the write-completed and update events for this device's characteristics that the
        /// constructor subscribes to.
        /// </summary>
        private SeldetoCallbackHelper _callbackHelper;
        Image ambulance;
        /// <summary>
        /// Last session command recorded; null until the Indication branch sets Stop, and only read
        /// for logging.
        /// </summary>
        public SessionControl? WhichSessionCommandIsWritten { get; set; }
        /// <summary>
        /// Subscription mode currently being written; while it is null, DescriptorWriteCompleted
        /// ignores successful writes.
        /// </summary>
        public BleConstants.CharacteristicNotification? WhichDescriptorWasWritten { get; set; }
        BaseActionBarActivity _mainActivity;
        public CompressionHelperForConnectedPlayers() { }
        public CompressionHelperForConnectedPlayers(DeviceCollection devColl, Image redAmbulance)
        {
            WhichSessionCommandIsWritten = null;
            WhichDescriptorWasWritten = null;
            ambulance = redAmbulance;
            if (_callbackHelper == null)
            {
                _sessionHelper = new SessionHelper();

                // The emitter ties this device to the shared adapter so the callback helper can
                // raise read and write events for it.
                var characteristicsEventEmitter = new DroidCharacteristicEventEmitter(devColl.Device, Adapter.Current);
                _callbackHelper = new SeldetoCallbackHelper(characteristicsEventEmitter, devColl.Device);

                // Characteristics are loaded here, before the StartUpdates calls below reach them
                // through the session helper's properties.
                _sessionHelper.InitializeCharacteristics(devColl.Characteristics);

                _callbackHelper.SessionControlWriteCompleted += SessionControlWriteCompleted;
                _callbackHelper.SessionControlUpdated +=
                    delegate (object sender, CharacteristicReadEventArgs args) { Console.WriteLine("I am in"); };
                _callbackHelper.CompressionWaveUpdated += CompressionWaveUpdated;

                // Set before StartUpdates so the resulting descriptor write completions are
                // handled in Notification mode.
                WhichDescriptorWasWritten = BleConstants.CharacteristicNotification.Notification;
                _sessionHelper.CompressionWave.StartUpdates(WhichDescriptorWasWritten, Adapter.Current);
                _sessionHelper.CompressionCompleteEvent.StartUpdates(WhichDescriptorWasWritten, Adapter.Current);
                _sessionHelper.CompressionInactivityTime.StartUpdates(WhichDescriptorWasWritten, Adapter.Current);
            }
        }

        /// <summary>
        /// Only successful writes are logged; other statuses do nothing here.
        /// </summary>
        void SessionControlWriteCompleted(object sender, WriteEventArgs e)
        {
            if (e.Status == BleConstants.GattCallbackStatus.Success)
            {
                Console.WriteLine("SessionControlWriteCompleted:-{0}", WhichSessionCommandIsWritten);
            }
        }

        protected void DescriptorWriteCompleted(object sender, WriteEventArgs e)
        {
            if (e.Status == BleConstants.GattCallbackStatus.Success)
            {
                if (WhichDescriptorWasWritten != null)
                {
                    // The null check above lets this cast succeed; the value chooses between the
                    // notification chain and the final indication step.
                    switch ((BleConstants.CharacteristicNotification)WhichDescriptorWasWritten)
                    {
                        case BleConstants.CharacteristicNotification.Notification:

                            // Each branch starts the next characteristic on the UI thread, giving
                            // the order CompressionWave, CompressionCompleteEvent,
                            // CompressionInactivityTime, Feedback, BatteryLevel,
                            // VentilationCompleteEvent, then SessionControl. An ID matching none
                            // of them starts nothing further.
                            if (e.Characteristic.ID.Equals(SeldetoConstants.Characteristic.CompressionService.CompressionWave))
                            {
                                _mainActivity.RunOnUiThread(() =>
                                {
                                    _sessionHelper.CompressionCompleteEvent.StartUpdates(
                                        WhichDescriptorWasWritten, Adapter.Current);
                                });
                            }
                            else if (e.Characteristic.ID.Equals(SeldetoConstants.Characteristic.CompressionService.CompressionCompleteEvent))
                            {
                                _mainActivity.RunOnUiThread(() =>
                                {
                                    _sessionHelper.CompressionInactivityTime.StartUpdates(
                                        WhichDescriptorWasWritten, Adapter.Current);
                                });
                            }
                            else if (e.Characteristic.ID.Equals(SeldetoConstants.Characteristic.CompressionService.CompressionInactivityTime))
                            {
                                _mainActivity.RunOnUiThread(() =>
                                {
                                    _sessionHelper.Feedback.StartUpdates(
                                        WhichDescriptorWasWritten, Adapter.Current);
                                });
                            }
                            else if (e.Characteristic.ID.Equals(SeldetoConstants.Characteristic.FeedbackService.Feedback))
                            {
                                _mainActivity.RunOnUiThread(() =>
                                {
                                    _sessionHelper.BatteryLevel
                                        .StartUpdates(WhichDescriptorWasWritten,
                                            Adapter.Current);
                                });
                            }
                            else if (e.Characteristic.ID.Equals(BleConstants.Characteristic.BatteryService.BatteryLevel))
                            {
                                _mainActivity.RunOnUiThread(() =>
                                {
                                    _sessionHelper.VentilationCompleteEvent
                                        .StartUpdates(WhichDescriptorWasWritten,
                                            Adapter.Current);
                                });
                            }
                            else if (SeldetoConstants.Characteristic.VentilationService.IsVentilationCompleteEvent(e.Characteristic.ID))
                            {
                                // Switched before SessionControl.StartUpdates so that write's
                                // completion falls into the Indication case instead of the chain.
                                WhichDescriptorWasWritten = BleConstants.CharacteristicNotification.Indication;
                                _mainActivity.RunOnUiThread(() =>
                                {
                                    _sessionHelper.SessionControl
                                        .StartUpdates(WhichDescriptorWasWritten,
                                            Adapter.Current);
                                });
                            }

                            break;
                        case BleConstants.CharacteristicNotification.Indication:
                            // Recorded so SessionControlWriteCompleted prints Stop on a later
                            // successful session control write.
                            WhichSessionCommandIsWritten = SessionControl.Stop;

                            _mainActivity.RunOnUiThread(() =>
                            {
                                // Auto-start uses the session type of the application's current
                                // session event.
                                _sessionHelper.AutoStart(
                                    _mainActivity.AndroidApplication.SessionEvent.SessionType);
                            });
                            break;
                    }
                }
            }
            else
            {
                // Any failed write, in either mode, shows an error dialog with every button
                // hidden; dismissing it sends the user home.
                DialogContinueCancel fragment = new DialogContinueCancel(AppResources.Localization.AnErrorHasOccurred)
                {
                    ShowCloseButton = false,
                    ShowLeftButton = false,
                    ShowMiddleButton = false,
                    ShowRightButton = false
                };
                fragment.Dismissed += (o, b) => { _mainActivity.GoHome(); };
                _mainActivity.ShowNotification<DialogContinueCancel>(fragment);
            }

        }

        private void CompressionWaveUpdated(object sender, CharacteristicReadEventArgs e)
        {
            try
            {
                // Only the CompressionWave characteristic animates; updates with other IDs are
                // ignored.
                if (e.Characteristic.ID == SeldetoConstants.Characteristic.CompressionService.CompressionWave)
                {
                    int compressionWave = ByteParser.CompressionWave.GetWaveDepth(e.Characteristic.Value);
                    // UI changes run on the main thread; the awaited scale-up to 1.5 over 200 ms
                    // finishes before the scale back to 1 over 200 ms, giving one pulse per wave.
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                    {
                        await ambulance.ScaleTo(1.5, 200, Easing.CubicInOut);
                        await ambulance.ScaleTo(1, 200);
                    });
                }
            }
            catch (Exception exception)
            {
                // Exceptions from parsing or dispatch are logged and shown with an error code
                // instead of leaving the callback.
                ErrorHandling.ShowErrorMessageAndLog("There was a problem receiving compression wave", exception,
                    _mainActivity, "AT612021437");
            }
        }

        /// <summary>
        /// Drops the references to both helpers when the object is finalized.
        /// </summary>
        ~CompressionHelperForConnectedPlayers()
        {
            _sessionHelper = null;
            _callbackHelper = null;
        }
    }


}
