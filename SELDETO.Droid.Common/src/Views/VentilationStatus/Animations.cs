/*
 * Slides an ImageView left over 400 ms, optionally fading it out, through one shared animator
 * builder.
 */
using Android.Views;
using Android.Widget;

namespace SELDETO.Droid.Common.Views.VentilationStatus
{
    public class Animations
    {
        private const int Duration = 400;

        public static void SlideLeftAndHide(ImageView bar, float length)
        {
            // Alpha chained onto the same animator makes the fade run alongside the slide.
            SlideLeftAnimator(bar, length).Alpha(0f);
        }

        public static void SlideLeft(ImageView bar, float length)
        {
            SlideLeftAnimator(bar, length);
        }

        private static ViewPropertyAnimator SlideLeftAnimator(ImageView bar, float length)
        {
            // Target translation is current x minus length plus 2, e.g. x 100, length 50 gives 52.
            return bar.Animate().TranslationX(bar.GetX() - 1 * length + 2).SetDuration(Duration);
        }
    }
}
