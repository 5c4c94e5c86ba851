/*
 * Subclasses the Android BluetoothDevice so the app's adapter can connect to it. ConnectGatt
 * builds a nested Gatt and reports the connection at once. The Gatt answers discovery, reads and
 * writes from the manikin's own service list and Values dictionary, calling the app's callback
 * before it returns. Tests add characteristics with With, connect through ConnectAsync and push
 * values with Notify. Notify needs a prior connection, because it goes through the Gatt that
 * ConnectGatt stores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Bluetooth;
using Android.Content;
using Java.Util;
using SELDETO.Droid.Bluetooth.LE;
using Zalrevel.PCL.Bluetooth.BLE;

namespace SELDETO.Tests.Droid
{
    // A manikin's GATT server as a test plays it on the host's Bluetooth types: it refuses as many requests
    // as it is told to, then answers through the app's BluetoothGattCallback as a GATT does.
    class TestManikin : BluetoothDevice
    {
        /// <summary>
        /// These are the fixed ids the tests use for their one service and characteristic; With
        /// also accepts any others.
        /// </summary>
        public static readonly Guid Service = new Guid("00000100-0000-1000-8000-00805f9b34fb");
        public static readonly Guid Value = new Guid("00000101-0000-1000-8000-00805f9b34fb");
        /// <summary>
        /// Values is keyed by characteristic id only, so the same characteristic id under two
        /// services shares one value.
        /// </summary>
        public readonly Dictionary<Guid, byte[]> Values = new Dictionary<Guid, byte[]>();
        /// <summary>
        /// A request is refused while its attempt number is at or below the matching limit. With
        /// RefuseWrites = 2, attempts 1 and 2 fail and attempt 3 succeeds. Tests reset an attempt
        /// counter to make the next requests be refused.
        /// </summary>
        public int RefuseWrites, RefuseReads, WriteAttempts, ReadAttempts, CacheRefreshes;
        readonly List<BluetoothGattService> services = new List<BluetoothGattService>();
        Gatt gatt;

        public TestManikin(string address = "AA:BB:CC:DD:EE:01") : base(address, "Manikin") { }

        public TestManikin With(Guid service, Guid characteristic, byte[] value)
        {
            // A service is matched by comparing the string forms of the Java UUID and the Guid,
            // and is created the first time a characteristic is added under it.
            var native = services.FirstOrDefault(s => s.Uuid.ToString() == service.ToString());
            if (native == null) services.Add(native = new BluetoothGattService(UUID.FromString(service.ToString())));
            // Each characteristic is made readable and writable. Duplicates are not checked, so
            // adding the same id twice adds a second native characteristic under the service.
            native.Characteristics.Add(new BluetoothGattCharacteristic(UUID.FromString(characteristic.ToString()), GattProperty.Read | GattProperty.Write));
            Values[characteristic] = value;
            return this;
        }

        public override BluetoothGatt ConnectGatt(Context context, bool autoConnect, BluetoothGattCallback callback, BluetoothTransports transport)
        {
            // Only the latest connection's Gatt is kept, and Notify uses it; the connected
            // callback runs before ConnectGatt returns.
            gatt = new Gatt(this, callback);
            callback.OnConnectionStateChange(gatt, GattStatus.Success, ProfileState.Connected);
            return gatt;
        }

        // Connects through the app's adapter, as the connect screens do.
        public Task<IDevice> ConnectAsync(Adapter adapter = null)
        {
            adapter = adapter ?? new Adapter();
            return adapter.ConnectToDeviceAsync(new DiscoveredDevice(this, adapter, -50));
        }

        // The manikin sends a new value of the characteristic, as it does for live CPR data.
        public void Notify(Guid characteristic, byte[] value)
        {
            // First throws if no characteristic with this id was added through With.
            var native = services.SelectMany(s => s.Characteristics).First(c => c.Uuid.ToString() == characteristic.ToString());
            native.SetValue(value);
            gatt.Notify(native);
        }

        class Gatt : BluetoothGatt
        {
            readonly TestManikin manikin;
            public Gatt(TestManikin manikin, BluetoothGattCallback callback) : base(manikin, callback) { this.manikin = manikin; }

            public override IList<BluetoothGattService> Services => manikin.services;
            public override bool DiscoverServices() { Callback.OnServicesDiscovered(this, GattStatus.Success); return true; }

            public override bool WriteCharacteristic(BluetoothGattCharacteristic characteristic)
            {
                // The pre-increment counts refused attempts as well; returning false tells the
                // caller that the request was not started, as a GATT does.
                if (++manikin.WriteAttempts <= manikin.RefuseWrites) return false;
                manikin.Values[Guid.Parse(characteristic.Uuid.ToString())] = characteristic.GetValue();
                Callback.OnCharacteristicWrite(this, characteristic, GattStatus.Success);
                return true;
            }

            public override bool ReadCharacteristic(BluetoothGattCharacteristic characteristic)
            {
                if (++manikin.ReadAttempts <= manikin.RefuseReads) return false;
                characteristic.SetValue(manikin.Values[Guid.Parse(characteristic.Uuid.ToString())]);
                Callback.OnCharacteristicRead(this, characteristic, GattStatus.Success);
                return true;
            }

            public void Notify(BluetoothGattCharacteristic characteristic) => Callback.OnCharacteristicChanged(this, characteristic);

            /// <summary>
            /// Counts every cache refresh the app asks for, which CharacteristicTests checks after
            /// refused writes.
            /// </summary>
            protected override bool refresh() { manikin.CacheRefreshes++; return true; }
        }
    }
}
