/*
 * Runs fragment transactions on one FragmentActivity's support fragment manager: it replaces or
 * adds a fragment in a container view and pops the back stack. Transactions are skipped once the
 * activity is finishing. Only ReplaceFragment catches errors, and it logs them with its arguments
 * instead of letting them propagate.
 */
using System;
using System.Collections.Generic;
using AndroidX.Fragment.App;
using Zalrevel.PCL.Common.Helpers;

namespace SELDETO.Droid.Helpers
{
    public class FragmentHelper
    {
        private readonly FragmentActivity _masterActivity;

        public FragmentHelper(FragmentActivity masterActivity)
        {
            this._masterActivity = masterActivity;
        }

        /// <summary>
        /// newFragment must be an AndroidX Fragment, because any other type fails the cast and
        /// lands in the catch below; fragmentToBeReplaced is the id of the container view.
        /// </summary>
        public void ReplaceFragment(object newFragment, int fragmentToBeReplaced, bool addToBackStack)
        {
            try
            {
                if (newFragment != null && !_masterActivity.IsFinishing)
                {
                    using (var transaction = _masterActivity.SupportFragmentManager.BeginTransaction())
                    {
                        transaction.Replace(fragmentToBeReplaced, (Fragment)newFragment);
                        transaction.SetTransition(FragmentTransaction.TransitNone);
                        if (addToBackStack)
                        {
                            transaction.AddToBackStack(null);
                        }

                        transaction.Commit();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("There was a problem navigating to the new fragment", ex, "AT909291224",
                    new Dictionary<string, string>
                    {
                        {"AddToBackStack", addToBackStack.ToString()},
                        {"FragmentToBeReplaced", fragmentToBeReplaced.ToString()},
                        {"NewFragment", (newFragment as Fragment)?.Activity?.LocalClassName},
                    });
            }
        }

        public void PopBackStack()
        {
            // A null name with the inclusive flag pops every entry and clears the whole back
            // stack; the pop is queued and runs asynchronously.
            _masterActivity.SupportFragmentManager.PopBackStack(null,
                FragmentManager.PopBackStackInclusive);
        }

        public void PopBackStackImmediate()
        {
            // Pops only the top entry, synchronously, and discards the flag that says whether
            // anything was popped.
            _masterActivity.SupportFragmentManager.PopBackStackImmediate();
        }

        public void AddFragment(object newFragment, int fragmentToBeReplaced, bool addToBackStack)
        {
            if (!_masterActivity.IsFinishing)
            {
                var transaction = _masterActivity.SupportFragmentManager.BeginTransaction();
                // Add stacks the fragment over whatever the container already holds and removes
                // nothing; here a non-Fragment argument throws to the caller.
                transaction.Add(fragmentToBeReplaced, (Fragment)newFragment);
                transaction.SetTransition(FragmentTransaction.TransitFragmentFade);
                if (addToBackStack)
                {
                    transaction.AddToBackStack("fraggy");
                }

                transaction.Commit();
            }
        }
    }
}
