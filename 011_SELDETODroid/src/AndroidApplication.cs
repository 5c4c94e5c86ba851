using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Runtime;
using SELDETO.PCL.Helpers;
using SELDETO.Droid.Common;
using Zalrevel.PCL.Bluetooth.BLE;
using SELDETO.PCL.Models;
using SELDETO.Droid.Bluetooth.LE;
using Plugin.CurrentActivity;
using Zalrevel.PCL.Common.Helpers;

namespace SELDETO.Droid
{
    [Application(Debuggable = false, Icon = "@drawable/launchIcon")]
    public class AndroidApplication : BaseAndroidApplication
    {
        #region Properties
        public IAdapter Adapter { get; set; }
        public SeldetoCallbackHelper CallbackHelper { get; set; }
        public IService Service { get; set; }
        public bool IsBusy { get; set; }
        public SessionEvent SessionEvent { get; set; }
        public ApplicationSettings ApplicationSettings { get; set; }
        public List<Guid> UpdatingDevices { get; set; } = new List<Guid>();
        public bool BluetoothHandled { get; set; }
        public string Version { get; set; }
        public string FirmwareVersion { get; set; }
        public bool BatteryLevelLow { get; set; }
        public bool GoingToLiveSession { get; set; }
        private bool _sessionStarted { get; set; }
        public bool SessionStarted
        {
            get { return _sessionStarted; }
            set
            {
                if (value)
                {
                    Log.Info("Android Learner - Session Started ", null, "SessionStarted");
                }
                else
                {
                    Log.Info("Android Learner - Session Stopped ", null, "SessionStarted");
                }
                _sessionStarted = value;
            }
        }
        #endregion
        public AndroidApplication(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
            Adapter = SELDETO.Droid.Bluetooth.LE.Adapter.Current;
            BluetoothHandled = false;
            AppDomain.CurrentDomain.UnhandledException += HandleExceptions;
            AndroidEnvironment.UnhandledExceptionRaiser += AndroidEnvironmentUnhandledExceptionRaiser;

            var context = ApplicationContext;

            Version = context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName;

            ApplicationSettings = SettingsHelper.GenerateDefaultSettings();
        }

        public bool Authenticated { get; internal set; }
        public SELDETO.Guidelines.Guidelines Guidelines { get; set; }

        void HandleExceptions(object sender, UnhandledExceptionEventArgs e)
        {
            global::Android.Util.Log.Error("Error not handled", e.ExceptionObject.ToString());
        }

        void AndroidEnvironmentUnhandledExceptionRaiser(object sender, RaiseThrowableEventArgs e)
        {
            global::Android.Util.Log.Error("Crash report error not handled", e.Exception.Message);
        }

        protected override void Dispose(bool disposing)
        {
            AndroidEnvironment.UnhandledExceptionRaiser -= AndroidEnvironmentUnhandledExceptionRaiser;
            CallbackHelper?.Dispose();

            base.Dispose(disposing);
        }

        //activity current
        public void OnActivityCreated(Activity activity, Bundle savedInstanceState)
        {
            CrossCurrentActivity.Current.Activity = activity;
        }
        public void OnActivityDestroyed(Activity activity)
        {
        }
        public void OnActivityPaused(Activity activity)
        {
        }
        public void OnActivityResumed(Activity activity)
        {
            CrossCurrentActivity.Current.Activity = activity;
        }
        public void OnActivitySaveInstanceState(Activity activity, Bundle outState)
        {
        }
        public void OnActivityStarted(Activity activity)
        {
            CrossCurrentActivity.Current.Activity = activity;
        }
        public void OnActivityStopped(Activity activity)
        {
        }
    }
}
