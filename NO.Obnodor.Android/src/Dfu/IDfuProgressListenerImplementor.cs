/*
 * Relays Java progress-listener callbacks to .NET event handlers. Constructing the class creates a
 * Java-side object. Each listener method the library calls wraps its arguments in an event-args
 * object and invokes the matching handler field. Every handler receives the sender object captured
 * at construction, not the listener itself. Handlers are plain public fields that callers set
 * before the listener fires, and a callback whose field is null does nothing. __IsEmpty reports
 * whether any handler is still attached.
 */
using System;
using Android.Runtime;
using NO.Obnodor.Android.Dfu;

namespace NO.Obnodor.Android.Dfu
{
    /// <summary>
    /// Registered under a Java class name so the Java library can call these methods through JNI.
    /// It is sealed and internal, so only code in this assembly can create it.
    /// </summary>
    [global::Android.Runtime.Register ("mono/no/obnodor/android/dfu/DfuProgressListenerImplementor")]
    internal sealed class IDfuProgressListenerImplementor : global::Java.Lang.Object, IDfuProgressListener
    {
        object sender;
        /// <summary>
        /// Creates the Java peer in two steps. StartCreateInstance allocates it with the
        /// no-argument signature, and the base constructor takes ownership of the returned local
        /// reference. FinishCreateInstance then runs the Java constructor on that handle.
        /// </summary>
        public IDfuProgressListenerImplementor(object sender)
            : base(global::Android.Runtime.JNIEnv.StartCreateInstance("mono/no/obnodor/android/dfu/DfuProgressListenerImplementor", "()V"), JniHandleOwnership.TransferLocalRef)
        {
            global::Android.Runtime.JNIEnv.FinishCreateInstance(((global::Java.Lang.Object) this).Handle, "()V");
            this.sender = sender;
        }

        public EventHandler<DeviceConnectedEventArgs> OnDeviceConnectedHandler;
        public void OnDeviceConnected(string p0)
        {
            // The field is copied into a local before the null test, so a handler cleared between
            // the test and the call is still the one invoked and no NullReferenceException occurs.
            // Every other callback repeats this pattern.
            var __h = OnDeviceConnectedHandler;
            if (__h != null)
                __h(sender, new DeviceConnectedEventArgs(p0));
        }

        public EventHandler<DeviceConnectingEventArgs> OnDeviceConnectingHandler;
        public void OnDeviceConnecting(string p0)
        {
            var __h = OnDeviceConnectingHandler;
            if (__h != null)
                __h(sender, new DeviceConnectingEventArgs(p0));
        }

        public EventHandler<DeviceDisconnectedEventArgs> OnDeviceDisconnectedHandler;
        public void OnDeviceDisconnected(string p0)
        {
            var __h = OnDeviceDisconnectedHandler;
            if (__h != null)
                __h(sender, new DeviceDisconnectedEventArgs(p0));
        }

        public EventHandler<DeviceDisconnectingEventArgs> OnDeviceDisconnectingHandler;
        public void OnDeviceDisconnecting(string p0)
        {
            var __h = OnDeviceDisconnectingHandler;
            if (__h != null)
                __h(sender, new DeviceDisconnectingEventArgs(p0));
        }

        public EventHandler<DfuAbortedEventArgs> OnDfuAbortedHandler;
        public void OnDfuAborted(string p0)
        {
            var __h = OnDfuAbortedHandler;
            if (__h != null)
                __h(sender, new DfuAbortedEventArgs(p0));
        }

        public EventHandler<DfuCompletedEventArgs> OnDfuCompletedHandler;
        public void OnDfuCompleted(string p0)
        {
            var __h = OnDfuCompletedHandler;
            if (__h != null)
                __h(sender, new DfuCompletedEventArgs(p0));
        }

        public EventHandler<DfuProcessStartedEventArgs> OnDfuProcessStartedHandler;
        public void OnDfuProcessStarted(string p0)
        {
            var __h = OnDfuProcessStartedHandler;
            if (__h != null)
                __h(sender, new DfuProcessStartedEventArgs(p0));
        }

        public EventHandler<DfuProcessStartingEventArgs> OnDfuProcessStartingHandler;
        public void OnDfuProcessStarting(string p0)
        {
            var __h = OnDfuProcessStartingHandler;
            if (__h != null)
                __h(sender, new DfuProcessStartingEventArgs(p0));
        }

        public EventHandler<EnablingDfuModeEventArgs> OnEnablingDfuModeHandler;
        public void OnEnablingDfuMode(string p0)
        {
            var __h = OnEnablingDfuModeHandler;
            if (__h != null)
                __h(sender, new EnablingDfuModeEventArgs(p0));
        }

        public EventHandler<ErrorEventArgs> OnErrorHandler;
        /// <summary>
        /// The four arguments pass to ErrorEventArgs unchanged and in the same order.
        /// </summary>
        public void OnError(string p0, int p1, int p2, string p3)
        {
            var __h = OnErrorHandler;
            if (__h != null)
                __h(sender, new ErrorEventArgs(p0, p1, p2, p3));
        }

        public EventHandler<FirmwareValidatingEventArgs> OnFirmwareValidatingHandler;
        public void OnFirmwareValidating(string p0)
        {
            var __h = OnFirmwareValidatingHandler;
            if (__h != null)
                __h(sender, new FirmwareValidatingEventArgs(p0));
        }

        public EventHandler<ProgressChangedEventArgs> OnProgressChangedHandler;
        /// <summary>
        /// All six values, two of them floats, go into ProgressChangedEventArgs unchanged and in
        /// order, with no scaling or range check here.
        /// </summary>
        public void OnProgressChanged(string p0, int p1, float p2, float p3, int p4, int p5)
        {
            var __h = OnProgressChangedHandler;
            if (__h != null)
                __h(sender, new ProgressChangedEventArgs(p0, p1, p2, p3, p4, p5));
        }

        /// <summary>
        /// Returns true only when all twelve handler fields are null, so a single attached handler
        /// makes it false. Passing a null value throws, because the first field access dereferences
        /// it.
        /// </summary>
        internal static bool __IsEmpty(IDfuProgressListenerImplementor value)
        {
            return value.OnDeviceConnectedHandler == null && value.OnDeviceConnectingHandler == null && value.OnDeviceDisconnectedHandler == null && value.OnDeviceDisconnectingHandler == null && value.OnDfuAbortedHandler == null && value.OnDfuCompletedHandler == null && value.OnDfuProcessStartedHandler == null && value.OnDfuProcessStartingHandler == null && value.OnEnablingDfuModeHandler == null && value.OnErrorHandler == null && value.OnFirmwareValidatingHandler == null && value.OnProgressChangedHandler == null;
        }
    }
    
}
