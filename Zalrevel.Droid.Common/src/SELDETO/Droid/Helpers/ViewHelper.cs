/*
 * Disposes a view's managed wrapper when a non-null view is passed.
 */
using Android.Views;
namespace SELDETO.Droid.Helpers
{
    public class ViewHelper
    {
        public static void CleanUpView(View view)
        {
            if (view != null)
            {
                view.Dispose();
                view = null;
            }
        }
    }
}
