/*
 * Refreshes the host activity's options menu whenever the navigation drawer finishes opening or
 * closing. It can also run an optional caller-supplied action once the drawer has opened.
 */
using Android.App;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.DrawerLayout.Widget;
using Android.Views;

namespace SELDETO.Droid.Multimanikin.Resources.Actions
{
    public class MyActionBarDrawerToggle : ActionBarDrawerToggle
    {
        readonly Activity _activity;
        /// <summary>
        /// May be null; the open handler then skips it through the null-conditional call.
        /// </summary>
        System.Action _onDrawerOpened;

        public MyActionBarDrawerToggle(Activity activity, DrawerLayout drawerLayout, Toolbar toolbar, int openDrawerContentDescRes, int closeDrawerContentDescRes, System.Action onDrawerOpened = null) :
            base(activity, drawerLayout, toolbar, openDrawerContentDescRes, closeDrawerContentDescRes)
        {
            this._activity = activity;
            _onDrawerOpened = onDrawerOpened;

        }

        public override void OnDrawerClosed(View drawerView)
        {
            // Asks Android to rebuild the options menu so its items match the closed drawer.
            _activity.InvalidateOptionsMenu();
            base.OnDrawerClosed(drawerView);
        }


        public override void OnDrawerOpened(View drawerView)
        {
            _activity.InvalidateOptionsMenu();
            // Runs after the menu is invalidated and before the base toggle updates its own drawer
            // state.
            _onDrawerOpened?.Invoke();
            base.OnDrawerOpened(drawerView);
        }

        public override void OnDrawerSlide(View drawerView, float slideOffset)
        {
            base.OnDrawerSlide(drawerView, slideOffset);
        }
    }
}
