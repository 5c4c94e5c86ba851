/*
 * Internal static wrappers that forward registration and removal of progress and log listeners,
 * for a given Android Context, to the library helper of the same name. Progress registration
 * accepts only this project's DfuProgressListener, while log registration takes the library's
 * DfuLogListener directly.
 */
using Android.Content;
using Zalrevel.Xamarin.Dfu.Android;

namespace Zalrevel.Droid.Common.Dfu
{
    class DfuServiceListenerHelper
    {
        internal static void RegisterProgressListener(Context context, DfuProgressListener dfuProgressListener)
        {
            // The global:: qualifier is required because this class has the same name, so an
            // unqualified call would resolve to itself.
            global::Zalrevel.Xamarin.Dfu.Android.DfuServiceListenerHelper.RegisterProgressListener(context, dfuProgressListener);
        }

        internal static void UnregisterProgressListener(Context context, DfuProgressListener dfuProgressListener)
        {
            global::Zalrevel.Xamarin.Dfu.Android.DfuServiceListenerHelper.UnregisterProgressListener(context, dfuProgressListener);
        }

        internal static void RegisterLogListener(Context context, DfuLogListener dfuLogListener)
        {
            global::Zalrevel.Xamarin.Dfu.Android.DfuServiceListenerHelper.RegisterLogListener(context, dfuLogListener);
        }

        internal static void UnregisterLogListener(Context context, DfuLogListener dfuLogListener)
        {
            global::Zalrevel.Xamarin.Dfu.Android.DfuServiceListenerHelper.UnregisterLogListener(context, dfuLogListener);
        }
    }
}
