/*
 * Base activity with shared UI helpers. It shows dialog fragments on the UI thread, but only while
 * the activity is flagged Running and is not finishing. It runs the storage and location
 * permission check and shows a localized message when that fails. It also forwards permission
 * results to the permissions plugin. Running is a plain flag that callers set; nothing here
 * changes it.
 */
using System;
using System.Threading.Tasks;
using Android.Content.PM;
using Android.Runtime;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using Plugin.Permissions;
using SELDETO.Droid.Common.Fragments;
using SELDETOTranslation.AppResources;
using Zalrevel.PCL.Common.Helpers;

namespace SELDETO.Droid.Common
{
    public class BaseActionBarActivity : AppCompatActivity
    {
        /// <summary>
        /// Runs once, before the first instance of this or any derived activity is created, so
        /// vector drawables from resources are enabled for all of them.
        /// </summary>
        static BaseActionBarActivity()
        {
            AppCompatDelegate.CompatVectorFromResourcesEnabled = true;
        }

        public bool Running { get; set; }

        public BaseActionBarActivity()
        {
        }

        protected BaseActionBarActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
        
        /// <summary>
        /// The dialog is returned at once, whether or not it was shown. Showing is queued to the UI
        /// thread, so the fragment may not be attached yet when the caller gets it back. The dialog
        /// is always made non-cancelable here. Exceptions from the transaction are logged and not
        /// passed on.
        /// </summary>
        public T ShowNotification<T>(T dialogFragment) where T : DialogFragment
        {
            if (!IsFinishing && Running)
            {
                RunOnUiThread(() =>
                {
                    try
                    {
                        var ft = SupportFragmentManager.BeginTransaction();
                        dialogFragment.Cancelable = false;
                        dialogFragment.Show(ft, "dialog fragment");
                    }
                    catch (System.Exception ex)
                    {
                        Log.Error(ex.Message, ex, "DIALOGEERROR01");
                    }
                });
            }

            return dialogFragment;
        }

        /// <summary>
        /// Returns false after queuing the message dialog. Since ShowNotification skips a
        /// non-running activity, the message may not appear while the result is still false.
        /// </summary>
        public async Task<bool> AskPermissionsAndShowErrorIfNotGiven()
        {
            var permissionsOk = await PermissionChecker.CheckPermissionsAndAskIfMissing();
            if (!permissionsOk)
            {
                ErrorHandling.ShowMessage(Localization.MissingPermissions, Localization.LocationPermissions, this);
                return false;
            }

            return true;
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            // The permissions plugin learns the user's answer only through this call, so its
            // pending permission requests depend on it.
            PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
    }
}
