/*
 * Runs one manikin's part in a multi-manikin horse race. It wraps a single connected BLE device
 * from a DeviceCollection and copies the application's shared session settings into a per-device
 * session event. The expected call order is: construct, then InitializeMultiManikinSessionHelper,
 * then Ready to start the session on the device, then Start to subscribe to notifications, then
 * EndSession and Finish. Each scoring notification is parsed into a score detail, added to the
 * shared race hint calculator, and passed on as a total score through WaveRecieved. EndSession
 * fetches the final statistics, stops the session helper and logs a session-end event with the
 * player's score and hint.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JsonEvents.CPREvents.DataModel;
using JsonEvents.CPREvents.Enums;
using Zalrevel.PCL.Bluetooth.BLE;
using Zalrevel.PCL.Common.Helpers;
using Zalrevel.PCL.Common.JsonEventHub;
using SELDETO.Droid.Common;
using SELDETO.Droid.Multimanikin.Helpers;
using SELDETO.PCL.Common;
using SELDETO.PCL.Helpers;
using SELDETO.PCL.JsonEventHub;
using SELDETO.Race;
using SELDETO.Sessions;

namespace SELDETO.Droid.Multimanikin.HorseRace
{
    public class MultiManikinHorseRaceHelper : IBaseCompressionActivity
    {
        private ISessionHelper _sessionHelper;
        private DeviceCollection _deviceCollection;
        private string _deviceName;
        private RacePlayer _player;
        private Guid _deviceId;
        /// <summary>
        /// Set by the first EndSession call so later calls return at once; Start clears it again.
        /// </summary>
        private bool _sessionEnded;
        private SeldetoCallbackHelper _callbackHelper;
        private SELDETO.PCL.Models.SessionEvent _sessionEvent;
        /// <summary>
        /// Returns null before InitializeMultiManikinSessionHelper has run and again after Finish.
        /// </summary>
        public SELDETO.PCL.Models.SessionEvent SessionEvent() => _sessionEvent;
        /// <summary>
        /// Both events start with an empty handler, so invoking them never finds a null delegate.
        /// </summary>
        public event EventHandler<SELDETO.PCL.Models.SessionEvent> SessionEnded = (a, b) => { };
        public event EventHandler<SELDETO.PCL.Models.SessionEvent> SessionStarted = (a, b) => { };
        /// <summary>
        /// Defaults to the shared singleton, so the reductions from every helper instance
        /// accumulate in one calculator, kept apart only by the device ID string.
        /// </summary>
        private IRaceHintCalculator raceHintCalculator = RaceHintCalculator.Instance;

        private IDevice _device;
        private AndroidApplication _androidApplication;

        /// <summary>
        /// Called with the notifying device's ID string and its current total score.
        /// </summary>
        public Action<string, int> WaveRecieved { get; set; }

        public MultiManikinHorseRaceHelper(DeviceCollection device, AndroidApplication androidApplication, RacePlayer player)
        {
            _deviceCollection = device;
            // A null collection leaves every other field at its default, including the application
            // and the player.
            if (_deviceCollection == null) return;
            _device = _deviceCollection.Device;
            _androidApplication = androidApplication;
            _deviceId = _deviceCollection.ID;
            _deviceName = _deviceCollection.DisplayName;
            _player = player;
        }


        public void InitializeMultiManikinSessionHelper()
        {
            try
            {
                Log.Debug($"MultiManikinHorseRaceHelper - InitializeMultiManikinSessionHelper - Device: {_player.Name}");
                _sessionEvent = new SELDETO.PCL.Models.SessionEvent();
                var device = new SeldetoDevice(_device);
                // The device converts the app-wide session type into its own, so this device's
                // type can differ from the shared one.
                _sessionEvent.SessionType = device.GetDeviceSessionType(_androidApplication.SessionEvent.SessionType);
                _sessionEvent.SessionLength = _androidApplication.SessionEvent.SessionLength;
                _sessionEvent.DeviceId = _device.ID;
                _sessionEvent.DeviceType = _device.ManufacturerData.DeviceType;
                _sessionEvent.Use5PreVents = _androidApplication.SessionEvent.Use5PreVents;
                _sessionEvent.is15CompressionsPerCycleSupported = _androidApplication.SessionEvent.is15CompressionsPerCycleSupported;
                _sessionEvent.Use15Compressions = _androidApplication.SessionEvent.Use15Compressions;

                var eventEmitter = new Zalrevel.Droid.BLE.DroidCharacteristicEventEmitter(_device, Bluetooth.LE.Adapter.Current);
                // The callback helper is created only once. A repeated call still builds a new
                // emitter but keeps the first helper.
                if (_callbackHelper == null)
                    _callbackHelper = new SeldetoCallbackHelper(eventEmitter, _device);
                // Characteristics are initialized here, so callers need only this one method
                // before Ready.
                InitializeCharacteristics();
            }
            catch (Exception ex)
            {
                Log.Debug("The application had a problem in multi manikin HorseRaceHelper", ex, "II0015");
            }
        }

        public IEnumerable<ICharacteristic> GetCharacteristics()
        {
            return _deviceCollection.Characteristics;
        }

        public void InitializeCharacteristics()
        {
            try
            {
                Log.Debug($"MultiManikinHorseRaceHelper - InitializeCharacteristics - Device: {_deviceName}");
                // The session helper is created lazily and reused, so the characteristics are
                // re-initialized on the same instance.
                if (_sessionHelper == null)
                {
                    _sessionHelper = new SessionHelper();
                }
                _sessionHelper.InitializeCharacteristics(_deviceCollection.Characteristics);
            }
            catch (Exception ex)
            {
                Log.Debug("initializing Characteristics", ex, "QM007012");
            }
        }

        public void Finish()
        {
            // Configuration is applied before cleanup. Both run even when no callback helper
            // exists.
            _sessionHelper.Config();
            _sessionHelper.CleanUp();

            _sessionEvent = null;
            // Returning early here still leaves the session event cleared.
            if (_callbackHelper == null) return;
            _callbackHelper.HorseRaceScore -= HorseRaceScore;
            _callbackHelper?.Dispose();
            _callbackHelper = null;
            Log.Debug($"MultiManikinHorseRaceHelper - Finish - Device: {_deviceName} Multi manikin Horse Race Session Helper, and event handler for scoring received and SessionControlUpdated removed");

        }

        public async Task Start()
        {
            Log.Debug($"MultiManikinHorseRaceHelper - Device: {_deviceName} Starting Multimanikinhorserace");
            _sessionEnded = false;
            try
            {
                // The block is passed to Retry.CallWithRetry with a count of 3. The score handler
                // is attached last, so it is added only after every subscription above it has
                // completed.
                await Retry.CallWithRetry(3, async () =>
                {
                    // The ventilation-complete characteristic is optional and is subscribed only
                    // when present.
                    if (_sessionHelper.VentilationCompleteEvent != null)
                        await _sessionHelper.VentilationCompleteEvent.StartUpdatesAsync();

                    // Race mode is switched only when the application is in race mode and the
                    // collection reports support. The == true comparison treats any other value as
                    // unsupported.
                    if (_androidApplication.RaceMode &&
                    _deviceCollection.SupportsRaceMode == true)
                        await SELDETO.Multimanikin.DeviceRaceModeToggler.ChangeRaceModeDevice(_deviceCollection,
                            MovingAverageScoringModeEnum.RaceMode, _sessionHelper);

                    await _sessionHelper.SessionControl.StartUpdatesAsync();


                    await _sessionHelper.Scoring.StartUpdatesAsync();
                    _callbackHelper.HorseRaceScore += HorseRaceScore;
                });
            }
            catch (Exception ex)
            {
                Log.Debug("There was a problem starting the instructor horse race view helper", ex, "II00610");
            }
        }
        internal Guid GetDeviceId() => _deviceId;

        private void WaveUpdated(string devId, int wave)
        {
            WaveRecieved?.Invoke(devId, wave);
        }

        public void HorseRaceScore(object sender, CharacteristicReadEventArgs e)
        {
            // A fresh SessionHelperBase for each notification means no parsed scoring state
            // carries over between notifications.
            SessionHelperBase sessionHelper = new SessionHelperBase();
            sessionHelper.Initialize();
            var sessionType = ByteParser.Scoring.GetSessionType(e.Characteristic.Value);
            // added to ensure that the score detail class is builded correctly.
            sessionHelper.SetScoring(e.Characteristic.Value);
            // The compression and ventilation reductions are stored under the notifying device's
            // ID. EndSession later reads the hint back with _deviceId.
            raceHintCalculator.AddScoreForHint(e.Device.ID.ToString(), sessionHelper.ScoreDetail.CompressionScoreReduction,
                sessionHelper.ScoreDetail.VentilationScoreReduction, sessionType);
            // The total score from this notification is what listeners receive as the wave value.
            WaveUpdated(e.Device.ID.ToString(), sessionHelper.ScoreDetail.TotalScore);
        }

        public async Task EndSession()
        {
            try
            {
                if (_sessionEnded)
                    return;
                _sessionEnded = true;
                Log.Debug($"MultiManikinHorseRaceHelper - EndSession - Device: {_deviceName} - End session, and stop Count Down Timer");
                // The handler is detached before the asynchronous statistics fetch, so late
                // notifications no longer reach the hint calculator.
                _callbackHelper.HorseRaceScore -= HorseRaceScore;

                // UpdateScoreStatistics catches its own errors, so Stop and the event log still
                // run when the fetch fails. In that case Scoring keeps its previous value.
                await UpdateScoreStatistics();
                _sessionHelper.Stop();

                HintOfImprovement hint = raceHintCalculator.GetHint(_deviceId.ToString(), _androidApplication.SessionEvent.SessionType);
                // The returned task is not awaited, so EndSession finishes without waiting for the
                // upload. Failures are logged inside LogEventHub.
                LogEventHub(_sessionEvent, _player.Score, hint);
            }
            catch (Exception ex)
            {
                Log.Debug("There was a problem ending session", ex, "IT0018");
            }
        }

        private async Task UpdateScoreStatistics()
        {
            try
            {
                var scoreHelper = new ScoringHelper();
                var statistic = await scoreHelper.RetrieveScoringAsync(_device);
                _sessionEvent.Scoring = statistic;
            }
            catch(Exception ex)
            {
                Log.Error("There was a problem receiving the score", ex, "IT0019");
            }
        }

        /// <summary>
        /// Builds race session-end data from the device, the session event, the final score and the
        /// hint, then sends it as a TrainingSessionEnd event.
        /// </summary>
        private async Task LogEventHub(SELDETO.PCL.Models.SessionEvent sessionEvent, double score, HintOfImprovement hint)
        {
            try
            {
                Data data = TrainingSessionEventData.RaceSessionEndData(_device, sessionEvent, score, hint);
                await EventHubHandler.LogEvents(data, EventType.TrainingSessionEnd);
            }
            catch (Exception ex)
            {
                Log.Error($"Errro to log of session end data", ex, "LOG0003");
            }
        }

        public async Task Ready()
        {
            Log.Debug($"MultiManikinHorseRaceHelper - Ready - Device: {_deviceName}");
            // The device is looked up again through the application by ID rather than taken from
            // _device.
            var device = _androidApplication.ConnectedDeviceFromID(_deviceId).Device;
            var seldetoDevice = new SeldetoDevice(device);
            var result = await _sessionHelper.StartAsync(seldetoDevice.GetDeviceSessionType(_androidApplication.SessionEvent.SessionType), device.ManufacturerData.DeviceType);
            // Only a Success status sets the app-wide SessionStarted flag and raises
            // SessionStarted. Any other status is logged and nothing is thrown.
            if (result.Status == BleConstants.GattCallbackStatus.Success)
            {
                _androidApplication.SessionStarted = true;
                SessionStarted?.Invoke(this, _sessionEvent);
            }
            else
            {
                Log.Debug($"MultiManikinHorseRaceHelper - Ready not successful - Device: {_deviceName} + result: {result.Status}");
            }
        }
        public async Task UpdateSettings()
        {
            // The session helper's configuration is applied before the settings are written to the
            // manikin.
            _sessionHelper.Config();
            await _androidApplication.UpdateSettingsToManikin(_device);
        }

        /// <summary>
        /// These interface members have no behavior in this class.
        /// </summary>
        public void AttachEventhandlers()
        {
        }

        public void InitializeButtons()
        {
        }

        public void ResetSession()
        {
        }

        public void ShowOverlay()
        {
        }

        public void HideOverlay()
        {
        }
    }
}
