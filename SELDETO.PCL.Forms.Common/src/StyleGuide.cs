/*
 * Common text, background, footer and overlay colours parsed from hex strings. OverlayBlack is in
 * ARGB form with alpha 0x40, about 25% opacity. Loader uses it behind its spinner.
 */
using Xamarin.Forms;

namespace SELDETO.PCL.Forms.Common
{
    public static class StyleGuide
    {
        public static class Colors
        {
            public static Color Text = Color.FromHex("414141");
            public static Color Background = Color.FromHex("f2f2f2");
            public static Color InactiveText = Color.FromHex("c9c9c9");
            public static Color Footer = Color.FromHex("868686");
            public static Color OverlayBlack = Color.FromHex("#40000000");
        }
    }
}
