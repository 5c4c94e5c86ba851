/*
 * Connects the shared race pages to the Android app and its Bluetooth manikins. Construction
 * subscribes to adapter disconnects; NavigateToRace shows the race page and takes a wake lock, and
 * StartScanning configures one horse race session helper per connected player and adds those
 * players to the page. PrepareForStartGame and StartGame then push settings to every session and
 * wait until each is ready. Scores from the sessions are forwarded through ScoreRecieved, finished
 * players have their session ended, and PopToRoot ends everything and returns home. The delegate
 * properties are filled in by the caller to receive players, scores, removals and indicator
 * changes.
 */
using Android.Content;
using Android.OS;
using Zalrevel.PCL.Bluetooth.BLE;
using SELDETO.Droid.Bluetooth.LE;
using SELDETO.Droid.Multimanikin.HorseRace;
using SELDETO.PCL.Common;
using SELDETO.PCL.Models;
using SELDETO.Race;
using SELDETO.Race.Race;
using SELDETO.Race.Results;
using AppResources = SELDETOTranslation.AppResources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

using Application = Xamarin.Forms.Application;
using Color = Xamarin.Forms.Color;
using Device = Xamarin.Forms.Device;
using Console = System.Console;

namespace SELDETO.Droid.Multimanikin.FormsActivities
{
    public class RaceNativeFormsHelper : IRaceNativeFormsHelper
    {
        private readonly AndroidApplication _androidApplication;
        private bool _raceAgain;
        /// <summary>
        /// Device IDs already handed to AddPlayer, so each player is added to the page once;
        /// cleared on every NavigateToRace.
        /// </summary>
        private readonly IList<Guid> _playerNames;
        private readonly IList<RacePlayer> _racePlayers;
        /// <summary>
        /// One session helper per configured player, rebuilt by StartScanning and used by
        /// StartGame, StopGame, CleanUp and finish handling.
        /// </summary>
        private List<MultiManikinHorseRaceHelper> _sessionList = new List<MultiManikinHorseRaceHelper>();
        private PowerManager.WakeLock _wakeLock;

        public Action<string, int> ScoreRecieved { get; set; }
        public Func<RacePlayer, bool> AddPlayer { get; set; }
        public Action<string> RemovePlayerAction { get; set; }
        public Action<bool> SetActivityIndicatorVisiblity { get; set; }

        private IRaceHintCalculator raceHintCalculator = RaceHintCalculator.Instance;

        /// <summary>
        /// Fixed answers for the shared race code: no debug mode, no activation text, and up to six
        /// players on phone or tablet alike.
        /// </summary>
        public bool DebugMode => false;
        public bool ShowActivateManikinsText => false;
        public int MaxPlayersTablet => 6;

        public int MaxPlayersPhone => 6;
        public Application App { get; }
        public IList<RacePlayer> Players { get; }
        public bool OriginatesFromCourseDeliveryPlatform => false;
        public List<DeviceCollection> ConnectedDevicesSupportRaceMode { get; private set; }

        public RaceNativeFormsHelper(AndroidApplication androidApplication, Application application, IList<RacePlayer> racePlayers)
                    {
            _playerNames = new List<Guid>();

            _androidApplication = androidApplication;
            App = application;
            _racePlayers = racePlayers;
            _raceAgain = true;

            // Stays subscribed until PopToRoot removes the handler.
            Adapter.Current.DeviceDisconnected += DeviceDisconnected;
        }

        private void DeviceDisconnected(object sender, DeviceConnectionEventArgs e)
        {
            Console.WriteLine("Device Disconnected " + e.Device.ID.ToString());
            // Page removal is posted to the main thread, while the manikin is dropped from the app
            // and from the race player list right away.
            Device.BeginInvokeOnMainThread(() => { RemovePlayer(e.Device.ID.ToString()); });
            _androidApplication.RemoveDisconnectedManikin(e.Device.ID);

            // Only the first match is removed; the break also ends enumeration right after the
            // list changes, which a continuing foreach would reject.
            foreach (var racePlayer in _racePlayers)
            {
                if (racePlayer.DeviceId.Equals(e.Device.ID.ToString()))
                {
                    _racePlayers.Remove(racePlayer);
                    break;
                }
            }

            // When the last manikin is gone the race is abandoned and the app returns home.
            if (_androidApplication.ConnectedDeviceCollections.Count < 1)
            {
                PopToRoot();
            }
        }

        private void SessionDataOnScoringRecieved(object sender, int e)
        {
            // The sender must be the device ID string; the cast throws for any other type.
            var deviceId = (string)sender;
            ScoreRecieved?.Invoke(deviceId, e);
        }

        public void NavigateToRace()
        {
            _playerNames.Clear();
            var raceViewModel = new RacePageViewModel(this)
            {
                ActivityIndicatorVisible = true
            };
            var racePage = new RacePage(raceViewModel);
            App.MainPage = racePage;

            // The wake lock keeps the screen on during the race; PopToRoot releases it.
            PreventToSleepApplication();

            return;
        }

        public void NavigateToResults(IList<RacePlayer> players)
        {
            // Posted to the main thread so the page can be swapped from any calling thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                var viewModel = new RaceResultPageViewModel(this, players);
                var page = new RaceResultPage(viewModel);
                App.MainPage = page;
            });
        }

        private void PreventToSleepApplication()
        {
            var powerManager = (PowerManager)_androidApplication.GetSystemService(Context.PowerService);
            _wakeLock = powerManager.NewWakeLock(WakeLockFlags.Full, "Race_Wake_Lock");
            _wakeLock.Acquire();
        }

        public void PopToRoot()
        {
            // Sessions are ended before the handler is removed and the app goes home; the wake
            // lock is released last, and skipped if NavigateToRace never took one.
            CleanUp();
            Adapter.Current.DeviceDisconnected -= DeviceDisconnected;
            _androidApplication.GoToHome();

            _wakeLock?.Release();
        }

        public void CleanUp()
        {
            // Unlike StopGame, this also calls Finish on each session after ending it.
            foreach (var race in _sessionList)
            {
                DeviceDisconnect(race);
                race.Finish();
            }
        }

        public static bool isFinishing;

        public void RemovePlayer(string deviceId)
        {
            RemovePlayerAction?.Invoke(deviceId);
        }

        public async Task StartScanning()
        {
            // Scores from an earlier race are cleared before the sessions are rebuilt.
            raceHintCalculator.ClearStoredScore();
            _sessionList.Clear();
            // Each DeviceId must parse as a GUID. Players whose device is unknown or not CONNECTED
            // are skipped; the others are configured concurrently.
            var taskList = _racePlayers
                .Select(player => new { player, device = _androidApplication.ConnectedDeviceFromID(Guid.Parse(player.DeviceId)) })
                .Where(a => a.device != null && a.device.ConnectionState == Theme.ConnectionState.CONNECTED)
                .Select(a => ConfigureDevice(a.player, a.device));

            // WhenAll returns the helpers in input order and faults if any configuration fails, in
            // which case none are added.
            _sessionList.AddRange(await Task.WhenAll(taskList));

            Device.BeginInvokeOnMainThread(() =>
            {
                // This pass only skips players whose device lookup returns null, and checks
                // _playerNames so a player already shown is not added again on a later scan.
                foreach (var rPlayer in _racePlayers)
                {
                    var device = _androidApplication.ConnectedDeviceFromID(Guid.Parse(rPlayer.DeviceId));
                    if (device == null)
                    {
                        continue;
                    }
                    if (!_playerNames.Contains(device.Device.ID))
                    {
                        AddPlayer?.Invoke(rPlayer);
                        _playerNames.Add(device.Device.ID);
                    }
                }
                // Hides the activity indicator that NavigateToRace turned on, once players are
                // listed.
                SetActivityIndicatorVisiblity.Invoke(false);
            });
        }

        public void StopScanning()
        {

        }

        /// <summary>
        /// Being async void, this returns to the caller at the first await, and a failure in any
        /// session's Ready is only written to the console.
        /// </summary>
        public async void StartGame()
        {
            raceHintCalculator.ClearStoredScore();

            try
            {
                /*
                 * All devices needs to be ready to start the game. 
                 */
                await Task.WhenAll(_sessionList.Select(player => player.Ready()));
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        private async Task<MultiManikinHorseRaceHelper> ConfigureDevice(RacePlayer rdevice, DeviceCollection device)
        {
            // Reset so the player starts the new race unfinished.
            rdevice.HasFinished = false;
            MultiManikinHorseRaceHelper sessionHelper = new MultiManikinHorseRaceHelper(device, _androidApplication, rdevice);

            // The helper is initialised and its score event wired before Start is awaited, so
            // waves raised once it starts reach ScoreRecieved.
            sessionHelper.InitializeMultiManikinSessionHelper();
            sessionHelper.WaveRecieved += SessionDataOnScoringRecieved;

            await sessionHelper.Start();
            return sessionHelper;
        }

        private void RaceMultiManikinSessionHelper_SessionEnded(object sender, SELDETO.PCL.Models.SessionEvent e)
        {
            Console.WriteLine("SessionEnded-");
        }

        private void RaceMultiManikinSessionHelper_SessionStarted(object sender, SELDETO.PCL.Models.SessionEvent e)
        {
            Console.WriteLine("SessionStarted:");
        }

        /// <summary>
        /// Ends every session but keeps the helpers in _sessionList; CleanUp also finishes them.
        /// </summary>
        public void StopGame()
        {
            foreach (var race in _sessionList)
            {
                DeviceDisconnect(race);
            }
        }

        public void AddHintTextToPlayers(IList<RacePlayer> players)
        {
            foreach (RacePlayer player in players)
            {
                // A score of 100 or more always gets the Good hint; lower scores use the
                // calculator's hint for this device and session type.
                if (player.Score >= 100)
                {
                    player.HintText = GetHintOfImprovement(HintOfImprovement.Good, _androidApplication.SessionEvent.SessionType);
                    continue;
                }
                player.HintText = GetHintOfImprovement(raceHintCalculator.GetHint(player.DeviceId, _androidApplication.SessionEvent.SessionType), _androidApplication.SessionEvent.SessionType);
            }
        }

        /// <summary>
        /// Maps a hint to localized text; session type changes the wording only for compression
        /// cycles (FifteenTwo) and flow fraction (CompressionsOnly). Both rate hints share one
        /// text, as do both pre-ventilation hints, and an unlisted hint gives an empty string.
        /// </summary>
        public string GetHintOfImprovement(HintOfImprovement hintOfImprovement, SessionType sessionType)
        {
            var text = "";
            switch (hintOfImprovement)
            {
                case HintOfImprovement.CompressDeeper:
                    text = AppResources.Localization.EnsureYouCompressDeepEnough;
                    break;
                case HintOfImprovement.CompressionCycles:
                    if (sessionType == SessionType.FifteenTwo)
                    {
                        text = AppResources.Localization.AimFor15CompressionsPerCycle;
                    }
                    else
                    {
                        text = AppResources.Localization.AimForCompressionsPerCycle;
                    }
                    break;
                case HintOfImprovement.FlowFraction:
                    if (sessionType == SessionType.CompressionsOnly)
                    {
                        text = AppResources.Localization.MinimizeInterruptionsWhileCompress;
                    }
                    else
                    {
                        text = AppResources.Localization.MinimizeInterruptions;
                    }
                    break;
                case HintOfImprovement.CompressionTooDeep:
                    text = AppResources.Localization.EnsureDoNotCompressDeep;
                    break;
                case HintOfImprovement.TooHighRate:
                    text = AppResources.Localization.AimForACompression;
                    break;
                case HintOfImprovement.TooLowRate:
                    text = AppResources.Localization.AimForACompression;
                    break;
                case HintOfImprovement.IncompleteRelease:
                    text = AppResources.Localization.EnsureReleaseCompletely;
                    break;
                case HintOfImprovement.Good:
                    text = AppResources.Localization.GoodJob;
                    break;
                case HintOfImprovement.VentilationCycles:
                    text = AppResources.Localization.AimFor2Ventilations;
                    break;
                case HintOfImprovement.VentilationVolume:
                    text = AppResources.Localization.VentilateUntilChestRise;
                    break;
                case HintOfImprovement.PreVentsTooFewScoreReduction:
                case HintOfImprovement.PreVentsTooManyScoreReduction:
                    text = AppResources.Localization.EnsureFiveInitialBreaths;
                    break;
                case HintOfImprovement.WrongHandPosition:
                    text = AppResources.Localization.CorrectHandPlacement;
                    break;
            }
            return text;
        }

        private void DeviceDisconnect(MultiManikinHorseRaceHelper item)
        {
            // Unsubscribing first stops further scores from this session from being forwarded
            // before it is ended.
            item.WaveRecieved -= SessionDataOnScoringRecieved;
            item.EndSession();
        }

        public void PlayerReachedFinishLine(RacePlayer player)
        {
            if (_sessionList != null && _sessionList.Count > 0)
            {
                foreach (var item in _sessionList)
                {
                    // Only a player marked HasFinished ends its session, and only the first helper
                    // with a matching device ID is handled.
                    if (item.GetDeviceId().ToString().Equals(player.DeviceId) && player.HasFinished)
                    {
                        DeviceDisconnect(item);
                        return;
                    }
                }
            }
        }

        public void ContinueToCourseDeliveryPlatform()
        {
        }

        public void StartIncludingPenaltyForBreaks()
        {
            
        }

        /// <summary>
        /// Async void like StartGame: every session's settings are updated concurrently, and
        /// failures are only written to the console.
        /// </summary>
        public async void PrepareForStartGame()
        {
            try
            {
                await Task.WhenAll(_sessionList.Select(player => player.UpdateSettings()));
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
    }
}
