// Stand-in for the Android host: the old Android Support Library names that SELDETO.Droid and the older DFU
// binding use. Each is the AndroidX class of the same job under its Support name, so one fragment
// manager, toolbar and drawer serve both.
using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Android.Support.V4.App
{
    public class Fragment : AndroidX.Fragment.App.Fragment
    {
        public Fragment() { }
    }

    public class DialogFragment : AndroidX.Fragment.App.DialogFragment
    {
        public DialogFragment() { }
    }

    public static class NotificationCompat
    {
        public class Builder : Java.Lang.Object
        {
            public Builder(Context context) { }
        }
    }
}

namespace Android.Support.V4.Widget
{
    public class DrawerLayout : AndroidX.DrawerLayout.Widget.DrawerLayout
    {
        public DrawerLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}

namespace Android.Support.V7.Widget
{
    public class Toolbar : AndroidX.AppCompat.Widget.Toolbar
    {
        public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}

namespace Android.Support.V7.App
{
    public static class AppCompatDelegate
    {
        public static bool CompatVectorFromResourcesEnabled
        {
            get => AndroidX.AppCompat.App.AppCompatDelegate.CompatVectorFromResourcesEnabled;
            set => AndroidX.AppCompat.App.AppCompatDelegate.CompatVectorFromResourcesEnabled = value;
        }
    }

    public class ActionBarDrawerToggle : AndroidX.AppCompat.App.ActionBarDrawerToggle
    {
        public ActionBarDrawerToggle(Activity activity, AndroidX.DrawerLayout.Widget.DrawerLayout drawerLayout, AndroidX.AppCompat.Widget.Toolbar toolbar, int openDrawerContentDescRes, int closeDrawerContentDescRes)
            : base(activity, drawerLayout, toolbar, openDrawerContentDescRes, closeDrawerContentDescRes) { }
    }
}
