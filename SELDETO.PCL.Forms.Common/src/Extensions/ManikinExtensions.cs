/*
 * Maps a manikin to one of six device colours by parsing its device name as an integer and taking
 * the remainder after division by six; names that don't parse as an integer get a transparent
 * colour.
 */
using SELDETO.Bluetooth;
using Xamarin.Forms;

namespace SELDETO.PCL.Forms.Common.Extensions
{
    public static class ManikinExtensions
    {
        /// <summary>
        /// Example: name "8" gives 8 % 6 = 2, so blue, and "6" gives 0, so purple. C# remainders
        /// keep the sign of the dividend, so "-7" gives -1 and falls to the Transparent branch.
        /// </summary>
        public static Color GetManikinColor(this IManikin manikin)
        {
            var mod = GetManikinNumberModulo(manikin.DeviceName);
            switch (mod)
            {
                case 1:
                    return SeldetoColors.PinkDeviceColor;
                case 2:
                    return SeldetoColors.BlueDeviceColor;
                case 3:
                    return SeldetoColors.OrangeDeviceColor;
                case 4:
                    return SeldetoColors.GreenDeviceColor;
                case 5:
                    return SeldetoColors.RedDeviceColor;
                case 0:
                    return SeldetoColors.PurpleDeviceColor;
                default:
                    return Color.Transparent;
            }
        }

        private static int GetManikinNumberModulo(string name)
        {
            // match manikin number to color
            if (!int.TryParse(name, out int manikinNum))
            {
                // -1 lies outside 0..5, so the caller's switch sends it to the default branch.
                return -1;
            }

            return manikinNum % 6;
        }
    }
}
