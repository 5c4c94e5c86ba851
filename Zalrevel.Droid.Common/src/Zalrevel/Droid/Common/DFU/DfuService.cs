/*
 * Android service built on the DFU base service, with debug output off and DfuNotificationActivity
 * as the notification target.
 */
using Android.App;
using Zalrevel.Xamarin.Dfu.Android;

namespace Zalrevel.Droid.Common.Dfu
{
    [ServiceAttribute]
    class DfuService : DfuBaseService
    {
        protected override bool IsDebug => false;

        protected override Java.Lang.Class NotificationTarget => Java.Lang.Class.FromType(typeof(DfuNotificationActivity));
    }
}
