/*
 * Turns each firmware-update callback the listener receives into a .NET event. State callbacks
 * raise DfuStateChanged with a DfuState value and the device address, OnError raises DfuFailed,
 * and OnProgressChanged raises DfuProgressChanged with the transfer figures. Every override calls
 * the base implementation first, then raises its event, then writes a debug log line. Events are
 * raised with the null-conditional operator, so a callback with no subscribers only logs. The
 * class keeps no state of its own and is registered through DfuServiceListenerHelper.
 */
using System;
using Android.Content;
using Zalrevel.Droid.Common.DFU;
using Zalrevel.PCL.Common.Helpers;
using Zalrevel.Xamarin.Dfu.Android;

namespace Zalrevel.Droid.Common.Dfu
{
    class DfuProgressListener: DfuProgressListenerAdapter
    {
        /// <summary>
        /// Carries percent, speeds and part counts exactly as the callback received them, with no
        /// range checks or rounding.
        /// </summary>
        public event EventHandler<DfuProgress> DfuProgressChanged;
        /// <summary>
        /// Raised only from OnError, and errors never also raise DfuStateChanged, so a subscriber
        /// that watches only state changes sees nothing when an update fails.
        /// </summary>
        public event EventHandler<DfuError> DfuFailed;
        /// <summary>
        /// Every state callback raises this event with the DfuState member whose name matches the
        /// callback, for example OnDeviceConnecting gives DeviceConnecting.
        /// </summary>
        public event EventHandler<DfuStateChange> DfuStateChanged;

        
        public override void OnFirmwareValidating(string deviceAddress)
        {
            base.OnFirmwareValidating(deviceAddress);
            // The event is raised before logging, so a subscriber that throws stops the log line
            // for this callback from being written.
            DfuStateChanged?.Invoke(this, new DfuStateChange(DfuState.FirmwareValidating, deviceAddress));
            Log.Debug("DfuProgressListener: OnFirmwareValidating:" + deviceAddress, "OnFirmwareValidating");
        }

        public override void OnDfuProcessStarting(string deviceAddress)
        {
            base.OnDfuProcessStarting(deviceAddress);
            DfuStateChanged?.Invoke(this, new DfuStateChange(DfuState.ProcessStarting, deviceAddress));
            Log.Debug("DfuProgressListener: OnDfuProcessStarting:" + deviceAddress, "OnDfuProcessStarting");
        }

        public override void OnDfuProcessStarted(string deviceAddress)
        {
            base.OnDfuProcessStarted(deviceAddress);
            DfuStateChanged?.Invoke(this, new DfuStateChange(DfuState.ProcessStarted, deviceAddress));
            Log.Debug("DfuProgressListener: OnDfuProcessStarted:" + deviceAddress, "OnDfuProcessStarted");
        }

        public override void OnEnablingDfuMode(string deviceAddress)
        {
            base.OnEnablingDfuMode(deviceAddress);
            DfuStateChanged?.Invoke(this, new DfuStateChange(DfuState.EnablingDfuMode, deviceAddress));
            Log.Debug("DfuProgressListener: OnEnablingDfuMode:" + deviceAddress, "OnEnablingDfuMode");
        }

        public override void OnError(string deviceAddress, int error, int errorType, string message)
        {
            base.OnError(deviceAddress, error, errorType, message);
            // error and errorType are passed on as plain integers and are not interpreted here.
            DfuFailed?.Invoke(this, new DfuError(deviceAddress, error, errorType, message));
            Log.Debug("DfuProgressListener: OnError:" + deviceAddress + " : " + error + " : " + errorType + " : " + message, "OnError");
        }

        public override void OnDeviceDisconnected(string deviceAddress)
        {
            base.OnDeviceDisconnected(deviceAddress);
            DfuStateChanged?.Invoke(this, new DfuStateChange(DfuState.DeviceDisconnected, deviceAddress));
            Log.Debug("DfuProgressListener: OnDeviceDisconnected:" + deviceAddress, "OnDeviceDisconnected");
        }

        public override void OnDeviceDisconnecting(string deviceAddress)
        {
            base.OnDeviceDisconnecting(deviceAddress);
            DfuStateChanged?.Invoke(this, new DfuStateChange(DfuState.DeviceDisconnecting, deviceAddress));
            Log.Debug("DfuProgressListener: OnDeviceDisconnecting:" + deviceAddress, "OnDeviceDisconnecting");
        }

        public override void OnDfuAborted(string deviceAddress)
        {
            base.OnDfuAborted(deviceAddress);
            // An abort is reported as a state change with DfuAborted, not through DfuFailed.
            DfuStateChanged?.Invoke(this, new DfuStateChange(DfuState.DfuAborted, deviceAddress));
            Log.Debug("DfuProgressListener: OnDfuAborted:" + deviceAddress, "OnDfuAborted");
        }

        public override void OnDfuCompleted(string deviceAddress)
        {
            base.OnDfuCompleted(deviceAddress);
            DfuStateChanged?.Invoke(this, new DfuStateChange(DfuState.DfuCompleted, deviceAddress));
            Log.Debug("DfuProgressListener: OnDfuCompleted:" + deviceAddress, "OnDfuCompleted");
        }

        public override void OnDeviceConnected(string deviceAddress)
        {
            base.OnDeviceConnected(deviceAddress);
            DfuStateChanged?.Invoke(this, new DfuStateChange(DfuState.DeviceConnected, deviceAddress));
            Log.Debug("DfuProgressListener: OnDeviceConnected:" + deviceAddress, "OnDeviceConnected");
        }

        public override void OnDeviceConnecting(string deviceAddress)
        {
            base.OnDeviceConnecting(deviceAddress);
            DfuStateChanged?.Invoke(this, new DfuStateChange(DfuState.DeviceConnecting, deviceAddress));
            Log.Debug("DfuProgressListener: OnDeviceConnecting:" + deviceAddress, "OnDeviceConnecting");
        }

        public override void OnProgressChanged(string deviceAddress, int percent, float speed, float avgSpeed, int currentPart, int partsTotal)
        {
            base.OnProgressChanged(deviceAddress, percent, speed, avgSpeed, currentPart, partsTotal);
            DfuProgressChanged?.Invoke(this, new DfuProgress(deviceAddress, percent, speed, avgSpeed, currentPart, partsTotal));
            // Values are joined with " : " separators, for example "DfuProgressListener:
            // OnProgressChanged:addr : 50 : 1.5 : 1.2 : 1 : 2". The floats are formatted with the
            // current culture, so the decimal separator can differ between devices.
            Log.Debug("DfuProgressListener: OnProgressChanged:" + deviceAddress + " : " + percent + " : " + speed + " : " + avgSpeed + " : " + currentPart + " : " + partsTotal, "OnProgressChanged");
        }
    }
}
