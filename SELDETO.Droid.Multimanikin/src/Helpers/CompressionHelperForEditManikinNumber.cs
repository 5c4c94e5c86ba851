/*
 * Shows live compression depth from one connected manikin on a CompressionSlider. The constructor
 * starts an asynchronous setup. That setup wires a callback helper to the device's characteristic
 * events, enables notifications on the session-control and compression-wave characteristics, and
 * then auto-starts a session. Each compression-wave notification is parsed to a depth and passed
 * to the slider on the UI thread. DetachCallBacks is the explicit teardown: it cancels setup,
 * unhooks the handler, and stops and cleans up the session, acting only on its first call.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Zalrevel.PCL.Bluetooth.BLE;
using SELDETO.Droid.Bluetooth.LE;
using SELDETO.Droid.Common;
using SELDETO.Droid.Common.Views.CompressionStatus;
using SELDETO.PCL.Common;
using SELDETO.PCL.Helpers;
using Zalrevel.Droid.BLE;
using SELDETOTranslation.AppResources;

namespace SELDETO.Droid.Multimanikin.Helpers
{
    /// <summary>
    /// To Display the compression wave in edit manikin number activity etc.
    /// </summary>
    public class CompressionHelperForEditManikinNumber
    {
        private SessionHelper _sessionHelper;
        private SeldetoCallbackHelper _callbackHelper;
        private CompressionSlider _compressionSlider;
        private BaseActionBarActivity _mainActivity;
        private DeviceCollection _device;
        private bool _dispose = false;
        private CancellationTokenSource cancellationTokenSource;

        /// <summary>
        /// The setup task is not awaited, so construction returns before notifications are enabled;
        /// setup failures are handled inside InitializeCompression rather than surfacing here.
        /// </summary>
        public CompressionHelperForEditManikinNumber(DeviceCollection devColl, CompressionSlider compressionSlider, BaseActionBarActivity mainActivity)
        {
            _device = devColl;
            _mainActivity = mainActivity;
            _compressionSlider = compressionSlider;
            cancellationTokenSource = new CancellationTokenSource();
            InitializeCompression(cancellationTokenSource.Token);
        }

        /// <summary>
        /// The token is checked only before the helpers are built and after both notification
        /// subscriptions. A DetachCallBacks call during those awaits therefore skips the
        /// auto-start, and the resulting cancellation is swallowed without a message.
        /// </summary>
        private async Task InitializeCompression(CancellationToken ct)
        {
            try
            {
                ct.ThrowIfCancellationRequested();

                var _seldetoDevice = new SeldetoDevice(_device.Device);
                var characteristicEventEmitter = new DroidCharacteristicEventEmitter(_device.Device, Adapter.Current);
                _callbackHelper = new SeldetoCallbackHelper(characteristicEventEmitter, _device.Device);
                _callbackHelper.CompressionWaveUpdated += CompressionWaveUpdated;
                _sessionHelper = new SessionHelper();
                _sessionHelper.InitializeCharacteristics(_device.Characteristics);
                await _sessionHelper.SessionControl.StartUpdatesAsync(BleConstants.CharacteristicNotification.Automatic);
                await _sessionHelper.CompressionWave.StartUpdatesAsync(BleConstants.CharacteristicNotification.Automatic);
                ct.ThrowIfCancellationRequested();

                // Auto-start is reached only after both StartUpdatesAsync calls have completed
                // without cancellation.
                await _sessionHelper.AutoStartAsync(_seldetoDevice.GetDeviceSessionType(SELDETO.PCL.Models.SessionType.Unknown), _device.Device.ManufacturerData.DeviceType);
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception e)
            {
                ErrorHandling.ShowErrorMessageAndLog("Error in initialiazing session " + e.Message, e, null, "AT612021438");
            }
        }

        /// <summary>
        /// Converts each compression-wave notification into a depth value for the slider; events
        /// for any other characteristic ID are ignored.
        /// </summary>
        void CompressionWaveUpdated(object sender, CharacteristicReadEventArgs e)
        {
            int wave;
            try
            {
                // The finalizer nulls the slider, so events arriving after that point are dropped
                // here.
                if (_compressionSlider == null)
                {
                    return;
                }
                if (e.Characteristic.ID == SeldetoConstants.Characteristic.CompressionService.CompressionWave)
                {
                    wave = ByteParser.CompressionWave.GetWaveDepth(e.Characteristic.Value);
                    // The view update is posted to the UI thread. The null-conditional call covers
                    // the slider being cleared between posting and running.
                    _mainActivity.RunOnUiThread(() =>
                    {
                        _compressionSlider?.CompressionWaveRecieved(wave);
                    });
                }
            }
            catch (Exception ex)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem receiving compression wave", ex, _mainActivity, "AT612021437");
            }
        }

        public void DetachCallBacks()
        {
            if (_dispose)
            {
                return;
            }

            // The flag is set before any teardown step, so repeated calls return at once even if a
            // later step throws.
            _dispose = true;
            if (cancellationTokenSource != null)
            {
                // Cancelling stops InitializeCompression at its next token check if it is still
                // running.
                cancellationTokenSource.Cancel();
            }
            if (_callbackHelper != null)
            {
                _callbackHelper.CompressionWaveUpdated -= CompressionWaveUpdated;
                _callbackHelper.CleanUp();
            }
            if (_sessionHelper != null)
            {
                _sessionHelper.Stop();
                _sessionHelper.CleanUp();
            }

        }

        /// <summary>
        /// Only drops references during garbage collection; it does not call DetachCallBacks, so
        /// notifications and the session are stopped only by an explicit DetachCallBacks call.
        /// </summary>
        ~CompressionHelperForEditManikinNumber()
        {
            this._sessionHelper = null;
            this._callbackHelper = null;
            this._compressionSlider = null;
        }

    }
}
