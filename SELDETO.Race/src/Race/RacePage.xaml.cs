/*
 * Hosts the race screen. The view model drives it through callback properties that are assigned
 * when the binding context is set: these add a lane per player, move lanes, and start or stop the
 * race. The start button runs a countdown. When it ends, the view model's StartGame calls back
 * here to start every lane and create a one-second tick timer. The timer runs only once the first
 * score arrives, so lane speeds begin updating from real input. PlayerGrid must hold only
 * RaceLaneView children, because several loops cast every child.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Zalrevel.Accessibility.Services;
using System.Timers;
using System.Threading.Tasks;

namespace SELDETO.Race.Race
{
    public partial class RacePage : ContentPage
    {
        /// <summary>
        /// Set when the first score arrives before StartGame has created the timer, so that
        /// StartGame starts the timer as soon as it exists.
        /// </summary>
        private bool _startTickTimerOnCreate;
        private Timer _tickTimer;

        /// <summary>
        /// Keyed by device id. Dictionary.Add throws on a repeated id, which the view model's
        /// duplicate check in AddPlayer prevents.
        /// </summary>
        private readonly Dictionary<string, RaceLaneView> _lanes = new Dictionary<string, RaceLaneView>();
        IAccessibilityService _accessibilityService;

        public RacePage()
        {
            InitializeComponent();

            StopButton.Text = Translation.Localization.Stop.ToUpper();
            ConfirmStopNoButton.Text = Translation.Localization.No.ToUpper();
            ConfirmStopYesButton.Text = Translation.Localization.Yes.ToUpper();

            SetNotchView();

            _accessibilityService = DependencyService.Get<IAccessibilityService>();
        }

        public RacePage(RacePageViewModel viewModel) : this()
        {
            BindingContext = viewModel;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            SetupViewModel();
        }

        /// <summary>
        /// The delegate properties are assigned, not added to, so a new binding context replaces
        /// earlier handlers instead of stacking them. A context of another type leaves them unset.
        /// </summary>
        private void SetupViewModel()
        {
            if (BindingContext is RacePageViewModel viewModel)
            {
                viewModel.PlayerAdded = AddRaceLane;
                viewModel.PlayerRemoved = RaceLaneDisconnected;
                viewModel.PositionsChanged = UpdatePositions;
                viewModel.GameStopped = StopGame;
                viewModel.GameStarted = StartGame;
                viewModel.FirstScoreReceived = StartTicks;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (Device.Idiom.Equals(TargetIdiom.Phone))
            {
                StartButton.HeightRequest = 75;
                StartButton.WidthRequest = 200;
                RaceCountdown.Size = 100;

                if (Device.RuntimePlatform.Equals(Device.Android))
                {
                    HomeButton.Scale = .5;
                }
            }

            (BindingContext as RacePageViewModel)?.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            (BindingContext as RacePageViewModel)?.OnDisappearing();
        }

        /// <summary>
        /// Only players that already have a lane are moved; others are skipped. Each lane receives
        /// the Place the view model computed.
        /// </summary>
        private void UpdatePositions(IEnumerable<RacePlayer> players)
        {
            foreach (var player in players)
            {
                if (_lanes.TryGetValue(player.DeviceId, out var lane))
                {
                    lane.UpdatePosition(player.Place);
                }
            }
        }

        private void AddRaceLane(
            RacePlayer player,
            Action<RacePlayer> onGoalReached,
            bool debugMode)
        {
            var view = new RaceLaneView(player, debugMode);
            _lanes.Add(player.DeviceId, view);

            view.OnGoalReached += onGoalReached;

            PlayerGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Star });
            PlayerGrid.Children.Add(view);
            Grid.SetColumnSpan(view, 3);

            // Rows are reassigned by lane name parsed as an integer, and non-numeric names sort as
            // 0. OrderBy is stable, so ties keep insertion order: names "3", "1", "A" land in rows
            // 0, 1, 2 as "A", "1", "3".
            var ordered = PlayerGrid.Children.OrderBy(x => int.TryParse(((RaceLaneView)x).Player.Name, out var n) ? n : 0).ToList();

            for (var i = 0; i < ordered.Count; i++)
            {
                Grid.SetRow(ordered[i], i);
            }

            // With five or more lanes on a phone, row spacing and the top row shrink so all lanes
            // fit.
            if (Device.Idiom.Equals(TargetIdiom.Phone) && ordered.Count > 4)
            {
                PlayerGrid.RowSpacing = 5;
                TopRow.Height = new GridLength(10);
            }
        }

        private void RaceLaneDisconnected(string deviceId)
        {
            _lanes[deviceId]?.Disconnected();
        }

        private async void StartCountdown(object sender, EventArgs e)
        {
            var vm = (RacePageViewModel)BindingContext;

            if (vm == null)
            {
                return;
            }

            // Locks out new players and hides the start and back buttons before the countdown is
            // shown.
            vm.PrepareForStartGame();

            RaceCountdown.IsVisible = true;
            // The page's StartGame is reached indirectly: vm.StartGame raises GameStarted, which
            // SetupViewModel bound to it.
            RaceCountdown.CountdownCompleteAction = () => vm.StartGame();
            RaceCountdown.FinishedAction = () => RaceCountdown.IsVisible = false;

            if (_accessibilityService.IsVoiceOverRunning)
            {
                await Task.Delay(700);
            }

            RaceCountdown.Start();
        }

        private void StartGame()
        {
            foreach (RaceLaneView lane in PlayerGrid.Children)
            {
                lane.Start();
            }

            // Each elapsed second calls Tick, which asks every lane to update its speed. The timer
            // is created stopped unless a score has already arrived.
            _tickTimer = new Timer(1000) { AutoReset = true };
            _tickTimer.Elapsed += (object sender, ElapsedEventArgs args) => { Tick(); };

            if (_startTickTimerOnCreate)
            {
                _tickTimer.Start();
            }
        }

        private void StopGame()
        {
            // The timer does not exist if the race is stopped before it began, hence the null
            // check.
            _tickTimer?.Stop();

            foreach (RaceLaneView lane in PlayerGrid.Children)
            {
                lane.Stop();
            }
        }

        /// <summary>
        /// Bound to FirstScoreReceived, which the view model raises at most once per instance.
        /// </summary>
        private void StartTicks()
        {
            if (_tickTimer == null)
            {
                _startTickTimerOnCreate = true;
                return;
            }

            _tickTimer.Start();
        }

        private void Tick()
        {
            foreach (RaceLaneView playerGridChild in PlayerGrid.Children)
            {
                playerGridChild.SetSpeed();
            }
        }

        private void SetNotchView()
        {
            if (Device.RuntimePlatform == "iOS")
            {
                On<iOS>().SetUseSafeArea(true);
            }
        }
    }
}
