/*
 * Shared base for detail fragments. It adds only a protected reference to the hosting
 * ConnectDetailActivity, which nothing here assigns, so it stays null until a derived fragment
 * sets it.
 */
using System;
using AndroidX.Fragment.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.AppCompat.App;
using AndroidX.CardView.Widget;

namespace SELDETO.Droid.Multimanikin.Fragments
{
    public class BaseDetailFragment: Fragment
    {
        #region fields
        /// <summary>
        /// The master session activity currently active.
        /// </summary>
        protected ConnectDetailActivity MasterActivity;
        #endregion

        #region constructors

        /// <summary>
        /// Used by the Android runtime binding to wrap an existing Java instance; the handle and
        /// its ownership pass straight to the Fragment base.
        /// </summary>
        protected BaseDetailFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected BaseDetailFragment()
        {
        }
        #endregion
    }
}
