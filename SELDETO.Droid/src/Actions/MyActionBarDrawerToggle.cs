using Android.App;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;

namespace SELDETO.Droid.Actions
{
    public class MyActionBarDrawerToggle : ActionBarDrawerToggle
    {
        readonly Activity _activity;

        //inherit the base class
        public MyActionBarDrawerToggle(Activity activity, DrawerLayout drawerLayout, Toolbar toolbar, int openDrawerContentDescRes, int closeDrawerContentDescRes) :
            base(activity, drawerLayout, toolbar, openDrawerContentDescRes, closeDrawerContentDescRes)
        {
            _activity = activity;
        }
        //close the menu drawer and invalidate the options menu
        public override void OnDrawerClosed(View drawerView)
        {
            _activity.InvalidateOptionsMenu();
        }

        //open the menu drawer and invalidate the options menu
        public override void OnDrawerOpened(View drawerView)
        {
            _activity.InvalidateOptionsMenu();
        }

        //move the menu drawer
        public override void OnDrawerSlide(View drawerView, float slideOffset)
        {
            base.OnDrawerSlide(drawerView, slideOffset);
        }
    }
}
