/*
 * Builds the podium screen from a list of players. SetPodium splits the players by Place 1, 2 and
 * 3. Each group goes to the matching PodiumPlayerView and becomes coloured pills in its column,
 * and the trophy of an empty place is hidden. The method also fills in the single winner's name
 * and builds one spoken summary of the whole podium. The design-time constructor shows sample
 * players without animating, while the runtime constructor also starts the three podium
 * animations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELDETO.Race.Results.Podium
{
    public partial class RacePodiumView : ContentView
    {
        /// <summary>
        /// Sample players for the previewer: five tied winners, one second place and two tied third
        /// places, so several podium layouts render at once.
        /// </summary>
        public static List<RacePlayer> DesignPlayers { get; } = new List<RacePlayer>
        {
            new RacePlayer("01", "01", "Little Anne 01", "LA01") {Place = 1},
            new RacePlayer("04", "04", "Little Anne 04", "LA04") {Place = 1},
            new RacePlayer("05", "05", "Little Anne 05 Long name", "LA05") {Place = 1},
            new RacePlayer("06", "06", "Little Anne 06", "LA06") {Place = 1},
            new RacePlayer("07", "07", "Little Anne 07", "LA07") {Place = 1},
            new RacePlayer("02", "02", "Little Anne 02", "LA02") {Place = 2},
            new RacePlayer("03", "03", "Little Anne 03", "LA03") {Place = 3},
            new RacePlayer("38", "38", "Little Anne 38", "LA38") {Place = 3},
        };
        
        private string _podiumAccessabilityText;

        /// <summary>
        /// The setter raises a change notification, so bindings to this text refresh when SetPodium
        /// rebuilds it.
        /// </summary>
        public string PodiumAccessabilityText
        {
            get
            {
                return _podiumAccessabilityText;
            }
            set
            {
                _podiumAccessabilityText = value;
                OnPropertyChanged(nameof(PodiumAccessabilityText));
            }
        }
        
        public RacePodiumView()
        {
            // Outside the previewer this constructor throws, and callers must pass real players to
            // the other constructor.
            if (!DesignMode.IsDesignModeEnabled)
            {
                throw new InvalidOperationException("This constructor should only be used in design mode");
            }

            InitializeComponent();

            BackgroundColor = RaceStyles.BackgroundColor;

            SetPodium(DesignPlayers);
        }

        public RacePodiumView(IList<RacePlayer> players)
        {
            // The named XAML elements exist only after InitializeComponent, and StartAnimations
            // must follow SetPodium because StartAnimation ignores views with no players set.
            InitializeComponent();
            SetPodium(players);
            StartAnimations();

            // On phones these three labels start at a default font size of 24.
            if (Device.Idiom.Equals(TargetIdiom.Phone))
            {
                Zalrevel.Accessibility.Text.SetDefaultFontSize(CongratulationsLabel, 24);
                Zalrevel.Accessibility.Text.SetDefaultFontSize(CongratulationsName, 24);
                Zalrevel.Accessibility.Text.SetDefaultFontSize(ExclamationLabel, 24);
            }
        }

        private void SetPodium(IList<RacePlayer> players)
        {
            // Players whose Place is not 1, 2 or 3 go into no group and appear nowhere on the
            // podium.
            var winners = players.Where(p => p.Place == 1).ToList();
            PodiumWinners.SetPlayers(winners);
            AddPodiumPillsAndCard(winners, FirstPlaceColumn, WinnerTrophy);

            var silver = players.Where(p => p.Place == 2).ToList();
            PodiumSilver.SetPlayers(silver);
            AddPodiumPillsAndCard(silver, SecondPlaceColumn, SecondPlaceTrophy);

            var bronze = players.Where(p => p.Place == 3).ToList();
            PodiumBronze.SetPlayers(bronze);
            AddPodiumPillsAndCard(bronze, ThirdPlaceColumn, ThirdPlaceTrophy);

            // A name is shown only for exactly one winner; a tie or no winner leaves it empty.
            CongratulationsName.Text = winners.Count == 1 ? winners.First().DisplayName : "";

            SetPodiumAccessabilityText(winners, silver, bronze);
        }

        /// <summary>
        /// First place is always announced, even with no winners, while second and third are added
        /// only when present. The built list is then followed by the congratulations label and
        /// name, so the label text must be set before this runs.
        /// </summary>
        private void SetPodiumAccessabilityText(IList<RacePlayer> winners, IList<RacePlayer> secondPlacers, IList<RacePlayer> thirdPlacers)
        {
            var accessibilityBuilder = new StringBuilder();

            // 1st place, player 1 ambulance, player 12 ambulance,
            accessibilityBuilder.Append("1st place, ");
            accessibilityBuilder.Append(PlayersToAccessabilityString(winners));

            // 2nd place, player 8 ambulance, player 22 ambulance,
            if (secondPlacers.Any())
            {
                accessibilityBuilder.Append("2nd place, ");
                accessibilityBuilder.Append(PlayersToAccessabilityString(secondPlacers));
            }

            // 3rd place, player 12 ambulance, player 24 ambulance,
            if (thirdPlacers.Any())
            {
                accessibilityBuilder.Append("3rd place, ");
                accessibilityBuilder.Append(PlayersToAccessabilityString(thirdPlacers));
            }

            // Congratulations Player 4 ambulance and Player 78 ambulance!
            PodiumAccessabilityText = $"{accessibilityBuilder}, {CongratulationsLabel.Text} {CongratulationsName.Text}";
        }
        
        private StringBuilder PlayersToAccessabilityString(IList<RacePlayer> players)
        {
            var accessibilityBuilder = new StringBuilder();
             
            foreach (var player in players)
            {
                // Each entry gives the display name, then the player's image name with "Player"
                // removed, then "ambulance", each followed by a comma.
                accessibilityBuilder.Append($"{player.DisplayName}, {RaceColors.GetImageName(player).Replace("Player", "")} ambulance, ");
            }

            return accessibilityBuilder;
        }

        private static void AddPodiumPillsAndCard(IList<RacePlayer> players, StackLayout column, Image trophy)
        {
            bool hasAnyPlayers = players.Any();

            // With no players the trophy is hidden and nothing is added; otherwise each player
            // gets one pill, in list order, in the column.
            trophy.IsVisible = hasAnyPlayers;

            if (!hasAnyPlayers)
            {
                return;
            }

            foreach (var player in players)
            {
                var playerColor = RaceColors.GetColor(player);

                var pill = new RacePodiumPill()
                {
                    Text = player.DisplayName,
                    BackgroundColor = playerColor
                };

                column.Children.Add(pill);
            }
        }

        private void StartAnimations()
        {
            // Each view picks its own variant from its own players and starts after its own 200 ms
            // delay.
            PodiumWinners.StartAnimation();
            PodiumSilver.StartAnimation();
            PodiumBronze.StartAnimation();
        }
    }
}
