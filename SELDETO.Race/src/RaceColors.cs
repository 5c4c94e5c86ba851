/*
 * Maps a player to one of six colors and a matching image name, keyed on a number from the
 * player's Name taken modulo 6. Both methods use the same mapping, so a player's score-box color
 * and ambulance image always agree.
 */
using Xamarin.Forms;

namespace SELDETO.Race
{
    public static class RaceColors
    {
        public static Color GetColor(RacePlayer player)
        {
            return (GetDeviceNumber(player.Name) % 6) switch
            {
                1 => RaceStyles.PinkPlayerColor,
                2 => RaceStyles.BluePlayerColor,
                3 => RaceStyles.OrangePlayerColor,
                4 => RaceStyles.GreenPlayerColor,
                5 => RaceStyles.RedPlayerColor,
                0 => RaceStyles.PurplePlayerColor,
                _ => RaceStyles.PinkPlayerColor
            };
        }

        public static string GetImageName(RacePlayer player)
        {
            return (GetDeviceNumber(player.Name) % 6) switch
            {
                1 => "PinkPlayer",
                2 => "BluePlayer",
                3 => "OrangePlayer",
                4 => "GreenPlayer",
                5 => "RedPlayer",
                0 => "PurplePlayer",
                _ => "PinkPlayer"
            };
        }

        private static int GetDeviceNumber(string name)
        {
            // Numeric names map directly: "7" gives 7 % 6 = 1 (pink) and "12" gives 0 (purple).
            // Other names use the string hash. A negative remainder falls to the default pink.
            var isNumber = int.TryParse(name, out var number);
            return isNumber ? number : name.GetHashCode();
        }
    }
}
