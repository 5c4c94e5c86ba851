/*
 * Shared base for session fragments. It differs from the detail base only in typing its protected
 * MasterActivity as BaseActionBarActivity, which nothing here assigns.
 */
using System;
using AndroidX.Fragment.App;
using Android.Runtime;
using Android.Util;
using Java.Lang;

namespace SELDETO.Droid.Multimanikin.Fragments
{
    public class BaseSessionFragment: Fragment
    {
        #region fields
        /// <summary>
        /// The master session activity currently active.
        /// </summary>
        protected BaseActionBarActivity MasterActivity;
        #endregion

        #region constructors
        /// <summary>
        /// Lets the runtime binding wrap an existing Java-side instance.
        /// </summary>
        protected BaseSessionFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected BaseSessionFragment()
        {
        }
        #endregion
    }
}
