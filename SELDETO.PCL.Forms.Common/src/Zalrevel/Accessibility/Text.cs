/*
 * Sets the size a text is shown at before the platform applies the user's font scale.
 */
using Xamarin.Forms;

namespace Zalrevel.Accessibility
{
    public static class Text
    {
        public static void SetDefaultFontSize(Label label, double size)
        {
            label.FontSize = size;
        }

        public static void SetDefaultFontSize(Span span, double size)
        {
            span.FontSize = size;
        }
    }
}
