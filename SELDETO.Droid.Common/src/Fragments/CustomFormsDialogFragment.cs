/*
 * Hosts another fragment inside a dialog whose window is transparent and has no title. A caller
 * hands the fragment over with SetCustomFormFragment. When the dialog's view is created, that
 * fragment is added to the dialog's frame container through the child fragment manager. The
 * fragment must therefore be set before the view is created; setting it later has no effect until
 * a view is created again.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;

namespace SELDETO.Droid.Common.Fragments
{
    public class CustomFormsDialogFragment : AndroidX.Fragment.App.DialogFragment
    {
       
        private AndroidX.Fragment.App.Fragment _fragment;

        public CustomFormsDialogFragment()
        {
        }

        public CustomFormsDialogFragment(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            View rootView = inflater.Inflate(Resource.Layout.CustomFormsDialogLayout, container, false);

            rootView.SetBackgroundColor(Android.Graphics.Color.Transparent);

            // The window and root are made transparent so that only the hosted fragment's own
            // background shows.
            if (Dialog != null && Dialog.Window != null)
            {
                Dialog.Window.SetBackgroundDrawable(new Android.Graphics.Drawables.ColorDrawable(Android.Graphics.Color.Transparent));
                Dialog.Window.RequestFeature(WindowFeatures.NoTitle);
            }

            if (_fragment != null)
            {
                // Commit is asynchronous, so the hosted fragment is attached after this method
                // returns.
                ChildFragmentManager.BeginTransaction().Add(Resource.Id.FrameLayoutCustomFormDialog, _fragment).Commit();
            }

            return rootView;
        }

        public void SetCustomFormFragment(AndroidX.Fragment.App.Fragment fragment)
        {
            _fragment = fragment;
        }
    }

}
