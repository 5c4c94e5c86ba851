/*
 * Text sizes and the font family of the Forms pages. A named size is the platform's size for a
 * label, times FontZoomMultiplier, which also scales the pages' margins.
 */
using Xamarin.Forms;

namespace SELDETO.PCL.Forms.Common
{
    public static class Fonts
    {
        public static string Default { get; set; } = "Roboto";

        public static double FontZoomMultiplier { get; set; } = 1;

        public static double GetFontSize(NamedSize size)
        {
            return Device.GetNamedSize(size, typeof(Label)) * FontZoomMultiplier;
        }
    }
}
