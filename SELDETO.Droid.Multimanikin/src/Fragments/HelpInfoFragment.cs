/*
 * Shows the help screen, filling its email text view with the help_emailtext string array joined
 * one entry per line.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace SELDETO.Droid.Multimanikin.Fragments
{
    public class HelpInfoFragment : BaseDetailFragment
    {
        protected HelpInfoFragment() { }
        protected HelpInfoFragment(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.help_info, container, false);
            // A direct cast, so hosting this fragment in any other activity throws
            // InvalidCastException.
            MasterActivity = (ConnectDetailActivity)Activity;
          
            TextView mEmailAddress = view.FindViewById<TextView>(Resource.Id.tvHelpEmail);
            string[] strings = Resources.GetStringArray(Resource.Array.help_emailtext);
            // For example, entries "a" and "b" are displayed as two separate lines.
            mEmailAddress.Text = string.Join("\n", strings);
            return view;
        }
    }
}
