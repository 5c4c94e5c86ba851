/*
 * Shared colour palette. Three UI colours are assignable fields built from RGB values, and six
 * device colours are get-only properties parsed from hex strings. All are created once when the
 * type initializes.
 */
using Xamarin.Forms;

namespace SELDETO.PCL.Forms.Common
{
    public class SeldetoColors
    {
        public static Color Blue = Color.FromRgb(66, 150, 180);
        public static Color GreyBackground = Color.FromRgb(246, 247, 249);
        public static Color ActiveGrey = Color.FromRgb(115, 115, 115);

        /// <summary>
        /// Get-only properties, so unlike the fields above these colours cannot be reassigned.
        /// </summary>
        public static Color PinkDeviceColor { get; } = Color.FromHex("#F9009A");
        public static Color BlueDeviceColor { get; } = Color.FromHex("#009AF9");
        public static Color OrangeDeviceColor { get; } = Color.FromHex("#FF9100");
        public static Color PurpleDeviceColor { get; } = Color.FromHex("#A344FD");
        public static Color RedDeviceColor { get; } = Color.FromHex("#F9001E");
        public static Color GreenDeviceColor { get; } = Color.FromHex("#00CE58");
    }
}
