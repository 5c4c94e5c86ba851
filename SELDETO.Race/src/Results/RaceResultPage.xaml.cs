/*
 * Shows the race results and animates them. When the binding context becomes a
 * RaceResultPageViewModel, AddResults adds the podium and one row per finished player to MainGrid
 * and remembers the top row. On appearing, a one-shot timer starts, the celebration sound plays in
 * the background and confetti is thrown. Five seconds later the page scrolls down to the end, then
 * back to the top row, and fades the confetti out. The first user scroll sets a flag that aborts
 * this animation and makes the timer tick only fade the confetti.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using Xamarin.Forms;
using SELDETO.Race.Results.Podium;
using Timer = System.Timers.Timer;

namespace SELDETO.Race.Results
{
    public partial class RaceResultPage : ContentPage
    {
        private RaceResultView _topMostAmbulance;
        /// <summary>
        /// Set by the first user scroll and never cleared. It cancels or suppresses the automatic
        /// scroll.
        /// </summary>
        private bool _scrolled;
        private Timer _scrollTimer;
        private const string ScrollAnimationName = "scroll";

        public RaceResultPage()
        {
            InitializeComponent();
            AddScrollRecognizer();

            if (Device.Idiom.Equals(TargetIdiom.Phone))
            {
                MainGrid.Padding = new Thickness(10, 0);
            }

            if (Device.RuntimePlatform.Equals("Android"))
            {
                RaceAgainButton.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Button));
                ContinueButton.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Button));
            }
            // In the designer, sample players are shown and the view scrolls to the first row.
            if (DesignMode.IsDesignModeEnabled)
            {
                AddResults(RacePodiumView.DesignPlayers);
                Scroller.ScrollToAsync(_topMostAmbulance, ScrollToPosition.MakeVisible, true);
            }

            // AutoReset false makes the timer fire once, five seconds after StartScrollToEndTimer
            // enables it.
            _scrollTimer = new Timer(5 * 1000)
            {
                AutoReset = false
            };
        }

        public RaceResultPage(RaceResultPageViewModel viewModel) : this()
        {
            BindingContext = viewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            StartScrollToEndTimer();
            PlaySound();
            Confetti.Throw();

            if (Device.RuntimePlatform == Device.iOS)
            {
                AdjustViewNotch(MainGrid);
            }
        }

        protected override void OnDisappearing()
        {
            // Detaches the handler and stops the timer so that no later tick starts the scroll
            // animation.
            _scrollTimer.Elapsed -= ScrollTimerElapsed;
            _scrollTimer.Stop();
            base.OnDisappearing();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Results are built when the view model arrives. The view-model constructor sets
            // BindingContext after InitializeComponent, so MainGrid already exists.
            if (BindingContext is RaceResultPageViewModel viewModel)
            {
                AddResults(viewModel.GetResults());
            }
        }

        private void AddScrollRecognizer()
        {
            Scroller.UserScrolledEvent += (sender, args) =>
            {
                // Only the first scroll matters: it aborts the named scroll animation, and the
                // flag makes the timer tick skip straight to fading the confetti.
                if (_scrolled) return;

                _scrolled = true;
                this.AbortAnimation(ScrollAnimationName);
            };
        }

        private static void PlaySound()
        {
            // Runs on a background task so the call does not block OnAppearing.
            Task.Run(() => DependencyService.Get<IAudioPlayer>().PlayCelebration());
        }

        private void AddResults(System.Collections.Generic.IList<RacePlayer> players)
        {
            var podium = new RacePodiumView(players)
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };

            var podiumContainer = new ContentView { Content = podium };
            podiumContainer.HorizontalOptions = LayoutOptions.FillAndExpand;
            podiumContainer.Margin = Device.Idiom == TargetIdiom.Phone
                ? new Thickness(0, 5, 0, 0)
                : new Thickness(0, 140, 0, 0);
            MainGrid.Children.Add(podiumContainer);

            // Starts at 2, so the player list and the buttons land in rows 2 and 3. The podium
            // container is added without a row and so sits in row 0.
            var mainGridRow = 2;

            var results = new StackLayout();

            // Rows are listed by ascending place, for example 1, 1, 3. The first row built becomes
            // the scroll-back target.
            var players2 = players.OrderBy(x => x.Place);
            foreach (var view in players2.Select(player => new RaceResultView(player)))
            {
                if (_topMostAmbulance == null)
                {
                    _topMostAmbulance = view;
                }

                results.Children.Add(view);
            }

            MainGrid.RowDefinitions.Add(new RowDefinition {Height = GridLength.Auto});
            MainGrid.Children.Add(results);
            Grid.SetRow(results, mainGridRow);
            mainGridRow++;

            MainGrid.RowDefinitions.Add(new RowDefinition {Height = GridLength.Auto});
            Grid.SetRow(BackButton, mainGridRow);
            Grid.SetRow(Buttons, mainGridRow);
        }

        private void StartScrollToEndTimer()
        {
            _scrollTimer.Elapsed += ScrollTimerElapsed;
            _scrollTimer.Enabled = true;
        }

        private void ScrollTimerElapsed(object sender, ElapsedEventArgs e)
        {
            if (_scrolled)
            {
                HideConfetti();
                return;
            }

            var animation = new Animation();

            // The scroll spends the first 10% of its length nudging up 20 units. It spends the
            // remaining 90% easing down to ContentSize.Height minus the page Height, which is the
            // last full screen.
            var scrollUp = new Animation(
                x => Scroller.ScrollToAsync(0, x, false),
                Scroller.ScrollY,
                Scroller.ScrollY - 20,
                Easing.SinOut);

            var scrollDown = new Animation(
                x => Scroller.ScrollToAsync(0, x, false),
                Scroller.ScrollY - 20,
                Scroller.ContentSize.Height - Height,
                Easing.CubicOut);

            animation.Add(0, 0.1, scrollUp);
            animation.Add(0.1, 1, scrollDown);

            // The length grows with the grid: 4000 ms plus 500 ms per non-confetti child, so four
            // children give 6000 ms.
            var time = 4000 + MainGrid.Children.Where(x => x.ClassId != "ConfettiElement").ToList().Count * 500;

            animation.Commit(
                this,
                ScrollAnimationName,
                length: (uint)time,
                finished: (d, b) =>
                {
                    // Unless the user took over, the view returns to the first-place row.
                    if (!_scrolled)
                    {
                        Scroller.ScrollToAsync(_topMostAmbulance, ScrollToPosition.MakeVisible, true);
                    }

                    HideConfetti();
                });
        }

        private void HideConfetti()
        {
            // Fades the confetti's opacity from 1 to 0 over 500 ms, then removes it from the grid.
            var animation = new Animation(
                x => Confetti.Opacity = x,
                1,
                0,
                Easing.Linear,
                () => MainGrid.Children.Remove(Confetti));

            animation.Commit(this, "removeConfetti", length: 500);
        }

        /// <summary>
        /// Pads the grid by the iOS safe-area insets so the content clears the notch. OnAppearing
        /// calls this only on iOS.
        /// </summary>
        public void AdjustViewNotch(Grid grid)
        {
            // get safe area insets
            var safeInsets = Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SafeAreaInsets(On<Xamarin.Forms.PlatformConfiguration.iOS>());
            // adjust the grid to consume the padding remaining
            grid.Padding = safeInsets;
        }
    }
}
