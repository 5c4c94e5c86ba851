/*
 * Base application class that registers itself for lifecycle callbacks from every activity in the
 * process, leaving the seven callbacks abstract for a subclass to implement.
 */
using System;
using Android.App;
using Android.OS;
using Android.Runtime;

namespace SELDETO.Droid
{
    public abstract class BaseAndroidApplication : Application, Application.IActivityLifecycleCallbacks
    {
        protected BaseAndroidApplication(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();
            // Registering after base.OnCreate means the subclass's callbacks receive the events of
            // every activity created from this point on.
            RegisterActivityLifecycleCallbacks(this);
        }

        public abstract void OnActivityCreated(Activity activity, Bundle savedInstanceState);
        public abstract void OnActivityDestroyed(Activity activity);
        public abstract void OnActivityPaused(Activity activity);
        public abstract void OnActivityResumed(Activity activity);
        public abstract void OnActivitySaveInstanceState(Activity activity, Bundle outState);
        public abstract void OnActivityStarted(Activity activity);
        public abstract void OnActivityStopped(Activity activity);
    }
}
