/*
 * An activity that finishes as soon as it is created, so launching it leaves no screen of its own
 * open.
 */
using Android.App;
using Android.OS;

namespace Zalrevel.Droid.Common.Dfu
{
    [Activity(Label = "Firmware Update", Theme = "@android:style/Theme.Material.NoActionBar")]
    internal class DfuNotificationActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Finish();
        }
    }
}
