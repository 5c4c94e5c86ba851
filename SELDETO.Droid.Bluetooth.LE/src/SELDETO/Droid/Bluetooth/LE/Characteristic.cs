/*
 * Wraps one native GATT characteristic of a connected device, and sends its reads, writes and
 * notification setup through that device's BluetoothGatt. Every native call is made under a lock
 * held per instance. When Android refuses to start a call, it is retried up to three more times
 * with 100 ms pauses, and the cache is refreshed before the third attempt; most operations then
 * add a 125 ms pause. Results do not come back from these calls but through the adapter's
 * completed events. The Task-returning methods turn those events into awaited results with a
 * one-shot handler filtered by this characteristic's ID and device. The async void methods return to their
 * caller at their first await, so the caller cannot wait for the device operation to finish.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Bluetooth;
using Java.Interop;
using Zalrevel.PCL.Bluetooth.BLE;
using Zalrevel.PCL.BLE;
using Java.Lang;
using Java.Lang.Reflect;
using static Android.Bluetooth.BluetoothGattDescriptor;
using System.Linq;
using SELDETO.Droid.Bluetooth.LE;
using Android.Runtime;
using Zalrevel.PCL.Common.Helpers;

namespace SELDETO.Droid.Bluetooth.LE
{
    public class Characteristic : CharacteristicBase
    {
        /// <summary>
        /// Holds the last mode passed to StartUpdates, which decides whether the
        /// enable-notification or enable-indication value is written.
        /// </summary>
        private BleConstants.CharacteristicNotification _characteristicNotification;
        readonly BluetoothGattCharacteristic _nativeCharacteristic;
        readonly BluetoothGatt _gatt;
        readonly Adapter _adapter;
        /// <summary>
        /// Computed once in the constructor from the GATT device rather than on every DeviceId
        /// access.
        /// </summary>
        private Guid _deviceId;
        /// <summary>
        /// Serializes native GATT calls made through this instance only, because each
        /// Characteristic object has its own lock.
        /// </summary>
        private object _lockObject = new System.Object();
        public override string Uuid => _nativeCharacteristic.Uuid.ToString();

        /// <summary>
        /// Parses the same UUID string that Uuid returns. The completion handlers below compare
        /// events by this value.
        /// </summary>
        public override Guid ID => Guid.Parse(_nativeCharacteristic.Uuid.ToString());

        /// <summary>
        /// Reads the native buffer on each access, so it shows whatever was last set locally or
        /// received from the device.
        /// </summary>
        public override byte[] Value => _nativeCharacteristic.GetValue();

        /// <summary>
        /// The native property bit mask is cast across directly, with no translation of individual
        /// bits.
        /// </summary>
        public override CharacteristicPropertyType Properties => (CharacteristicPropertyType)_nativeCharacteristic.Properties;

        public override IList<IDescriptor> Descriptors
        {
            get
            {
                // Built once on first access and then returned unchanged, so descriptors the
                // native object gains later do not appear.
                if (_descriptors == null)
                {
                    _descriptors = new List<IDescriptor>();
                    foreach (var d in _nativeCharacteristic.Descriptors)
                    {
                        _descriptors.Add(new Descriptor(d));
                    }
                }
                return _descriptors;
            }
        }

        public override object NativeCharacteristic => _nativeCharacteristic;

        public Characteristic(BluetoothGattCharacteristic nativeCharacteristic, BluetoothGatt gatt, Adapter adapter)
        {
            _nativeCharacteristic = nativeCharacteristic;
            _gatt = gatt;
            _adapter = adapter;
            _deviceId = Device.GetGuidFromDevice(_gatt.Device);
        }

        public override Guid DeviceId => _deviceId;

        public override async void Write(byte[] data)
        {
            if (!CanWrite)
            {
                throw new InvalidOperationException("Characteristic does not support WRITE");
            }
            // The default write type asks the device for a response, so Android reports the
            // write's completion.
            _nativeCharacteristic.WriteType = GattWriteType.Default;
            // The bytes are stored on the native object first, because WriteCharacteristic sends
            // whatever value is stored there.
            _nativeCharacteristic.SetValue(data);
            await WriteWithRetries();
            await StartDelay();
        }

        public override async void Write(int message, BleConstants.GattFormat gattFormat, int offset)
        {
             if (!CanWrite)
            {
                throw new InvalidOperationException("Characteristic does not support WRITE");
            }
            var gf = GetGattFormat(gattFormat);
            _nativeCharacteristic.WriteType = GattWriteType.Default;
            // Encodes the number in the format's width starting at byte offset, little-endian. For
            // example, 0x0102 as Uint16 at offset 0 becomes bytes 0x02, 0x01.
            _nativeCharacteristic.SetValue(message, gf, offset);
            await WriteWithRetries();
            await StartDelay();
        }

        /// <summary>
        /// Writes the value of a given Characteristic asynchronously
        /// </summary>
        public override async Task<WriteEventArgs> WriteAsync(byte[] data)
        {
            // Completed by the handler below when the adapter reports a finished write for this
            // characteristic.
            var taskCompletionSource = new TaskCompletionSource<WriteEventArgs>();

            void handler(object sender, WriteEventArgs e)
            {
                // Every characteristic's completions arrive through the same adapter event, so
                // events for other IDs or other devices are ignored.
                if (e.Characteristic.ID != ID || e.Characteristic.DeviceId != DeviceId)
                {
                    return;
                }

                // Unsubscribing before SetResult keeps this handler from running again; a second
                // SetResult on the same source would throw.
                _adapter.CharacteristicWriteCompleted -= handler;
                taskCompletionSource.SetResult(e);
            }

            // The handler is attached before the write starts, so a completion that arrives
            // quickly is not missed.
            _adapter.CharacteristicWriteCompleted += handler;

            // Unlike Write, this leaves WriteType as it was last set.
            _nativeCharacteristic.SetValue(data);
            if (!await WriteWithRetries())
            {
                _adapter.CharacteristicWriteCompleted -= handler;
                taskCompletionSource.TrySetCanceled();
            }

            return await taskCompletionSource.Task;
        }

#pragma warning restore CS0672 // Member overrides obsolete member

        /// <summary>
        /// Makes up to four attempts and returns the last status. For example, if attempts one and
        /// two are refused, it waits 100 ms, refreshes the cache and waits another 100 ms. If
        /// attempt three then succeeds, the method returns true after about 200 ms.
        /// </summary>
        private async Task<bool> WriteWithRetries()
        {
            bool status;
            lock (_lockObject)
            {
                status = _gatt.WriteCharacteristic(_nativeCharacteristic);
            }
            if (status == false)
            {
                // The lock is released during each pause, because C# cannot await inside a lock.
                // Other calls from this instance can therefore run between attempts.
                await Task.Delay(100);
                lock (_lockObject)
                {
                    status = _gatt.WriteCharacteristic(_nativeCharacteristic);
                }
                if (status == false)
                {
                    // The cache refresh runs only once, before the third attempt.
                    refreshDeviceCache(_gatt);
                    await Task.Delay(100);
                    lock (_lockObject)
                    {
                        status = _gatt.WriteCharacteristic(_nativeCharacteristic);
                    }
                    if (status == false)
                    {
                        await Task.Delay(100);
                        lock (_lockObject)
                        {
                            status = _gatt.WriteCharacteristic(_nativeCharacteristic);
                        }
                    }
                }
                // This is written only when the first attempt was refused, and it reports the
                // final outcome.
                System.Console.WriteLine("**** Status after re-WRITE: " + status.ToString() + "****");
            }
            return status;
        }

        /// <summary>
        /// Pauses, then reads, and pauses again only if every read attempt was refused. The value
        /// itself arrives later through the adapter's read-completed event.
        /// </summary>
        public override async void StartRead()
        {
            if (!CanRead)
            {
                throw new InvalidOperationException("Characteristic does not support READ");
            }
            await StartDelay();
            bool status = await ReadWithRetries();
            if (!status)
            {
                await StartDelay();
            }
        }

        /// <summary>
        /// Returns the updated Characteristic value
        /// </summary>
        public override async Task<CharacteristicReadEventArgs> StartUpdatesAsync(BleConstants.CharacteristicNotification? characteristicNotification)
        {
            var taskCompletionSource = new TaskCompletionSource<CharacteristicReadEventArgs>();
            // StartUpdates is async void, so it returns at its first pause. Its descriptor write
            // then runs alongside the read started below. A null mode skips it entirely, leaving
            // just the read.
            StartUpdates(characteristicNotification, _adapter);

            void handler(object sender, CharacteristicReadEventArgs e)
            {
                if (e.Characteristic.ID != ID || e.Characteristic.DeviceId != DeviceId)
                {
                    return;
                }

                _adapter.CharacteristicReadCompleted -= handler;
                taskCompletionSource.SetResult(e);
            }

            // The handler is attached before the read starts, so the read's completion is caught. The
            // returned task completes with that read result, not with a later notification.
            if (!CanRead)
            {
                throw new InvalidOperationException("Characteristic does not support READ");
            }
            _adapter.CharacteristicReadCompleted += handler;
            await StartDelay();
            if (!await ReadWithRetries())
            {
                _adapter.CharacteristicReadCompleted -= handler;
                taskCompletionSource.TrySetCanceled();
            }

            return await taskCompletionSource.Task;
        }

        /// <summary>
        /// Sets up the native device to listen for notifications of the characteristic change
        /// Triggers CharacteristicChanged event
        /// </summary>
        public override async void StartNotificationUpdates()
        {
            // This runs only for characteristics that can indicate; for notify-only
            // characteristics the method does nothing.
            if (CanIndicate)
            {
                lock (_lockObject)
                {
                    // This enables delivery on the phone side. The device starts sending only
                    // after the enable value is written to the first descriptor below.
                    _gatt.SetCharacteristicNotification(_nativeCharacteristic, true);
                }
                await StartDelay();
                var descriptor = _nativeCharacteristic.Descriptors[0];

                var bytes = BluetoothGattDescriptor.EnableIndicationValue.ToArray();
                descriptor.SetValue(bytes);

                await WriteDescriptorWithRetries(descriptor);
            }
        }

        /// <summary>
        /// Disable notifications from the device for changes to the given Characteristic
        /// </summary>
        public override async void StopNotificationUpdates()
        {
            // Only phone-side delivery is switched off. No descriptor is written, so the device
            // keeps its setting.
            if (CanIndicate)
            {
                lock (_lockObject)
                {
                    _gatt.SetCharacteristicNotification(_nativeCharacteristic, false);
                }
                await StartDelay();
            }
        }

        public override async void StartUpdates(BleConstants.CharacteristicNotification? characteristicNotification, IAdapter adapter)
        {
            // A null mode leaves both the stored mode and the device unchanged.
            if (!characteristicNotification.HasValue)
            {
                return;
            }
            _characteristicNotification = characteristicNotification.Value;

            if (CanNotify || CanIndicate)
            {
                // The check is needed because the enable value is written to the descriptor at
                // index 0.
                if (_nativeCharacteristic.Descriptors.Count > 0)
                {
                    _gatt.SetCharacteristicNotification(_nativeCharacteristic, true);
                    await StartDelay();
                    var descriptor = _nativeCharacteristic.Descriptors[0];

                    // Notification writes the enable-notification value. Any other mode writes the
                    // enable-indication value and adds an extra pause.
                    switch (_characteristicNotification)
                    {
                        case BleConstants.CharacteristicNotification.Notification:
                            var bytes = BluetoothGattDescriptor.EnableNotificationValue.ToArray();
                            descriptor.SetValue(bytes);
                            break;
                        default:
                            var bytes2 = BluetoothGattDescriptor.EnableIndicationValue.ToArray();
                            descriptor.SetValue(bytes2);
                            await StartDelay();
                            break;
                    }

                    bool status = await WriteDescriptorWithRetries(descriptor);
                    // A descriptor write that fails after all retries is only logged, and the
                    // method still pauses and returns normally.
                    if (!status)
                    {
                        Zalrevel.PCL.Common.Helpers.Log.Debug(string.Format("Unable to write Descriptor (Bluetooth error): {0}", descriptor.ToString()), "StartUpdates");
                    }
                    await StartDelay();
                }
            }
        }

        /// <summary>
        /// Follows the same four-attempt pattern as WriteWithRetries, applied to a descriptor
        /// write.
        /// </summary>
        private async Task<bool> WriteDescriptorWithRetries(BluetoothGattDescriptor descriptor)
        {
            bool status;
            lock (_lockObject)
            {
                status = _gatt.WriteDescriptor(descriptor);
            }
            if (status == false)
            {
                await Task.Delay(100);
                lock (_lockObject)
                {
                    status = _gatt.WriteDescriptor(descriptor);
                }
                if (status == false)
                {
                    refreshDeviceCache(_gatt);
                    await Task.Delay(100);
                    lock (_lockObject)
                    {
                        status = _gatt.WriteDescriptor(descriptor);
                    }
                    if (status == false)
                    {
                        await Task.Delay(100);
                        lock (_lockObject)
                        {
                            status = _gatt.WriteDescriptor(descriptor);
                        }
                    }
                }
                System.Console.WriteLine("**** Status after re-WRITE: " + status.ToString() + "****");
            }
            return status;
        }


        /// <summary>
        /// Looks up a parameterless "refresh" method by reflection and invokes it if found. Any
        /// exception is logged and swallowed so the retry sequence continues.
        /// </summary>
        private void refreshDeviceCache(BluetoothGatt gatt)
        {
            try
            {
                var localMethod = gatt.Class.GetMethod("refresh", new Class[] { });
                if (localMethod != null)
                {
                    localMethod.Invoke(gatt, new Java.Lang.Object[] { });
                }
            }
            catch (System.Exception localException)
            {
                Log.Debug(localException);
            }
        }

        /// <summary>
        /// A fixed 125 ms gap placed between GATT steps and after them.
        /// </summary>
        private static async Task StartDelay()
        {
            await Task.Delay(125);
        }

        /// <summary>
        /// Stop listening for notifications of the Characteristic
        /// </summary>
        public override async Task StopUpdates()
        {
            // Covers both notify- and indicate-capable characteristics, but only switches off
            // delivery on the phone side.
            if (CanNotify || CanIndicate)
            {
                lock (_lockObject)
                {
                    _gatt.SetCharacteristicNotification(_nativeCharacteristic, false);
                }

                await StartDelay();
            }
        }

        /// <summary>
        /// Shared formats not matched below fall back to default(GattFormat).
        /// </summary>
        private GattFormat GetGattFormat(BleConstants.GattFormat gattFormat)
        {
            switch (gattFormat)
            {
                case BleConstants.GattFormat.Uint8:
                    return GattFormat.Uint8;
                case BleConstants.GattFormat.Uint16:
                    return GattFormat.Uint16;
                case BleConstants.GattFormat.Sint32:
                    return GattFormat.Uint32;
                default:
                    return default(GattFormat);
            }
        }

        /// <summary>
        /// Read the Characteristic value asynchronously
        /// </summary>
        public override async Task<CharacteristicReadEventArgs> StartReadAsync()
        {
            // Completes with the read event, or is cancelled when every read attempt is refused,
            // in which case awaiting it throws.
            var tcs = new TaskCompletionSource<CharacteristicReadEventArgs>();

            void handler(object sender, CharacteristicReadEventArgs e)
            {
                if (e.Characteristic.ID != ID || e.Characteristic.DeviceId != DeviceId)
                {
                    return;
                }

                _adapter.CharacteristicReadCompleted -= handler;
                tcs.SetResult(e);
            }

            _adapter.CharacteristicReadCompleted += handler;

            bool status = await ReadWithRetries();
            if (status == false)
            {
                // TrySetCanceled does not throw if the source has already completed.
                _adapter.CharacteristicReadCompleted -= handler;
                tcs.TrySetCanceled();
            }
            return await tcs.Task;

        }

        /// <summary>
        /// Follows the same four-attempt pattern as WriteWithRetries, using ReadCharacteristic.
        /// </summary>
        private async Task<bool> ReadWithRetries()
        {
            bool status;
            lock (_lockObject)
            {
                status = _gatt.ReadCharacteristic(_nativeCharacteristic);
            }

            if (status == false)
            {
                await Task.Delay(100);
                lock (_lockObject)
                {
                    status = _gatt.ReadCharacteristic(_nativeCharacteristic);
                }
                if (status == false)
                {
                    refreshDeviceCache(_gatt);
                    await Task.Delay(100);
                    lock (_lockObject)
                    {
                        status = _gatt.ReadCharacteristic(_nativeCharacteristic);
                    }
                    if (status == false)
                    {
                        await Task.Delay(100);
                        lock (_lockObject)
                        {
                            status = _gatt.ReadCharacteristic(_nativeCharacteristic);
                        }
                    }
                }
                System.Console.WriteLine("**** Status after re-READ: " + status.ToString() + "****");
            }
            return status;
        }
    }
}
