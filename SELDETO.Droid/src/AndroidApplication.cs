/*
 * Holds process-wide state for the Android app: the Bluetooth LE adapter, connected manikin
 * collections keyed by Guid, per-manikin guidelines, session flags and application settings that
 * activities read through ApplicationContext. The constructor picks up the shared adapter, hooks
 * global exception logging, reads the package version name and installs default settings, which a
 * later settings load may replace. Disconnect handling looks a manikin up by its device ID,
 * removes it from both the collection dictionary and the guidelines map, then alerts on the given
 * activity's UI thread. The activity lifecycle overrides keep CrossCurrentActivity pointing at
 * whichever activity was most recently created, started or resumed.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using SELDETO.PCL.Helpers;
using SELDETO.Droid.Common;
using Zalrevel.PCL.Bluetooth.BLE;
using SELDETO.PCL.Models;
using SELDETO.Droid.Bluetooth.LE;
using Plugin.CurrentActivity;
using Zalrevel.PCL.Common.Helpers;
using SELDETO.Droid.Multimanikin;
using SELDETO.Droid.Multimanikin.Fragments;
using SELDETO.PCL.DFU;
using SELDETOTranslation.AppResources;
using Settings = SELDETO.PCL.Forms.Common.Settings.Settings;

namespace SELDETO.Droid
{
    /// <summary>
    /// Registers this class as the Android Application, so one instance lives for the process and
    /// its properties act as state shared between activities.
    /// </summary>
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
        /// <summary>
        /// Every assignment is logged, including one that repeats the current value, before the
        /// backing property is updated.
        /// </summary>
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
        /// <summary>
        /// Keyed by the collection's own ID, which lookups by device do not use; it has no
        /// initializer, so the readers below guard against null.
        /// </summary>
        public ConcurrentDictionary<Guid, DeviceCollection> ConnectedDeviceCollections { get; set; }
        public ConcurrentDictionary<Guid, ConnectInitiation> TrackConnectedDeviceCollections { get; set; }
        public List<ICharacteristic> Characteristics { get; set; }
        public bool IsPhone { get; set; }
        public List<SessionEvent> SessionEvents { get; set; }
        public List<DeviceCell> DeviceCells { get; set; }
        public List<Guid> DevicesToNotUpdateNow { get; set; }
        /// <summary>
        /// Keyed by device ID and emptied per manikin in RemoveDisconnectedManikin.
        /// </summary>
        public Dictionary<Guid, SELDETO.Guidelines.Guidelines> ManikinGuidelinesList { get; set; } = new Dictionary<Guid, SELDETO.Guidelines.Guidelines>();
        public bool RaceMode { get; set; }
        public Length SessionLengthForSession { get; set; }
        public bool IsConnecting { get; set; }
        public bool IsEditManikinDialogOpened { get; set; }
        /// <summary>
        /// Keeps the enum's default value until SetLocation sees a non-empty country code.
        /// </summary>
        public Country Country { get; private set; }
        public SaveableSessionEvent saveableSessionEvent { get; set; }

        public AndroidApplication(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
            Adapter = SELDETO.Droid.Bluetooth.LE.Adapter.Current;
            BluetoothHandled = false;
            // Both handlers only log; the Android one leaves Handled untouched, so the runtime's
            // default crash handling still runs.
            AppDomain.CurrentDomain.UnhandledException += HandleExceptions;
            AndroidEnvironment.UnhandledExceptionRaiser += AndroidEnvironmentUnhandledExceptionRaiser;

            var context = ApplicationContext;

            // VersionName of the installed package; CreateMenu shows it in the drawer.
            Version = context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName;

            ApplicationSettings = SettingsHelper.GenerateDefaultSettings();
        }

        public bool Authenticated { get; internal set; }
        public SELDETO.Guidelines.Guidelines Guidelines { get; set; }

        public DeviceCollection ConnectedDeviceFromID(Guid deviceId)
        {
            // Scans the values and matches on Device.ID rather than on the dictionary key; returns
            // null when the dictionary is unassigned or nothing matches.
            return ConnectedDeviceCollections?.Values.FirstOrDefault(x => x.Device?.ID == deviceId);
        }

        public List<DeviceCollection> DeviceCollectionList()
        {
            // Returns a snapshot list, so callers can iterate while devices are added or removed;
            // an unassigned dictionary yields an empty list.
            return ConnectedDeviceCollections?.Values.ToList() ?? new List<DeviceCollection>();
        }

        public void RemoveDisconnectedManikin(Guid deviceId)
        {
            // The dictionary is keyed by the found collection's ID and the guidelines map by the
            // device ID; Dictionary.Remove on a missing key just returns false.
            var deviceCollection = ConnectedDeviceFromID(deviceId);
            if (deviceCollection != null)
                ConnectedDeviceCollections.TryRemove(deviceCollection.ID, out _);
            ManikinGuidelinesList.Remove(deviceId);
        }

        public void ClearDeviceCells()
        {
            DeviceCells?.Clear();
        }

        public void DeviceDisconnected(Activity activity, Guid deviceId)
        {
            // The name has to be read before removal, since the lookup fails afterwards; an
            // unknown device gives a null name, which the interpolated message renders as empty.
            var name = ConnectedDeviceFromID(deviceId)?.DisplayName;
            RemoveDisconnectedManikin(deviceId);
            // Dialogs must be shown from the UI thread, so the builder runs inside RunOnUiThread;
            // the OK button has an empty handler and only closes the alert.
            activity.RunOnUiThread(() => new AlertDialog.Builder(activity)
                .SetTitle(Localization.ManikinDisconnected)
                .SetMessage($"{Localization.ManikinWithName} {name}")
                .SetPositiveButton(Localization.Ok, (sender, args) => { })
                .Show());
        }

        public void GoToHome()
        {
            // ClearTask with NewTask starts MainActivity as the root of a fresh task and discards
            // the existing back stack; NewTask is required when starting from an Application
            // context.
            var intent = new Intent(this, typeof(MainActivity));
            intent.SetFlags(ActivityFlags.ClearTask | ActivityFlags.NewTask);
            StartActivity(intent);
        }

        public async Task UpdateSettingsToManikin(IDevice device)
        {
            // The SeldetoDevice wrapper decides whether the manikin supports the 15-compressions
            // mode; the third argument is always false and the remaining values come from Settings
            // and RaceMode.
            await SettingsManager.WriteSettingsToDeviceAsync(device,
                Settings.Use5PreVents,
                Settings.EnableAudio,
                false,
                new SeldetoDevice(device).Supports15CompressionsMode,
                Settings.Use15Compressions,
                RaceMode);
        }

        public async void SetLocation()
        {
            // A null or empty country code leaves Country unchanged; "SG" maps to Singapore and
            // any other code to Other.
            var location = await LocationProvider.GetLocationAsync();
            if (!string.IsNullOrEmpty(location.CountryCode))
                Country = location.CountryCode == "SG" ? Country.Singapore : Country.Other;
        }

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
            // Detaches the Android exception handler and disposes the callback helper if one was
            // assigned, before the base disposal runs.
            AndroidEnvironment.UnhandledExceptionRaiser -= AndroidEnvironmentUnhandledExceptionRaiser;
            CallbackHelper?.Dispose();

            base.Dispose(disposing);
        }

        //activity current
        public override void OnActivityCreated(Activity activity, Bundle savedInstanceState)
        {
            // Created, started and resumed all set the current activity, so callers of
            // CrossCurrentActivity get the foreground one; the paused, stopped and destroyed
            // callbacks leave it unchanged.
            CrossCurrentActivity.Current.Activity = activity;
        }
        public override void OnActivityDestroyed(Activity activity)
        {
        }
        public override void OnActivityPaused(Activity activity)
        {
        }
        public override void OnActivityResumed(Activity activity)
        {
            CrossCurrentActivity.Current.Activity = activity;
        }
        public override void OnActivitySaveInstanceState(Activity activity, Bundle outState)
        {
        }
        public override void OnActivityStarted(Activity activity)
        {
            CrossCurrentActivity.Current.Activity = activity;
        }
        public override void OnActivityStopped(Activity activity)
        {
        }
    }
}
