/*
 * Turns Android GATT client callbacks into events for shared code. Connection changes build a
 * Device wrapper and raise a connected, disconnected, error or timeout event, and every disconnect
 * ends by refreshing and closing the client. Characteristic reads and writes and descriptor writes
 * pass through GetCallbackParameters, which maps the raw Android status to a shared status code
 * and wraps the characteristic. Notifications and signal-strength reads skip that mapping. The
 * adapter given at construction is passed into every wrapper this class creates.
 */
using System;
using Android.Bluetooth;
using Android.Runtime;
using Java.Lang.Reflect;
using Java.Util;
using Zalrevel.PCL.Bluetooth.BLE;
using Zalrevel.PCL.Common.Helpers;
using BluetoothGatt = Android.Bluetooth.BluetoothGatt;

namespace SELDETO.Droid.Bluetooth.LE
{
    public class GattCallback : BluetoothGattCallback
    {

        /// <summary>
        /// Handed to every Device, DiscoveredDevice and Characteristic built here; it stays null
        /// when the instance comes from the handle constructor.
        /// </summary>
        private readonly Adapter _adapter;

        /// <summary>
        /// Each event starts with an empty handler, so raising it never meets a null delegate, even
        /// before anyone subscribes.
        /// </summary>
        public event EventHandler<DeviceConnectionEventArgs> DeviceConnected = (b, e) => { };

        public event EventHandler<DeviceConnectionEventArgs> DeviceDisconnected = (b, e) => { };

        public event EventHandler<ServicesDiscoveredEventArgs> ServicesDiscovered = (b, e) => { };

        public event EventHandler<CharacteristicReadEventArgs> CharacteristicChanged = (b, e) => { };

        public event EventHandler<CharacteristicReadEventArgs> CharacteristicReadCompleted = (b, e) => { };

        public event EventHandler<DeviceConnectionEventArgs> GattErrorOccured = (b, e) => { };

        public event EventHandler<DeviceConnectionEventArgs> GattConnTimeoutOccured = (b, e) => { };

        public event EventHandler<int> ReadRemoteRssiCompleted = (b, e) => { };

        public event EventHandler<WriteEventArgs> CharacteristicWriteCompleted = (b, e) => { };

        public event EventHandler<WriteEventArgs> DescriptorWriteCompleted = (b, e) => { };

        // Values found in Android.Bluetooth for some strange reason are wrong, so lets define the correct errors here
        // Found the error solution here http://stackoverflow.com/questions/22709144/android-bluetooth-le-connection-error-133
        private readonly int GATT_ERROR = 0x85;
        /// <summary>
        /// Compared against the raw status on a disconnect. A match raises the timeout event
        /// followed by the normal disconnected event, whereas GATT_ERROR replaces the disconnected
        /// event.
        /// </summary>
        private readonly int GATT_CONN_LMP_TIMEOUT = 0x16;

        public GattCallback(Adapter adapter)
        {
            _adapter = adapter;
        }

        /// <summary>
        /// Xamarin's handle constructor wraps an existing Java object and leaves _adapter unset.
        /// </summary>
        public GattCallback(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        public override void OnConnectionStateChange(Android.Bluetooth.BluetoothGatt gatt, [GeneratedEnum] Android.Bluetooth.GattStatus status, [GeneratedEnum] Android.Bluetooth.ProfileState newState)
        {
            // Logged before the null check, so every callback is traced with both the status name
            // and its raw number.
            Log.Debug($"Gatt status: {status} ({(int) status})", nameof(OnConnectionStateChange));

            // A null client returns before the base call and raises no event.
            if (gatt == null)
            {
                return;
            }

            base.OnConnectionStateChange(gatt, status, newState);

            // A fresh wrapper is built on each callback, so handlers get a new Device object every
            // time.
            var device = new Device(gatt.Device, gatt, this, 0, _adapter);

            switch (newState)
            {
                case Android.Bluetooth.ProfileState.Connected:
                    Log.Info("Connected", null, nameof(OnConnectionStateChange));
                    DeviceConnected(this, new DeviceConnectionEventArgs {Device = device, GattStatus = (int) status});
                    break;
                case Android.Bluetooth.ProfileState.Disconnected:
                    Log.Info("Disconnected", null, nameof(OnConnectionStateChange));

                    // Worked cases: status 0x85 raises only GattErrorOccured; 0x16 raises
                    // GattConnTimeoutOccured and then DeviceDisconnected; any other status, such
                    // as 0, raises only DeviceDisconnected. Handlers that watch only
                    // DeviceDisconnected therefore never see a 0x85 disconnect.
                    if ((int) status == GATT_ERROR)
                    {
                        GattErrorOccured(this, new DeviceConnectionEventArgs {Device = device, GattStatus = (int) status});
                    }
                    else
                    {
                        if ((int) status == GATT_CONN_LMP_TIMEOUT)
                        {
                            GattConnTimeoutOccured(this, new DeviceConnectionEventArgs {Device = device, GattStatus = (int) status});
                        }
                       
                        DeviceDisconnected(this, new DeviceConnectionEventArgs {Device = device, GattStatus = (int) status});
                    }

                    try
                    {
                        // Java reflection looks up a method named refresh on the client's runtime
                        // class. Any exception is logged, and the code still goes on to Close.
                        var refresh = gatt.Class.GetMethod("refresh");
                        refresh?.Invoke(gatt);
                    }
                    catch (Exception e)
                    {
                        Log.Error("Failed to refresh device cache", e, "RFRSH01");
                    }

                    // Close runs on every disconnect, whatever the status, and only after the
                    // events and the refresh, so handlers run while the client is still open. Once
                    // it is released, a later connection needs a new client.
                    gatt.Close();

                    break;
                // Transitional states are only logged; no event is raised for them.
                case Android.Bluetooth.ProfileState.Connecting:
                    Log.Info("Connecting", null, nameof(OnConnectionStateChange));
                    break;
                case Android.Bluetooth.ProfileState.Disconnecting:
                    Log.Info("Disconnecting", null, nameof(OnConnectionStateChange));
                    break;
            }
        }

        public override void OnServicesDiscovered(Android.Bluetooth.BluetoothGatt gatt, [GeneratedEnum] Android.Bluetooth.GattStatus status)
        {
            base.OnServicesDiscovered(gatt, status);
            // The sender is the client itself, not this callback. The status is not checked, so
            // the event also fires after a failed discovery. The third argument fills
            // DiscoveredDevice's rssi parameter.
            ServicesDiscovered(gatt, new ServicesDiscoveredEventArgs(new DiscoveredDevice(gatt.Device, _adapter, 9999)));
        }

        /// <summary>
        /// Descriptor reads raise no event.
        /// </summary>
        public override void OnDescriptorRead(Android.Bluetooth.BluetoothGatt gatt, Android.Bluetooth.BluetoothGattDescriptor descriptor, [GeneratedEnum] Android.Bluetooth.GattStatus status)
        {
            base.OnDescriptorRead(gatt, descriptor, status);
        }


        public override void OnDescriptorWrite(Android.Bluetooth.BluetoothGatt gatt, Android.Bluetooth.BluetoothGattDescriptor descriptor, [GeneratedEnum] Android.Bluetooth.GattStatus status)
        {
            base.OnDescriptorWrite(gatt, descriptor, status);
            // The event carries the descriptor's parent characteristic, not the descriptor. It is
            // the only write event here that also gets a Device.
            var writeEvent = GetCallbackParameters<WriteEventArgs>(gatt, descriptor.Characteristic, status);
            writeEvent.Device = new Device(gatt.Device, gatt, this, 0, _adapter);

            DescriptorWriteCompleted?.Invoke(this, writeEvent);
        }

        //used for reads
        public override void OnCharacteristicRead(Android.Bluetooth.BluetoothGatt gatt, Android.Bluetooth.BluetoothGattCharacteristic characteristic, [GeneratedEnum] Android.Bluetooth.GattStatus status)
        {
            base.OnCharacteristicRead(gatt, characteristic, status);
            var readEvent = GetCallbackParameters<CharacteristicReadEventArgs>(gatt, characteristic, status);
            // Read events and characteristic write events leave Device unset; only Characteristic
            // and Status are filled.
            CharacteristicReadCompleted?.Invoke(this, readEvent);
        }

        public override void OnCharacteristicWrite(Android.Bluetooth.BluetoothGatt gatt, Android.Bluetooth.BluetoothGattCharacteristic characteristic, [GeneratedEnum] Android.Bluetooth.GattStatus status)
        {
            base.OnCharacteristicWrite(gatt, characteristic, status);

            var writeEvent = GetCallbackParameters<WriteEventArgs>(gatt, characteristic, status);
            CharacteristicWriteCompleted?.Invoke(this, writeEvent);
        }

        public override void OnReadRemoteRssi(Android.Bluetooth.BluetoothGatt gatt, int rssi, [GeneratedEnum] Android.Bluetooth.GattStatus status)
        {
            base.OnReadRemoteRssi(gatt, rssi, status);
            // The status is ignored, so the value is forwarded even when the read failed.
            ReadRemoteRssiCompleted?.Invoke(this, rssi);
        }

        public override void OnCharacteristicChanged(Android.Bluetooth.BluetoothGatt gatt, Android.Bluetooth.BluetoothGattCharacteristic characteristic)
        {
            // Notifications carry no status, so neither Status nor Device is set here.
            base.OnCharacteristicChanged(gatt, characteristic);

            //since we have a delegate specified for both monodroid and ios lets convert the values to csharp datatypes here
            var readEvent = new CharacteristicReadEventArgs
            {
                Characteristic = new Characteristic(characteristic, gatt, _adapter)
            };

            CharacteristicChanged?.Invoke(this, readEvent);
        }

        /// <summary>
        /// Builds T through Activator.CreateInstance, so T needs a public parameterless
        /// constructor. Every branch wraps the characteristic the same way and only the shared
        /// status differs; codes without a case map to Unknown. Example: a raw 0x89 matches
        /// gattAuthFail and yields AuthFail, and 0x84 yields Busy.
        /// </summary>
        private T GetCallbackParameters<T>(Android.Bluetooth.BluetoothGatt gatt, Android.Bluetooth.BluetoothGattCharacteristic characteristic, [GeneratedEnum] Android.Bluetooth.GattStatus status) where T : BaseEventArgs
        {
            // Raw codes not named in GattStatus here are cast to it so they can serve as case
            // labels beside the named ones.
            const int gattBusy = 0x84;
            const int gattAuthFail = 0x89;

            var eventArgs = (T)Activator.CreateInstance(typeof(T));

            switch (status)
            {
                case (Android.Bluetooth.GattStatus) gattAuthFail:

                    eventArgs.Characteristic = new Characteristic(characteristic, gatt, _adapter);
                    eventArgs.Status = BleConstants.GattCallbackStatus.AuthFail;

                    return eventArgs;
                case (Android.Bluetooth.GattStatus) gattBusy:

                    eventArgs.Characteristic = new Characteristic(characteristic, gatt, _adapter);
                    eventArgs.Status = BleConstants.GattCallbackStatus.Busy;

                    return eventArgs;
                case Android.Bluetooth.GattStatus.InsufficientAuthentication:

                    eventArgs.Characteristic = new Characteristic(characteristic, gatt, _adapter);
                    eventArgs.Status = BleConstants.GattCallbackStatus.InsufficientAuth;

                    return eventArgs;

                case Android.Bluetooth.GattStatus.Failure:
                    eventArgs.Characteristic = new Characteristic(characteristic, gatt, _adapter);
                    eventArgs.Status = BleConstants.GattCallbackStatus.Failure;

                    return eventArgs;
                case Android.Bluetooth.GattStatus.InsufficientEncryption:

                    eventArgs.Characteristic = new Characteristic(characteristic, gatt, _adapter);
                    eventArgs.Status = BleConstants.GattCallbackStatus.InsufficientEncryption;

                    return eventArgs;
                case Android.Bluetooth.GattStatus.InvalidOffset:

                    eventArgs.Characteristic = new Characteristic(characteristic, gatt, _adapter);
                    eventArgs.Status = BleConstants.GattCallbackStatus.InvalidOffset;

                    return eventArgs;
                case Android.Bluetooth.GattStatus.InvalidAttributeLength:

                    eventArgs.Characteristic = new Characteristic(characteristic, gatt, _adapter);
                    eventArgs.Status = BleConstants.GattCallbackStatus.InvalidAttributeLength;

                    return eventArgs;
                case Android.Bluetooth.GattStatus.ReadNotPermitted:

                    eventArgs.Characteristic = new Characteristic(characteristic, gatt, _adapter);
                    eventArgs.Status = BleConstants.GattCallbackStatus.ReadNotPermitted;

                    return eventArgs;
                case Android.Bluetooth.GattStatus.RequestNotSupported:

                    eventArgs.Characteristic = new Characteristic(characteristic, gatt, _adapter);
                    eventArgs.Status = BleConstants.GattCallbackStatus.RequestNotSupported;

                    return eventArgs;
                case Android.Bluetooth.GattStatus.Success:

                    eventArgs.Characteristic = new Characteristic(characteristic, gatt, _adapter);
                    eventArgs.Status = BleConstants.GattCallbackStatus.Success;

                    return eventArgs;
                case Android.Bluetooth.GattStatus.WriteNotPermitted:

                    eventArgs.Characteristic = new Characteristic(characteristic, gatt, _adapter);
                    eventArgs.Status = BleConstants.GattCallbackStatus.WriteNotPermitted;

                    return eventArgs;
                default:
                    eventArgs.Characteristic = new Characteristic(characteristic, gatt, _adapter);
                    eventArgs.Status = BleConstants.GattCallbackStatus.Unknown;

                    return eventArgs;
            }
        }
    }
}
