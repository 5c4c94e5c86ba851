/*
 * Draws one race lane in which a player's ambulance drives along a road colored for that player.
 * Scores reach the lane through a callback set on the player. After Start, the first score that
 * differs from the last one calls SetSpeed, which animates the ambulance and a road mask to the
 * lane end over a time inversely proportional to the score. A 100 ms timer lifts and lowers three
 * stars as the ambulance passes them. When that animation completes without being aborted,
 * Finished averages the recorded scores into the player's score, reports through OnGoalReached and
 * shows the position badge. Accessibility names are updated at each stage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalrevel.Accessibility.Services;
using SELDETO.Race.Results;
using Xamarin.Forms;
using IAccessibilityService = Zalrevel.Accessibility.Services.IAccessibilityService;

namespace SELDETO.Race.Race
{
    public partial class RaceLaneView : ContentView
    {
        /// <summary>
        /// Set by Start and cleared by Stop; while false, scores are ignored and SetSpeed does
        /// nothing.
        /// </summary>
        private bool _running;
        private readonly bool _debugMode;
        /// <summary>
        /// Raises Elapsed on a thread-pool thread, so MoveStar sets star images through the main
        /// thread.
        /// </summary>
        private readonly System.Timers.Timer _starTimer;
        private readonly RacePositionView _racePositionView;
        private IAccessibilityService _accessibilityService;
        public RacePlayer Player { get; }
        /// <summary>
        /// Gets one entry per SetSpeed call while running, zeros included. Finished only runs from
        /// an animation started after an entry was added, so the list is not empty there.
        /// </summary>
        private readonly IList<int> _scores;
        /// <summary>
        /// Starts at 0, so a first reading of 0 counts as unchanged and is dropped.
        /// </summary>
        private int _lastScore;
        /// <summary>
        /// Reset by Start so that only the first changed score after each start triggers SetSpeed.
        /// </summary>
        private bool _scoreReceivedAfterStart;

        private int NumberOfStarsPassed = 0;
        private string _playerName;
        private string _strippedPlayerName;
        private string _strippedPlayerNumber;
        private const string AmbulanceAnimationName = "ambulance";

        public Action<RacePlayer> OnGoalReached { get; set; }

        /// <summary>
        /// Time to cross the whole lane at a score of 100.
        /// </summary>
        private const int GameTimeMs = 60000;

        /// <summary>
        /// Supplies a sample player for the previewer and throws when used outside design mode.
        /// </summary>
        public RaceLaneView()
            : this(new RacePlayer("01", "01", "Little Anne 01", "LA01"), false)
        {
            if (!DesignMode.IsDesignModeEnabled)
                throw new InvalidOperationException("This constructor should only be used in design mode");

            BackgroundColor = RaceStyles.BackgroundColor;
        }

        public RaceLaneView(RacePlayer player, bool debugMode)
        {
            InitializeComponent();
            _debugMode = debugMode;
            _accessibilityService = DependencyService.Get<IAccessibilityService>();
            Player = player;
            // Replaces any callback already set on the player.
            player.ScoreReceived = ScoreReceived;
            
            SetNameAndColors();

            _scores = new List<int>();
            _starTimer = new System.Timers.Timer(100) { Interval = 100 };
            _starTimer.Elapsed += (sender, e) =>
                                  {
                                      MoveStar(Star1);
                                      MoveStar(Star2);
                                      MoveStar(Star3);
                                  };

            //Adjusting some things for the iOS screen
            if (Device.RuntimePlatform.Equals("iOS"))
            {
                Road.Margin = new Thickness(0, .35, 0, 0);
                Hypnotize.Margin = new Thickness(0, .35, 0, 0);
            }

            //Adjusting some things for the Android tablet screen
            if (Device.Idiom.Equals(TargetIdiom.Tablet) && Device.RuntimePlatform.Equals("Android"))
            {
                LaneGrid.HeightRequest = 50;
                Star1.Scale = 0.7;
                Star2.Scale = 0.7;
                Star3.Scale = 0.7;
            }

            DebugScoreLabel.IsVisible = _debugMode;
            DebugScoreTimeLabel.IsVisible = _debugMode;

            // The position badge sits in column 5 across three rows and stays hidden until
            // Finished, except in the previewer.
            _racePositionView = new RacePositionView(Player.Place, RaceColors.GetColor(Player))
                {
                    Margin = new Thickness(10, 0)
                };

            LaneGrid.Children.Add(_racePositionView);
            Grid.SetColumn(_racePositionView, 5);
            Grid.SetRowSpan(_racePositionView, 3);

            _racePositionView.IsVisible = DesignMode.IsDesignModeEnabled;
            Hypnotize.SizeChanged += Hypnotize_SizeChanged;
        }

        private void Hypnotize_SizeChanged(object sender, EventArgs e)
        {
            // Sizes the mask to the part of the road to the right of its shifted position.
            RoadMask.WidthRequest = Hypnotize.Width - RoadMask.TranslationX;
        }

        public void UpdatePosition(int position)
        {
            _racePositionView.UpdatePosition(position);
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            if (RoadRow == null || height < 1)
                return;

            // On Android the road row is half the lane height, capped at 28: a height of 40 gives
            // 20, and 80 gives 28.
            if (Device.RuntimePlatform.Equals("Android"))
                RoadRow.Height = new GridLength(Math.Min(height * .5, 28));
        }

        private void SetNameAndColors()
        {
            NameLabel.Text = GetRaceDisplayName(Player.Name);

            // Drops one leading zero, so "07" becomes "7"; any other text is used whole.
            _strippedPlayerNumber = NameLabel.Text[0].Equals('0') ? NameLabel.Text[1].ToString() : NameLabel.Text;

            _playerName = RaceColors.GetImageName(Player); 

            // Removes "Player" from the image name to form the spoken ambulance name.
            _strippedPlayerName = _playerName.Replace("Player", "");

            Ambulance.Source = _playerName;

            NameBox.BackgroundColor = RaceColors.GetColor(Player);
            Road.BackgroundColor = RaceColors.GetColor(Player);
            Hypnotize.BackgroundColor = RaceColors.GetColor(Player);
            
            AutomationProperties.SetIsInAccessibleTree(LaneGrid, true);
            AutomationProperties.SetName(LaneGrid, $"Manikin {_strippedPlayerNumber}, {_strippedPlayerName} Ambulance, race not started");
        }

        /// <summary>
        /// Trimmed names under three characters are returned unchanged, numeric names lose leading
        /// zeros ("007" gives "7"), and other names are cut to two characters ("Little Anne 01"
        /// gives "Li").
        /// </summary>
        private string GetRaceDisplayName(string name)
        {
            if (name.Trim().Length < 3)
                return name;

            if (int.TryParse(name, out var number))
                return number.ToString();

            return name.Substring(0, 2);
        }

        public void Start()
        {
            _scoreReceivedAfterStart = false;
            _running = true;
            _starTimer.Start();
        }

        public void Stop()
        {
            _running = false;
            _starTimer.Stop();
            // The abort reports aborted to the completion callback, so Finished is not run.
            this.AbortAnimation(AmbulanceAnimationName);
        }

        public void Disconnected()
        {
            Stop();

            // A hidden ambulance means the lane was already reset, so the reset happens only once.
            if (Ambulance.IsVisible)
            {
                Ambulance.IsVisible = false;
                Star1.IsVisible = false;
                Star2.IsVisible = false;
                Star3.IsVisible = false;
                // Moves the mask back to the start at higher opacity, which dims the whole road.
                RoadMask.TranslationX = 0;
                RoadMask.Opacity = 0.8;
                DisconnectedLabel.IsVisible = true;
                
                Device.BeginInvokeOnMainThread(() =>
                {
                    if(_accessibilityService.IsVoiceOverRunning)
                        _accessibilityService.PostAnnouncement($"Manikin {_strippedPlayerNumber}, {_strippedPlayerName} Ambulance, Lost Connection");
                    
                    AutomationProperties.SetName(LaneGrid, $"Manikin {_strippedPlayerNumber}, {_strippedPlayerName} Ambulance, Lost Connection");
                });
            }
        }

        private void ScoreReceived(int score)
        {
            // The debug labels show every score, even when the lane is not running or the value is
            // unchanged.
            if (_debugMode)
            {
                var time = DateTime.Now;
                DebugScoreLabel.Text = $"{score}";
                DebugScoreTimeLabel.Text = $"{time.ToLongTimeString()}";
            }

            if (!_running) return;

            if (score.Equals(_lastScore)) return;

            _lastScore = score;

            if (!_scoreReceivedAfterStart)
            {
                _scoreReceivedAfterStart = true;
                SetSpeed();
            }
        }

        public void SetSpeed()
        {
            // Any movement already under way is aborted first, so only the new animation can reach
            // Finished.
            this.AbortAnimation(AmbulanceAnimationName);

            if (!_running)
                return;

            var cpr = _lastScore;

            _scores.Add(cpr);

            // A score of 0 is still recorded for the average but starts no movement.
            if (cpr == 0) return;


            Device.BeginInvokeOnMainThread(()=> {

                RoadMask.WidthRequest = Hypnotize.Width - RoadMask.TranslationX;
            });

            var endPoint = Hypnotize.X + Hypnotize.Width;
            // totalWidth is the full distance from start to end less 5 px, and length is the part
            // still to drive from the current translation.
            var totalWidth = endPoint - Ambulance.X - 5 - Ambulance.Width;
            var length = endPoint - Ambulance.X - Ambulance.TranslationX - Ambulance.Width;

            // The cast applies to length before multiplying, then integer division: length 150.7
            // over totalWidth 300 gives 150 * 100 / 300 = 50.
            var percentageLeft = (int)length * 100 / (int)totalWidth;
            // Scales the full-lane time by the fraction left and by 100 / score: half the lane at
            // score 100 takes 30000 ms, and the whole lane at score 50 takes 120000 ms.
            var duration = Convert.ToUInt32(GameTimeMs * (length / totalWidth) * (100f / cpr));
            
            var animation = new Animation();

            // The ambulance stops when its right edge meets the lane end, and the mask stops half
            // an ambulance width short of it.
            var ambulanceAnimation = new Animation(x => Ambulance.TranslationX = x, Ambulance.TranslationX, endPoint - Ambulance.X - Ambulance.Width,
                easing: Easing.Linear);

            var roadAnimation = new Animation(v => RoadMask.TranslationX = v, RoadMask.TranslationX, endPoint - RoadMask.X - Ambulance.Width / 2,
                easing: Easing.Linear);

            animation.Add(0, 1, ambulanceAnimation);
            animation.Add(0, 1, roadAnimation);

            animation.Commit(this, AmbulanceAnimationName, 16, duration, null, (d, aborted) =>
                {
                    if (!aborted)
                        Finished();
                }
            );

            Device.BeginInvokeOnMainThread(() =>
            {
                AutomationProperties.SetName(LaneGrid, $"Manikin {_strippedPlayerNumber}, {_strippedPlayerName} Ambulance, has passed {NumberOfStarsPassed} out of three stards, {percentageLeft} percent left");
            });
        }

        private void MoveStar(Image star)
        {
            //Is the anbulance over the star? Only move the star if it's not already raised
            if (Ambulance.X + Ambulance.TranslationX + Ambulance.Width > star.X
                &&
                Ambulance.TranslationX < star.X + star.Width
                &&
                star.TranslationY >= 0)
            {
                Device.BeginInvokeOnMainThread(() => { star.Source = "StarGold"; });
                // Lifts the star by half the ambulance height plus a quarter of its own height
                // over 500 ms.
                star.TranslateTo(0, -(Ambulance.Height / 2) - (star.Height / 4), 500);
                NumberOfStarsPassed++;
            }
            else
            {
                //move the star down if the ambulance has passed and the star keeps its raised position
                if (Ambulance.X + Ambulance.TranslationX > star.X + star.Width && star.TranslationY < 0)
                {
                    star.TranslateTo(0, 0, 500);
                }
            }
        }

        private void Finished()
        {
            // OnGoalReached runs before the badge reads Player.Place.
            Player.Score = RaceScoreCalculator.RoundRaceScore(_scores.Average());
            OnGoalReached?.Invoke(Player);
            Stop();
            _racePositionView.UpdatePosition(Player.Place);
            _racePositionView.IsVisible = true;

            Device.BeginInvokeOnMainThread(() =>
                                           {
                                               if(_accessibilityService.IsVoiceOverRunning)
                                                  _accessibilityService.PostAnnouncement($"Manikin {_strippedPlayerNumber}, {_strippedPlayerName} Ambulance, finished race at position {Player.Place}");
                                               
                                               AutomationProperties.SetName(LaneGrid, $"Manikin {_strippedPlayerNumber}, {_strippedPlayerName} Ambulance, finished race at position {Player.Place}");
                                               // The ambulance is taken out of the grid on the main
                                               // thread, after the final accessibility name is set.
                                               LaneGrid.Children.Remove(Ambulance);
                                           });
            
            var endPoint = Hypnotize.X + Hypnotize.Width;

            // Moves the mask to the lane end without the half-width offset, uncovering the rest of
            // the road in 250 ms.
            var roadAnimation = new Animation(v => RoadMask.TranslationX = v, RoadMask.TranslationX, endPoint - RoadMask.X,
                easing: Easing.Linear);

            roadAnimation.Commit(this, "roadAnimation", 16, 250);
            // Checks the last star once more, since Stop has already halted the timer.
            MoveStar(Star3);
        }
    }
}
