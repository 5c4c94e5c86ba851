// DFU-library stand-in for the Java DFU library (package no.obnodor.android.dfu) that Zalrevel.Xamarin.Dfu.Android
// and NO.Obnodor.Android bind: the classes the app calls, under the C# names of its bindings (the first maps the
// package to Zalrevel.Xamarin.Dfu.Android, the second to NO.Obnodor.Android.Dfu). Start updates the simulated
// manikin at the initiator's address with the image SetZip names (the device stand-in takes the version from the
// image's name): it reports to the registered progress listeners, on the UI thread, the states the library reports,
// and an error when the manikin goes away or the phone's Bluetooth is switched off.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Bluetooth;
using Android.Content;
using Android.OS;
using Android.Runtime;

namespace Zalrevel.Xamarin.Dfu.Android
{
    public interface IDfuLogListener : IJavaObject
    {
        void OnLogEvent(string deviceAddress, int level, string message);
    }

    // The library's empty progress listener, for subclasses to override the callbacks they need.
    public abstract class DfuProgressListenerAdapter : Java.Lang.Object, NO.Obnodor.Android.Dfu.IDfuProgressListener
    {
        public virtual void OnDeviceConnecting(string deviceAddress) { }
        public virtual void OnDeviceConnected(string deviceAddress) { }
        public virtual void OnDfuProcessStarting(string deviceAddress) { }
        public virtual void OnDfuProcessStarted(string deviceAddress) { }
        public virtual void OnEnablingDfuMode(string deviceAddress) { }
        public virtual void OnProgressChanged(string deviceAddress, int percent, float speed, float avgSpeed, int currentPart, int partsTotal) { }
        public virtual void OnFirmwareValidating(string deviceAddress) { }
        public virtual void OnDeviceDisconnecting(string deviceAddress) { }
        public virtual void OnDeviceDisconnected(string deviceAddress) { }
        public virtual void OnDfuCompleted(string deviceAddress) { }
        public virtual void OnDfuAborted(string deviceAddress) { }
        public virtual void OnError(string deviceAddress, int error, int errorType, string message) { }
    }

    public static class DfuServiceListenerHelper
    {
        internal static readonly List<NO.Obnodor.Android.Dfu.IDfuProgressListener> ProgressListeners = new List<NO.Obnodor.Android.Dfu.IDfuProgressListener>();
        internal static readonly List<IDfuLogListener> LogListeners = new List<IDfuLogListener>();

        /// <summary>
        /// The context is ignored, and the listener goes into a static list that the simulated
        /// update reads, whereas the library registers a local broadcast receiver. A listener
        /// registered twice here gets each report twice.
        /// </summary>
        public static void RegisterProgressListener(Context context, NO.Obnodor.Android.Dfu.IDfuProgressListener listener) => ProgressListeners.Add(listener);
        public static void UnregisterProgressListener(Context context, NO.Obnodor.Android.Dfu.IDfuProgressListener listener) => ProgressListeners.Remove(listener);
        public static void RegisterLogListener(Context context, IDfuLogListener listener) => LogListeners.Add(listener);
        public static void UnregisterLogListener(Context context, IDfuLogListener listener) => LogListeners.Remove(listener);
    }

    /// <summary>
    /// Pause and Resume only set a flag that the simulated update checks between its steps, whereas
    /// the library's controller sends them to the running DFU service.
    /// </summary>
    public class DfuServiceController : Java.Lang.Object
    {
        public bool IsPaused { get; private set; }
        public void Pause() => IsPaused = true;
        public void Resume() => IsPaused = false;
    }

    public class DfuServiceInitiator : Java.Lang.Object
    {
        public DfuServiceInitiator(string deviceAddress) { DeviceAddress = deviceAddress; }
        protected DfuServiceInitiator(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public string DeviceAddress { get; }
        public int ZipResourceId { get; private set; }
        public string ZipPath { get; private set; }
        public bool PacketsReceiptNotificationsEnabled { get; private set; }
        public int PacketsReceiptNotificationsValue { get; private set; }
        public bool UnsafeExperimentalButtonlessServiceInSecureDfuEnabled { get; private set; }

        public DfuServiceInitiator SetZip(int rawResId) { ZipResourceId = rawResId; ZipPath = null; return this; }
        public DfuServiceInitiator SetZip(string path) { ZipPath = path; ZipResourceId = 0; return this; }
        /// <summary>
        /// These settings are only stored: the simulated update never reads them, whereas the
        /// library uses them while it transfers the image.
        /// </summary>
        public DfuServiceInitiator SetPacketsReceiptNotificationsEnabled(bool enabled) { PacketsReceiptNotificationsEnabled = enabled; return this; }
        public DfuServiceInitiator SetPacketsReceiptNotificationsValue(int number) { PacketsReceiptNotificationsValue = number; return this; }
        public DfuServiceInitiator SetUnsafeExperimentalButtonlessServiceInSecureDfuEnabled(bool enable) { UnsafeExperimentalButtonlessServiceInSecureDfuEnabled = enable; return this; }

        // Android 8 wants a notification channel for the service's progress notification; the host shows none.
        public static void CreateDfuNotificationChannel(Context context) { }

        // The library's error codes for a device that went away and an image it cannot open.
        const int ErrorDeviceDisconnected = 4096, ErrorFileNotFound = 4097, ErrorTypeCommunicationState = 1, ErrorTypeOther = 0;
        const int StepMilliseconds = 200;

        /// <summary>
        /// The service class is ignored and no Android service is started, unlike the library.
        /// Instead, a background task plays the update against the simulated manikin in fixed 200
        /// ms steps, and the controller is returned at once.
        /// </summary>
        public DfuServiceController Start(Context context, Java.Lang.Class service)
        {
            var controller = new DfuServiceController();
            string image = null;
            try { image = ZipPath != null ? System.IO.Path.GetFileName(ZipPath) : context.Resources.GetResourceName(ZipResourceId).Split('/')[1]; }
            catch (Exception) { }
            Task.Run(() => Update(image, controller));
            return controller;
        }

        void Report(Action<NO.Obnodor.Android.Dfu.IDfuProgressListener> report)
            => new Handler(Looper.MainLooper).Post(() => { foreach (var listener in DfuServiceListenerHelper.ProgressListeners.ToArray()) report(listener); });

        // One step of the update: it waits while paused, then reports, or fails when the manikin or Bluetooth is gone.
        async Task<bool> Step(SimulatedManikin manikin, DfuServiceController controller, Action<NO.Obnodor.Android.Dfu.IDfuProgressListener> report)
        {
            do await Task.Delay(StepMilliseconds);
            while (controller.IsPaused);
            if (manikin == null || !manikin.IsOn || !BluetoothAdapter.DefaultAdapter.IsEnabled)
            {
                Report(l => l.OnError(DeviceAddress, ErrorDeviceDisconnected, ErrorTypeCommunicationState, "DFU DEVICE DISCONNECTED"));
                return false;
            }
            Report(report);
            return true;
        }

        async Task Update(string image, DfuServiceController controller)
        {
            var address = DeviceAddress;
            var manikin = SimulatedManikins.FindByAddress(address);
            Report(l => l.OnDeviceConnecting(address));
            if (image == null)
            {
                Report(l => l.OnError(address, ErrorFileNotFound, ErrorTypeOther, "File not found"));
                return;
            }
            try
            {
                if (!await Step(manikin, controller, l => l.OnDeviceConnected(address))) return;
                manikin.BeginDfu();
                if (!await Step(manikin, controller, l => l.OnDfuProcessStarting(address))) return;
                if (!manikin.InBootloader)
                {
                    if (!await Step(manikin, controller, l => l.OnEnablingDfuMode(address))) return;
                    manikin.EnterBootloader();
                    if (!await Step(manikin, controller, l => l.OnDeviceConnecting(address)) || !await Step(manikin, controller, l => l.OnDeviceConnected(address))) return;
                }
                if (!await Step(manikin, controller, l => l.OnDfuProcessStarted(address))) return;
                for (var percent = 10; percent <= 100; percent += 10)
                {
                    var sent = percent;
                    // Progress always arrives in 10 percent steps, with speed and average speed 0
                    // and part 1 of 1, whereas the library reports measured speeds and the image's
                    // real part counts.
                    if (!await Step(manikin, controller, l => l.OnProgressChanged(address, sent, 0, 0, 1, 1))) return;
                }
                if (!await Step(manikin, controller, l => l.OnFirmwareValidating(address))) return;
                manikin.Install(image);
                if (!await Step(manikin, controller, l => l.OnDeviceDisconnecting(address))) return;
                manikin.EndDfu();
                Report(l => l.OnDeviceDisconnected(address));
                Report(l => l.OnDfuCompleted(address));
            }
            finally
            {
                manikin?.EndDfu();
            }
        }
    }
}

namespace NO.Obnodor.Android.Dfu
{
    public interface IDfuProgressListener : IJavaObject
    {
        void OnDeviceConnecting(string deviceAddress);
        void OnDeviceConnected(string deviceAddress);
        void OnDfuProcessStarting(string deviceAddress);
        void OnDfuProcessStarted(string deviceAddress);
        void OnEnablingDfuMode(string deviceAddress);
        void OnProgressChanged(string deviceAddress, int percent, float speed, float avgSpeed, int currentPart, int partsTotal);
        void OnFirmwareValidating(string deviceAddress);
        void OnDeviceDisconnecting(string deviceAddress);
        void OnDeviceDisconnected(string deviceAddress);
        void OnDfuCompleted(string deviceAddress);
        void OnDfuAborted(string deviceAddress);
        void OnError(string deviceAddress, int error, int errorType, string message);
    }

    // The event arguments of the listener's callbacks, as the binding generates them.
    public class DfuAddressEventArgs : EventArgs
    {
        public DfuAddressEventArgs(string deviceAddress) { DeviceAddress = deviceAddress; }
        public string DeviceAddress { get; }
    }

    public class DeviceConnectedEventArgs : DfuAddressEventArgs { public DeviceConnectedEventArgs(string deviceAddress) : base(deviceAddress) { } }
    public class DeviceConnectingEventArgs : DfuAddressEventArgs { public DeviceConnectingEventArgs(string deviceAddress) : base(deviceAddress) { } }
    public class DeviceDisconnectedEventArgs : DfuAddressEventArgs { public DeviceDisconnectedEventArgs(string deviceAddress) : base(deviceAddress) { } }
    public class DeviceDisconnectingEventArgs : DfuAddressEventArgs { public DeviceDisconnectingEventArgs(string deviceAddress) : base(deviceAddress) { } }
    public class DfuAbortedEventArgs : DfuAddressEventArgs { public DfuAbortedEventArgs(string deviceAddress) : base(deviceAddress) { } }
    public class DfuCompletedEventArgs : DfuAddressEventArgs { public DfuCompletedEventArgs(string deviceAddress) : base(deviceAddress) { } }
    public class DfuProcessStartedEventArgs : DfuAddressEventArgs { public DfuProcessStartedEventArgs(string deviceAddress) : base(deviceAddress) { } }
    public class DfuProcessStartingEventArgs : DfuAddressEventArgs { public DfuProcessStartingEventArgs(string deviceAddress) : base(deviceAddress) { } }
    public class EnablingDfuModeEventArgs : DfuAddressEventArgs { public EnablingDfuModeEventArgs(string deviceAddress) : base(deviceAddress) { } }
    public class FirmwareValidatingEventArgs : DfuAddressEventArgs { public FirmwareValidatingEventArgs(string deviceAddress) : base(deviceAddress) { } }

    public class ErrorEventArgs : DfuAddressEventArgs
    {
        public ErrorEventArgs(string deviceAddress, int error, int errorType, string message) : base(deviceAddress) { Error = error; ErrorType = errorType; Message = message; }
        public int Error { get; }
        public int ErrorType { get; }
        public string Message { get; }
    }

    public class ProgressChangedEventArgs : DfuAddressEventArgs
    {
        public ProgressChangedEventArgs(string deviceAddress, int percent, float speed, float avgSpeed, int currentPart, int partsTotal) : base(deviceAddress)
        {
            Percent = percent; Speed = speed; AvgSpeed = avgSpeed; CurrentPart = currentPart; PartsTotal = partsTotal;
        }
        public int Percent { get; }
        public float Speed { get; }
        public float AvgSpeed { get; }
        public int CurrentPart { get; }
        public int PartsTotal { get; }
    }
}

namespace NO.Obnodor.Android.Dfu.Internal.Scanner
{
    public interface IBootloaderScanner : IJavaObject
    {
        // The address the device advertises in bootloader mode, or null when it is not found.
        string SearchFor(string deviceAddress);
    }
}

namespace NO.Obnodor.Android.Dfu.Internal.Manifest
{
    // One firmware part of a DFU zip's manifest.
    public class FileInfo : Java.Lang.Object
    {
        protected FileInfo(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}
