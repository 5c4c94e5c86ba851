/*
 * Shows a connected-info fragment in a portrait-only screen whose toolbar back arrow behaves like
 * the system back button. Any failure during creation is rethrown as a ZalrevelException carrying
 * a fixed error code.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Java.Interop;
using Zalrevel.Common.PCL;
using SELDETO.Droid.Fragments;

namespace SELDETO.Droid
{
    /// <summary>
    /// NoHistory removes this activity from the back stack once the user leaves it, and orientation
    /// or keyboard changes do not recreate it.
    /// </summary>
    [Activity(Theme = "@style/Theme.Zalrevel", NoHistory = true, ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.Keyboard)]
    public class ConnectedInfoActivity : BaseActionBarActivity, View.IOnClickListener
    {
        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                base.OnCreate(bundle);
                // Commit only schedules the transaction, so fragment_container already exists from
                // SetContentView below by the time the fragment is attached.
                SupportFragmentManager.BeginTransaction().Add(Resource.Id.fragment_container, new ConnectedInfoFragment()).Commit();

                SetContentView(Resource.Layout.activity_main_new);
                CreateToolbar();
                EnableToolbarBackButton();

                // Passing this routes the toolbar navigation tap to OnClick.
                Toolbar.SetNavigationOnClickListener(this);

            }
            catch (Exception e)
            {
                // The original exception is kept as the inner exception.
                throw new ZalrevelException("There was a problem creating connected info activity", e, "AT6120509");
            }
        }

        public void OnClick(View v)
        {
            OnBackPressed();
        }
    }
}
