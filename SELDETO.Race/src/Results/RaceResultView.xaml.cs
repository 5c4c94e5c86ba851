/*
 * Renders one result row: ambulance image and score box in the player's color, hint, score, name,
 * and a trophy for places 1 to 3. Phones get halved images that are then hidden, default-size
 * fonts, the whole-number score, the short name and an ordinal place label. Other idioms show the
 * formatted score text and the display name. An accessibility string is built from the same data
 * and raised through property change for binding.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELDETO.Race.Results
{
    public partial class RaceResultView : ContentView
    {
        string _accessabilityText;
        public string AccessabilityText
        {
            get => _accessabilityText;
            set
            {
                _accessabilityText = value;
                OnPropertyChanged(nameof(AccessabilityText));
            }
        }

        private readonly RacePlayer _racePlayer;

        /// <summary>
        /// Design-time sample row that throws outside the designer. The sample player is built
        /// before the check, because the chained constructor runs first.
        /// </summary>
        public RaceResultView() : this(new RacePlayer("01", "01", "Little Anne 01", "LA01")
        {
            HasFinished = true,
            HintText = "Try to wave your hands better!",
            Place = 1,
            Score = 97.234,
            ScoreText = "97.23"
        })
        {
            if (!DesignMode.IsDesignModeEnabled)
            {
                throw new InvalidOperationException("Only use this constructor in design mode!");
            }
            BackgroundColor = RaceStyles.BackgroundColor;
        }

        public RaceResultView(RacePlayer player)
        {
            InitializeComponent();
            _racePlayer = player;
            Ambulance.Source = RaceColors.GetImageName(player);
            HintLabel.Text = player.HintText;
            ScoreBox.BackgroundColor = RaceColors.GetColor(player);
            // Places 4 and up hide the trophy. Place 1 keeps its existing image, while places 2
            // and 3 swap in silver and bronze.
            Trophy.IsVisible = player.Place <= 3;

            if (player.Place == 2)
            {
                Trophy.Source = "SilverTrophy";
            }
            if (player.Place == 3)
            {
                Trophy.Source = "BronzeTrophy";
            }

            if (Device.Idiom.Equals(TargetIdiom.Phone))
            {
                SetPhoneSizes();
                Ambulance.IsVisible = false;

                // The cast truncates, so 97.9 shows as 97.
                ScoreLabel.Text = $"{(int)player.Score}";
                NameLabel.Text = player.ShortName;
                PlayerPlaceLabel.Text = GetResultText(player.Place);
            }
            else
            {
                ScoreLabel.Text = player.ScoreText;
                NameLabel.Text = player.DisplayName;
            }

            GenerateAccessabilityText();
        }

        private void SetPhoneSizes()
        {
            // Halves whatever size was already requested.
            Ambulance.WidthRequest = Ambulance.WidthRequest / 2;
            Ambulance.HeightRequest = Ambulance.HeightRequest / 2;

            var size = Device.GetNamedSize(NamedSize.Default, typeof(Label));
            NameLabel.FontSize = size;
            HintLabel.FontSize = size;
            ScoreLabel.FontSize = size;
        }

        private static string GetResultText(int result)
        {
            var numberString = result.ToString();
            var ordinal = GetOrdinalSuffix(numberString);
            return $"{numberString}{ordinal}";
        }

        private static string GetOrdinalSuffix(string number)
        {
            // Teens are checked before the last digit: 11, 12 and 113 get the default suffix,
            // while 21 gets the first suffix and 22 the second.
            if (number.EndsWith("11")) return Translation.Localization.DefaultNumberSuffix;
            if (number.EndsWith("12")) return Translation.Localization.DefaultNumberSuffix;
            if (number.EndsWith("13")) return Translation.Localization.DefaultNumberSuffix;
            if (number.EndsWith("1")) return Translation.Localization.FirstSuffix;
            if (number.EndsWith("2")) return Translation.Localization.SecondSuffix;
            if (number.EndsWith("3")) return Translation.Localization.ThirdSuffix;
            return Translation.Localization.DefaultNumberSuffix;

        }

        private void GenerateAccessabilityText()
        {
            var placeString = "";
            var trophyText = "";

            // This text is fixed English, independent of the localized suffixes. Places above 3
            // get "th" and an empty trophy part.
            switch (_racePlayer.Place)
            {
                case 1:
                    placeString = "1st place";
                    trophyText = "Gold Trophy";
                    break;
                case 2:
                    placeString = "2nd place";
                    trophyText = "Silver Trophy";
                    break;
                case 3:
                    placeString = "3rd place";
                    trophyText = "Bronze Trophy";
                    break;

                default:
                    placeString = $"{_racePlayer.Place}th place";
                    break;
            }

            // The color word is the image name with "Player" removed, so BluePlayer gives "Blue
            // ambulance". ScoreText is used even on phones, where the label shows the truncated
            // score instead.
            AccessabilityText =
                $"{RaceColors.GetImageName(_racePlayer).Replace("Player", "")} ambulance, {placeString}, {_racePlayer.DisplayName},  {_racePlayer.HintText}, score {_racePlayer.ScoreText} percent, {trophyText}";
        }
    }
}
