/*
 * Shared palette and sizing values for the race screens: fixed hex colors for backgrounds, and the
 * six player colors that RaceColors picks from. It also holds settable labels, radii and icon
 * names. Properties with setters can be reassigned, and later reads everywhere see the new value,
 * while the getter-only colors stay fixed. StartRaceLabel and GoLabel are read from the localized
 * resources once, when the class is first used, so a later culture change does not update them.
 */
using Xamarin.Forms;

namespace SELDETO.Race
{
    public static class RaceStyles
    {
        public static Color BackgroundColor { get; set; } = Color.FromHex("#354458");
        public static Color LaneBackgroundColor { get; } = Color.FromHex("#49596C");
        public static Color CountdownBackgroundColor { get; } = Color.White;

        public static Color CountdownTextColor { get; } = Color.FromHex("#00A48B");

        public static Color StartButtonColor { get; } = Color.FromHex("#00A48B");

        public static Color DialogBackgroundColor { get; } = Color.FromHex("#57667A");

        public static Color ResultHintBackgroundColor { get; } = Color.White;

        public static Color PodiumBackgroundColor { get; } = Color.FromHex("#f6f6f6");

        public static Color PinkPlayerColor { get; } = Color.FromHex("#F9009A");
        public static Color BluePlayerColor { get; } = Color.FromHex("#009AF9");
        public static Color OrangePlayerColor { get; } = Color.FromHex("#FF9100");
        public static Color PurplePlayerColor { get; } = Color.FromHex("#A344FD");
        public static Color RedPlayerColor { get; } = Color.FromHex("#F9001E");
        public static Color GreenPlayerColor { get; } = Color.FromHex("#00CE58");

        public static string StartRaceLabel { get; set; } = Translation.Localization.Start;
        /// <summary>
        /// Phones get the smaller radius, 37, and every other idiom gets 75. The idiom is checked
        /// once, at type initialization.
        /// </summary>
        public static int StartRaceRadius { get; set; } = (Device.Idiom == TargetIdiom.Phone) ? 37 : 75;
        public static string GoLabel { get; set; } = Translation.Localization.Go;

        public static string HomeButtonImage { get; set; } = "home";

        public static int StopButtonRadius { get; set; } = 20;

        public static FontAttributes RacePlayerIdFontAttribe { get; set; } = FontAttributes.None;

        public static int RaceAgainButtonCornerRadius { get; set; } = 25;
    }
}
