/*
 * Hosts the connection screen. It passes the launching intent's "My_Data" string to a connection
 * fragment, choosing the multi-device or single-device fragment from a settings flag. It then sets
 * up a toolbar whose back arrow goes home, with the side drawer locked shut. Other code can grey
 * out every options-menu item by turning a flag off and forcing the menu to be prepared again.
 */
using Android.App;
using Android.OS;
using Android.Views;
using AndroidX.DrawerLayout.Widget;
using SELDETO.Droid.Multimanikin.Fragments;
using Fragment = AndroidX.Fragment.App.Fragment;
using SeldetoSettings = SELDETO.PCL.Forms.Common.Settings.Settings;


namespace SELDETO.Droid
{
    [Activity(Theme = "@style/Theme.Zalrevel",
        ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait,
        ConfigurationChanges = Android.Content.PM.ConfigChanges.Keyboard | Android.Content.PM.ConfigChanges.Orientation)
    ]
    public class ConnectDetailActivity : BaseActionBarActivity, View.IOnClickListener
    {
        private bool _optionMenuEnabled = true;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.ConnectDetail);

            // Stores the intent extra "My_Data" under the key "Data" in the fragment's arguments.
            // A missing extra is passed on as null.
            var arguments = new Bundle();
            arguments.PutString("Data", Intent.GetStringExtra("My_Data"));
            Fragment fragment = SeldetoSettings.UseMultipleConnectionScreen ? new ConnectFragment() : new SingleConnectFragment();
            fragment.Arguments = arguments;
            SupportFragmentManager.BeginTransaction().Add(Resource.Id.real_tabcontent, fragment).Commit();

            CreateToolbar();
            EnableToolbarBackButton();
            Toolbar.SetNavigationOnClickListener(this);

            MenuLayout.SetDrawerLockMode(DrawerLayout.LockModeLockedClosed);
            SetToolbarButtonVisibility(false);
        }

        public void EnableOptionMenu()
        {
            _optionMenuEnabled = true;
            InvalidateOptionsMenu();
        }

        public void DisableOptionMenu()
        {
            _optionMenuEnabled = false;
            InvalidateOptionsMenu();
        }

        /// <summary>
        /// This runs each time the menu is invalidated, so the current _optionMenuEnabled value
        /// reaches every item, not only when the menu is first built.
        /// </summary>
        public override bool OnPrepareOptionsMenu(IMenu menu)
        {
            for (var i = 0; i < menu.Size(); i++)
                menu.GetItem(i).SetEnabled(_optionMenuEnabled);
            return base.OnPrepareOptionsMenu(menu);
        }

        public void HideConnectionIcon()
        {
            SetToolbarButtonVisibility(false);
        }

        /// <summary>
        /// This activity is registered as the toolbar navigation listener in OnCreate, so tapping
        /// the toolbar back arrow calls GoHome.
        /// </summary>
        public void OnClick(View v)
        {
            GoHome();
        }
    }
}
