/*
 * Drives session-related writes and commands on a connected device. ChangeMovingAverageScoringMode
 * looks up the session service, builds a characteristics helper over its characteristics, and
 * hands off to Write. Write serializes the requested mode and writes it to the moving average
 * scoring characteristic. StopRunningSessionResusciManikinAsync stops a running session only on
 * Resusci manikins.
 */
using System.Threading.Tasks;
using Zalrevel.PCL.Bluetooth.BLE;
using Zalrevel.PCL.Common.Helpers;
using SELDETO.Helpers;
using SELDETO.PCL.Common;
using SELDETO.PCL.Helpers;
using SELDETO.Sessions;

namespace SELDETO
{
    public class SessionsManager
    {
        private IDevice _device;
        private IAdapter _adapter;
        private IService _sessionService;

        private SeldetoCharacteristicsHelper _characteristicsHelper;

        public SessionsManager(IDevice device)
        {
            _device = device;
            _adapter = device.Adapter;
        }

        public async Task<BleConstants.GattCallbackStatus> ChangeMovingAverageScoringMode(MovingAverageScoringModeEnum mode)
        {
            Log.Debug("ChangeMovingAverageScoringMode", nameof(ChangeMovingAverageScoringMode));
            _sessionService = await _device.GetServiceAsync(SeldetoConstants.Service.Session);

            // Write depends on this helper, so it is rebuilt from the freshly fetched session
            // service on every call before writing.
            _characteristicsHelper = new(_sessionService.Characteristics);

            var movingAverageScoringModeStatus = await Write(MovingAverageScoringMode.Default, mode);

            Log.Debug("movingAverageScoringModeStatus: {0}", movingAverageScoringModeStatus, nameof(ChangeMovingAverageScoringMode));

            return movingAverageScoringModeStatus;
        }

        public async Task StopRunningSessionResusciManikinAsync()
        {
            if (_device?.ManufacturerData != null && _device.ManufacturerData.IsResusciManikin)
            {
                var sessionHelper = new SessionHelperBase();
                // Characteristics come from the device's own list rather than the session service,
                // and non-Resusci devices skip this step entirely.
                sessionHelper.InitializeCharacteristics(_device.Characteristics);
                await sessionHelper.StopAsync();
            }
        }

        private async Task<BleConstants.GattCallbackStatus> Write(MovingAverageScoringMode movingAverageScoringMode, MovingAverageScoringModeEnum mode)
        {
            Log.Debug("WriteChangeMovingAverageScoringMode", nameof(Write));

            // The mode is set on the passed instance before serializing, so the supplied object is
            // changed as a side effect.
            movingAverageScoringMode.MovingAverageMode = mode;

            var writeEvents = await _characteristicsHelper.WriteCharacteristic(
                SeldetoConstants.Characteristic.SessionService.MovingAverageScoring,
                movingAverageScoringMode.Serialize());

            if (writeEvents is null)
            {
                Log.Debug("WriteChangeMovingAverageScoringMode Error: writeEvents is null", nameof(Write));
            }

            if (writeEvents != null && !string.IsNullOrEmpty(writeEvents.Error))
            {
                Log.Debug("WriteChangeMovingAverageScoringMode Error: {0}", writeEvents.Error);
            }

            // A null write result maps to Failure; otherwise the reported status is returned, even
            // when an error message was logged.
            return writeEvents?.Status ?? BleConstants.GattCallbackStatus.Failure;
        }
    }
}
