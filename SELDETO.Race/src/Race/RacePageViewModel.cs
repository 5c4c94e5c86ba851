/*
 * Holds race state and button visibility for the race page, and sits between the page and the
 * platform helper. The constructor hands the helper four callbacks, so new devices, scores and
 * disconnects flow in from the helper. The page, in turn, receives lanes and position updates
 * through the delegate properties it assigns. Players can join until PrepareForStartGame, and each
 * lane reports reaching the goal to DetermineFinishPosition. When every remaining player has
 * finished, or the host confirms stop, the helper is stopped and results may be shown; the lock
 * guards only adding players.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Windows.Input;
using SELDETO.Race.Results;
using Xamarin.Forms;

namespace SELDETO.Race.Race
{
    public class RacePageViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private readonly IRaceNativeFormsHelper _raceHelper;
        private readonly IList<RacePlayer> _players;
        private readonly int _maxPlayers;
        private readonly object _lock = new object();

        public ICommand StopGameCommand { get; }
        public ICommand ConfirmStopGameCommand { get; }
        public ICommand NavigateBackCommand { get; }

        /// <summary>
        /// Hidden while the activity indicator is showing, whatever the stored flag says.
        /// </summary>
        public bool StartGameVisible
        {
            get { return _startGameVisible && !ActivityIndicatorVisible; }
            set
            {
                _startGameVisible = value;
                NotifyPropertyChanged();
            }
        }
        public bool StopGameVisible
        {
            get { return _stopGameVisible; }
            set
            {
                _stopGameVisible = value;
                NotifyPropertyChanged();
            }
        }

        public bool ConfirmStopVisible
        {
            get { return _confirmStopVisible; }
            set
            {
                _confirmStopVisible = value;
                NotifyPropertyChanged();
            }
        }

        public bool NavigateBackVisible
        {
            get { return _navigateBackVisible; }
            set
            {
                _navigateBackVisible = value;
                NotifyPropertyChanged();
            }
        }

        public bool ActivateManikinTextVisible
        {
            get { return _activateManikinTextVisible; }
            set
            {
                _activateManikinTextVisible = value;
                NotifyPropertyChanged();
            }
        }

        public bool ActivityIndicatorVisible
        {
            get { return _activityIndicatorVisible; }
            set
            {
                _activityIndicatorVisible = value;
                NotifyPropertyChanged();
                // StartGameVisible depends on this value, so bindings must be told that it changed
                // too.
                NotifyPropertyChanged(nameof(StartGameVisible));
            }
        }

        public Action<RacePlayer,
            Action<RacePlayer>,
            bool> PlayerAdded { get; set; }

        public Action<string> PlayerRemoved { get; set; }

        public Action<IEnumerable<RacePlayer>> PositionsChanged { get; set; }
        public Action GameStopped { get; set; }
        public Action GameStarted { get; set; }
        public Action FirstScoreReceived { get; set; }

        /// <summary>
        /// Milliseconds between the race ending normally and navigating to results; the default is
        /// 2000.
        /// </summary>
        public int GameDoneNavigationDelay { private get; set; } = 2000;

        private bool _startGameVisible;
        private bool _stopGameVisible;
        private bool _confirmStopVisible;
        private bool _navigateBackVisible = true;
        private bool _activateManikinTextVisible;
        private bool _activityIndicatorVisible;

        private bool _canAddPlayers = true;
        private bool _firstScoreOfGameReceived;

        public RacePageViewModel(IRaceNativeFormsHelper raceHelper)
        {
            _raceHelper = raceHelper;
            StopGameCommand = new Command(ToggleConfirmStopVisibility);
            ConfirmStopGameCommand = new Command(Stop);
            NavigateBackCommand = new Command(NavigateBack);
            _activateManikinTextVisible = raceHelper.ShowActivateManikinsText;

            _players = new List<RacePlayer>();

            // Capacity is fixed at construction by device idiom.
            _maxPlayers = Device.Idiom.Equals(TargetIdiom.Phone) ?
                raceHelper.MaxPlayersPhone :
                raceHelper.MaxPlayersTablet;

            raceHelper.ScoreRecieved = OnScoreRecieved;
            raceHelper.AddPlayer = AddPlayer;
            raceHelper.RemovePlayerAction = RemovePlayer;
            raceHelper.SetActivityIndicatorVisiblity = SetActivityIndicatorVisiblity;
        }

        private void OnScoreRecieved(string deviceId, int score)
        {
            // If no page has assigned FirstScoreReceived yet, the flag stays false so that a later
            // score can still raise it.
            if (!_firstScoreOfGameReceived
                && FirstScoreReceived != null)
            {
                _firstScoreOfGameReceived = true;
                FirstScoreReceived.Invoke();
            }

            // SingleOrDefault relies on AddPlayer rejecting duplicate device ids. Scores from
            // unknown devices are dropped.
            var player = _players.SingleOrDefault(x => x.DeviceId.Equals(deviceId));
            player?.ScoreReceived?.Invoke(score);
        }

        private bool AddPlayer(RacePlayer player)
        {
            // Read outside the lock. After PrepareForStartGame every new device is refused. The
            // return value tells the helper whether the device was accepted.
            if (!_canAddPlayers)
                return false;

            lock (_lock)
            {
                // Rejects a full field or a repeated device: with a maximum of 4 and 4 players, a
                // fifth returns false.
                if (_players.Count >= _maxPlayers ||
                    _players.Any(x => x.DeviceId.Equals(player.DeviceId)))
                {
                    return false;
                }

                player.Score = 0;
                player.Place = 0;
                player.HasFinished = false;
                _players.Add(player);
                // The page wires DetermineFinishPosition to the lane's goal event, so lanes report
                // finishes back here.
                PlayerAdded?.Invoke(player, DetermineFinishPosition, _raceHelper.DebugMode);

                ActivateManikinTextVisible = false;
            }

            StartGameVisible = true;

            return true;
        }

        private void RemovePlayer(string deviceId)
        {
            var player = _players.SingleOrDefault(x => x.DeviceId.Equals(deviceId));
            if (player == null)
                return;

            // Finished players stay in the list so they still appear in the results.
            if (player.HasFinished)
                return;

            _players.Remove(player);
            PlayerRemoved?.Invoke(deviceId);

            // With nobody left, the start button hides before the start, and after it the race
            // stops without results. Otherwise, if everyone still present has finished, the race
            // ends normally.
            if (!_players.Any())
            {
                if (_canAddPlayers)
                {
                    StartGameVisible = false;
                    return;
                }

                StopGame();
                return;
            }

            if (_players.All(x => x.HasFinished))
                GameDone();
        }

        private void DetermineFinishPosition(RacePlayer player)
        {
            player.HasFinished = true;
            // Only finished players are ranked. PositionsChanged then passes every player, so the
            // page can move each lane to its Place.
            RaceScoreCalculator.CalculatePlace(_players.Where(x => x.HasFinished));
            PositionsChanged?.Invoke(_players);

            _raceHelper.PlayerReachedFinishLine(player);

            // Ends the race once every player in the list has finished, for example when the third
            // of three players finishes.
            if (_players.Count(x => x.HasFinished) >= _players.Count)
            {
                GameDone();
            }
        }

        private void SetActivityIndicatorVisiblity(bool visible)
        {
            ActivityIndicatorVisible = visible;
        }

        private void GameDone()
        {
            StopGame();

            // Navigation runs on a background task after the delay, so the final positions stay
            // visible first.
            Task.Run(async () =>
                    {
                        await Task.Delay(GameDoneNavigationDelay);
                        NavigateToResults();
                    }
            );
        }

        private void ToggleConfirmStopVisibility()
        {
            // Flips the stop button and sets the confirmation to its opposite, so exactly one is
            // visible. The first tap hides Stop and shows Yes/No; a second tap reverses it.
            StopGameVisible = !StopGameVisible;
            ConfirmStopVisible = !StopGameVisible;
        }

        private void StopGame()
        {
            // Stops the helper's race and scanning, restores the back button, and tells the page
            // to halt the lanes and the tick timer.
            _raceHelper.StopGame();
            _raceHelper.StopScanning();

            NavigateBackVisible = true;
            StopGameVisible = false;
            GameStopped?.Invoke();
        }

        private void Stop()
        {
            ConfirmStopVisible = false;
            StopGame();

            // Results are shown only if someone finished. Otherwise the host stays on this screen
            // with the back button.
            if (_players.Any(x => x.HasFinished))
                NavigateToResults();
        }

        private void NavigateToResults()
        {
            _raceHelper.NavigateToResults(_players);
        }

        public void PrepareForStartGame()
        {
            _canAddPlayers = false;
            StartGameVisible = false;
            NavigateBackVisible = false;
            _raceHelper.PrepareForStartGame();
        }

        /// <summary>
        /// Called from the page when the countdown completes.
        /// </summary>
        public void StartGame()
        {
            StopGameVisible = true;
            _raceHelper.StartGame();
            GameStarted?.Invoke();
        }

        public async Task OnAppearing()
        {
            await _raceHelper.StartScanning();
        }

        public void OnDisappearing()
        {
            _raceHelper.StopScanning();
        }

        private void NavigateBack()
        {
            // Returns to the course delivery platform when the race was launched from it, and
            // otherwise to the app's root page.
            if (_raceHelper.OriginatesFromCourseDeliveryPlatform)
            {
                _raceHelper.ContinueToCourseDeliveryPlatform();
                return;
            }

            _raceHelper.PopToRoot();
        }
    }
}
