// Stand-in for the Android host: Android.Bluetooth and Android.Bluetooth.LE. The radio finds the simulated
// manikins (the device stand-in, SimulatedManikin.cs): a scan reports those that advertise, a few times a
// second on the UI thread, and each is a BluetoothDevice whose ConnectGatt hands out its BluetoothGatt. The
// radio can be switched off and on, with the state-change broadcast Android sends.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Java.Util;

namespace Android.Bluetooth
{
    public enum State { Off = 10, TurningOn = 11, On = 12, TurningOff = 13, Connected = 2 }
    public enum ProfileState { Disconnected = 0, Connecting = 1, Connected = 2, Disconnecting = 3 }
    public enum ProfileType { Gatt = 7 }
    public enum Bond { None = 10, Bonding = 11, Bonded = 12 }
    public enum BluetoothTransports { Le = 2 }
    public enum GattWriteType { Default = 2 }
    public enum GattFormat { Uint8 = 17, Uint16 = 18, Uint32 = 20, Sint8 = 33, Sint16 = 34, Sint32 = 36, Float = 52, Sfloat = 50 }

    [Flags]
    public enum GattProperty { Broadcast = 1, Read = 2, WriteNoResponse = 4, Write = 8, Notify = 16, Indicate = 32, SignedWrite = 64, ExtendedProps = 128 }

    public enum GattStatus
    {
        Success = 0, ReadNotPermitted = 2, WriteNotPermitted = 3, InsufficientAuthentication = 5, RequestNotSupported = 6,
        InvalidOffset = 7, InvalidAttributeLength = 13, InsufficientEncryption = 15, Failure = 257
    }

    public sealed class BluetoothManager : Java.Lang.Object
    {
        internal static readonly BluetoothManager Instance = new BluetoothManager();
        BluetoothManager() { }
        /// <summary>
        /// In this stub the profile is ignored, and every connected manikin is listed for any
        /// profile.
        /// </summary>
        public IList<BluetoothDevice> GetConnectedDevices(ProfileType profile) => SimulatedManikins.All.Where(m => m.IsConnected).Cast<BluetoothDevice>().ToList();
    }

    public sealed class BluetoothAdapter : Java.Lang.Object
    {
        public const string ActionStateChanged = "android.bluetooth.adapter.action.STATE_CHANGED";
        public const string ActionRequestEnable = "android.bluetooth.adapter.action.REQUEST_ENABLE";
        public const string ExtraState = "android.bluetooth.adapter.extra.STATE";
        readonly List<ILeScanCallback> leScans = new List<ILeScanCallback>();
        readonly Timer advertisements;

        BluetoothAdapter()
        {
            BluetoothLeScanner = new Android.Bluetooth.LE.BluetoothLeScanner(this);
            advertisements = new Timer(_ => DeliverAdvertisements(), null, 300, 300);
        }

        public static BluetoothAdapter DefaultAdapter { get; } = new BluetoothAdapter();

        public State State { get; private set; } = State.On;
        public bool IsEnabled => State == State.On;
        /// <summary>
        /// True here while any LE scan runs; on Android IsDiscovering reports only classic device
        /// discovery, not LE scans.
        /// </summary>
        public bool IsDiscovering => leScans.Count > 0 || BluetoothLeScanner.Scanning;
        public Android.Bluetooth.LE.BluetoothLeScanner BluetoothLeScanner { get; }

        public bool StartLeScan(ILeScanCallback callback) { if (!IsEnabled) return false; lock (leScans) leScans.Add(callback); return true; }
        public void StopLeScan(ILeScanCallback callback) { lock (leScans) leScans.Remove(callback); }

        /// <summary>Switches the radio off, as the system's Bluetooth toggle does: scans stop and every link drops.</summary>
        public bool Disable()
        {
            if (State != State.On) return false;
            SetState(State.TurningOff);
            lock (leScans) leScans.Clear();
            BluetoothLeScanner.StopAll();
            foreach (var manikin in SimulatedManikins.All)
                manikin.DropLinks(SimulatedManikin.LocalHostTerminated);
            SetState(State.Off);
            return true;
        }

        public bool Enable()
        {
            if (State != State.Off) return false;
            // In this stub the radio turns on at once, and each state is broadcast in turn before
            // the call returns; Android changes state asynchronously and broadcasts later.
            SetState(State.TurningOn);
            SetState(State.On);
            return true;
        }

        void SetState(State state)
        {
            State = state;
            HostScreen.SendBroadcast(new Intent(ActionStateChanged).PutExtra(ExtraState, (int)state));
        }

        // Each advertising manikin is heard by every scan whose filters it matches; results reach the UI thread.
        void DeliverAdvertisements()
        {
            List<ILeScanCallback> legacy;
            lock (leScans) legacy = leScans.ToList();
            var scans = BluetoothLeScanner.Scans;
            if (!IsEnabled || legacy.Count + scans.Count == 0) return;
            foreach (var manikin in SimulatedManikins.All.Where(m => m.IsAdvertising))
            {
                var record = manikin.Advertisement();
                foreach (var (callback, filters) in scans.Where(s => s.filters == null || s.filters.Count == 0 || s.filters.Any(f => f.Matches(SimulatedManikin.ZalrevelManufacturerId, manikin.Name))))
                    Looper.MainLooper.Enqueue(() => callback.OnScanResult(Android.Bluetooth.LE.ScanCallbackType.AllMatches, new Android.Bluetooth.LE.ScanResult(manikin, new Android.Bluetooth.LE.ScanRecord(record, manikin.Name), manikin.Rssi)), 0);
                foreach (var callback in legacy)
                    Looper.MainLooper.Enqueue(() => callback.OnLeScan(manikin, manikin.Rssi, record), 0);
            }
        }

        public interface ILeScanCallback : IJavaObject
        {
            void OnLeScan(BluetoothDevice device, int rssi, byte[] scanRecord);
        }
    }

    public class BluetoothDevice : Java.Lang.Object
    {
        protected BluetoothDevice(string address, string name) { Address = address; Name = name; }
        protected BluetoothDevice(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public string Address { get; }
        public virtual string Name { get; }
        public Bond BondState { get; protected set; } = Bond.None;

        public virtual BluetoothGatt ConnectGatt(Context context, bool autoConnect, BluetoothGattCallback callback, BluetoothTransports transport) => new BluetoothGatt(this, callback);
    }

    // A GATT client. With no device behind it nothing answers: each request reports that it was not sent.
    public class BluetoothGatt : Java.Lang.Object
    {
        protected readonly BluetoothGattCallback Callback;

        protected internal BluetoothGatt(BluetoothDevice device, BluetoothGattCallback callback) { Device = device; Callback = callback; }

        public BluetoothDevice Device { get; }
        public virtual IList<BluetoothGattService> Services => new List<BluetoothGattService>();

        public virtual void Disconnect() { }
        public virtual void Close() { }
        public virtual bool DiscoverServices() => false;
        public virtual bool ReadCharacteristic(BluetoothGattCharacteristic characteristic) => false;
        public virtual bool WriteCharacteristic(BluetoothGattCharacteristic characteristic) => false;
        public virtual bool SetCharacteristicNotification(BluetoothGattCharacteristic characteristic, bool enable) => false;
        public virtual bool WriteDescriptor(BluetoothGattDescriptor descriptor) => false;
        public virtual bool ReadRemoteRssi() => false;

        // Android's hidden cache refresh, which the app reaches through Java reflection.
        protected virtual bool refresh() => true;
    }

    public abstract class BluetoothGattCallback : Java.Lang.Object
    {
        protected BluetoothGattCallback() { }
        protected BluetoothGattCallback(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public virtual void OnConnectionStateChange(BluetoothGatt gatt, [GeneratedEnum] GattStatus status, [GeneratedEnum] ProfileState newState) { }
        public virtual void OnServicesDiscovered(BluetoothGatt gatt, [GeneratedEnum] GattStatus status) { }
        public virtual void OnCharacteristicRead(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, [GeneratedEnum] GattStatus status) { }
        public virtual void OnCharacteristicWrite(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, [GeneratedEnum] GattStatus status) { }
        public virtual void OnCharacteristicChanged(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic) { }
        public virtual void OnDescriptorRead(BluetoothGatt gatt, BluetoothGattDescriptor descriptor, [GeneratedEnum] GattStatus status) { }
        public virtual void OnDescriptorWrite(BluetoothGatt gatt, BluetoothGattDescriptor descriptor, [GeneratedEnum] GattStatus status) { }
        public virtual void OnReadRemoteRssi(BluetoothGatt gatt, int rssi, [GeneratedEnum] GattStatus status) { }
    }

    public class BluetoothGattService : Java.Lang.Object
    {
        public BluetoothGattService(UUID uuid) { Uuid = uuid; }
        public UUID Uuid { get; }
        public IList<BluetoothGattCharacteristic> Characteristics { get; } = new List<BluetoothGattCharacteristic>();
    }

    public class BluetoothGattCharacteristic : Java.Lang.Object
    {
        byte[] value;

        public BluetoothGattCharacteristic(UUID uuid, GattProperty properties) { Uuid = uuid; Properties = properties; }

        public UUID Uuid { get; }
        public GattProperty Properties { get; }
        public GattWriteType WriteType { get; set; } = GattWriteType.Default;
        public IList<BluetoothGattDescriptor> Descriptors { get; } = new List<BluetoothGattDescriptor>();

        public bool AddDescriptor(BluetoothGattDescriptor descriptor) { descriptor.Characteristic = this; Descriptors.Add(descriptor); return true; }

        public byte[] GetValue() => value;
        public bool SetValue(byte[] value) { this.value = value; return true; }

        // Writes an integer in the given format, little-endian, at the offset, as Android does.
        public bool SetValue(int value, GattFormat formatType, int offset)
        {
            // The low hex digit of the format is its byte count. For example, Uint16 = 18 = 0x12
            // gives 2, so the value 0x1234 at offset 1 writes 0x34 then 0x12 at indexes 1 and 2.
            var size = (int)formatType & 0xF;
            // In this stub a value too short for the offset plus the size is grown; Android makes
            // an array only when there is none, and otherwise returns false without writing.
            if (this.value == null || this.value.Length < offset + size) Array.Resize(ref this.value, offset + size);
            for (int i = 0; i < size; i++) this.value[offset + i] = (byte)(value >> (8 * i));
            return true;
        }

    }

    public class BluetoothGattDescriptor : Java.Lang.Object
    {
        public static IList<byte> EnableNotificationValue { get; } = new byte[] { 1, 0 };
        public static IList<byte> EnableIndicationValue { get; } = new byte[] { 2, 0 };
        byte[] value;

        public BluetoothGattDescriptor(UUID uuid) { Uuid = uuid; }
        public UUID Uuid { get; }
        public BluetoothGattCharacteristic Characteristic { get; internal set; }
        public byte[] GetValue() => value;
        public bool SetValue(byte[] value) { this.value = value; return true; }
    }
}

namespace Android.Bluetooth.LE
{
    public enum ScanMode { Balanced = 1 }
    public enum ScanCallbackType { AllMatches = 1 }
    public enum ScanFailure { InternalError = 3 }

    public sealed class BluetoothLeScanner : Java.Lang.Object
    {
        readonly BluetoothAdapter adapter;
        readonly List<(ScanCallback callback, IList<ScanFilter> filters)> scans = new List<(ScanCallback, IList<ScanFilter>)>();
        internal BluetoothLeScanner(BluetoothAdapter adapter) { this.adapter = adapter; }
        internal bool Scanning { get { lock (scans) return scans.Count > 0; } }

        internal List<(ScanCallback callback, IList<ScanFilter> filters)> Scans { get { lock (scans) return scans.ToList(); } }
        internal void StopAll() { lock (scans) scans.Clear(); }

        public void StartScan(IList<ScanFilter> filters, ScanSettings settings, ScanCallback callback)
        {
            // In this stub a scan started with the radio off is dropped silently; Android throws
            // IllegalStateException.
            if (adapter.IsEnabled) lock (scans) scans.Add((callback, filters));
        }
        public void StopScan(ScanCallback callback) { lock (scans) scans.RemoveAll(s => s.callback == callback); }
        public void FlushPendingScanResults(ScanCallback callback) { }
    }

    public abstract class ScanCallback : Java.Lang.Object
    {
        protected ScanCallback() { }
        protected ScanCallback(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public virtual void OnScanResult([GeneratedEnum] ScanCallbackType callbackType, ScanResult result) { }
        public virtual void OnScanFailed([GeneratedEnum] ScanFailure errorCode) { }
    }

    public class ScanResult : Java.Lang.Object
    {
        public ScanResult(BluetoothDevice device, ScanRecord scanRecord, int rssi) { Device = device; ScanRecord = scanRecord; Rssi = rssi; }
        public BluetoothDevice Device { get; }
        public ScanRecord ScanRecord { get; }
        public int Rssi { get; }
    }

    public class ScanRecord : Java.Lang.Object
    {
        readonly byte[] bytes;
        public ScanRecord(byte[] bytes, string deviceName) { this.bytes = bytes; DeviceName = deviceName; }
        public string DeviceName { get; }
        public byte[] GetBytes() => bytes;
    }

    public sealed class ScanSettings : Java.Lang.Object
    {
        ScanSettings(ScanMode mode) { ScanMode = mode; }
        internal ScanMode ScanMode { get; }

        public sealed class Builder : Java.Lang.Object
        {
            ScanMode mode;
            public Builder SetScanMode(ScanMode scanMode) { mode = scanMode; return this; }
            public ScanSettings Build() => new ScanSettings(mode);
        }
    }

    public sealed class ScanFilter : Java.Lang.Object
    {
        ScanFilter(int manufacturerId, string deviceName) { ManufacturerId = manufacturerId; DeviceName = deviceName; }
        internal int ManufacturerId { get; }
        internal string DeviceName { get; }
        internal bool Matches(int manufacturerId, string name) => (ManufacturerId < 0 || ManufacturerId == manufacturerId) && (DeviceName == null || DeviceName == name);

        public sealed class Builder : Java.Lang.Object
        {
            int manufacturerId = -1;
            string name;
            /// <summary>
            /// In this stub only the manufacturer id is kept; Android's filter also matches the
            /// start of the advertised manufacturer data against the given bytes.
            /// </summary>
            public Builder SetManufacturerData(int manufacturerId, byte[] manufacturerData) { this.manufacturerId = manufacturerId; return this; }
            public Builder SetDeviceName(string deviceName) { name = deviceName; return this; }
            public ScanFilter Build() => new ScanFilter(manufacturerId, name);
        }
    }
}
