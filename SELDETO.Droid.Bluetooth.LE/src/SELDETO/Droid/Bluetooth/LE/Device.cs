/*
 * Wraps one Android Bluetooth LE device for the shared device abstraction. The constructor
 * subscribes to the GATT callback, so calling DiscoverServices later rebuilds the service list and
 * raises ServicesDiscovered. Characteristic notifications are forwarded as this device's
 * CharacteristicChanged. The firmware, serial and software revision reads, and the
 * firmware-update-mode check, all depend on that discovery having run first.
 * GetDeviceOnNewAdapterAsync builds a fresh Adapter on the UI thread and finds this device again
 * by its address-derived ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Bluetooth;
using Zalrevel.PCL.Bluetooth.BLE;
using Zalrevel.PCL.Common.Helpers;
using Plugin.CurrentActivity;

namespace SELDETO.Droid.Bluetooth.LE
{
    public class Device : DeviceBase
    {
        protected BluetoothDevice _nativeDevice;
        protected BluetoothGatt _gatt;
        /// <summary>
        /// When null, no callbacks are wired, so Services stays empty, Address stays null, and
        /// neither event is ever raised.
        /// </summary>
        protected GattCallback _gattCallback;
        private Guid _id;
        protected int _rssi;
        /// <summary>
        /// Set only by CloseGatt; once true, Disconnect no longer calls the native GATT.
        /// </summary>
        private bool _gattDisconnected;
        private string _address;
        private Adapter _adapter;
        protected IList<IService> _services = new List<IService>();

        public Device(BluetoothDevice nativeDevice, BluetoothGatt gatt, GattCallback gattCallback, int rssi, Adapter adapter)
        {
            _nativeDevice = nativeDevice;
            _gatt = gatt;
            _gattCallback = gattCallback;
            _rssi = rssi;
            _adapter = adapter;
            // The ID depends only on the MAC address, so the same hardware gets the same ID on any
            // adapter, which GetDeviceOnNewAdapterAsync relies on.
            _id = GetGuidFromDevice(_nativeDevice);
            _gattDisconnected = false;

            if (_gattCallback != null)
            {
                _address = _gatt.Device.Address;
                _gattCallback.ServicesDiscovered += (s, e) => {
                    var services = _gatt.Services;
                    // A new list replaces the old reference instead of clearing it, so repeated
                    // discoveries never append duplicate services.
                    _services = new List<IService>();
                    foreach (var item in services)
                    {
                        _services.Add(new Service(item, _gatt, _gattCallback, _adapter));
                    }
                    if (ServicesDiscovered != null)
                        ServicesDiscovered(this, e);
                };

                _gattCallback.CharacteristicChanged += (s, e) => {
                    CharacteristicChanged(this, e);
                };
            }
        }

        /// <summary>
        /// Initialised with an empty delegate, so raising an event needs no null check even with no
        /// subscribers.
        /// </summary>
        public override event EventHandler ServicesDiscovered = delegate { };

        public override event EventHandler<CharacteristicReadEventArgs> CharacteristicChanged = delegate { };

        public override string Address
        {
            get { return _address; }
        }

        public override Guid ID
        {
            get { return _id; }
        }

        /// <summary>
        /// Puts the six MAC bytes into the last six of sixteen bytes, with the first ten left zero.
        /// For example, "AA:BB:CC:DD:EE:FF" becomes "AABBCCDDEEFF", which parses to the bytes
        /// AA..FF at index 10..15 and gives the Guid 00000000-0000-0000-0000-AABBCCDDEEFF.
        /// </summary>
        public static Guid GetGuidFromDevice(BluetoothDevice device)
        {
            byte[] bytes = new byte[16];

            string macWithoutColons;

            macWithoutColons = device.Address.Replace(":", "");

            // Takes each even index as the start of a two-character hex pair. Non-hex text makes
            // Convert.ToByte throw, and an odd length makes Substring throw.
            var mac = Enumerable.Range(0, macWithoutColons.Length)
                .Where(x => x % 2 == 0)
                .Select(x => Convert.ToByte(macWithoutColons.Substring(x, 2), 16))
                .ToArray();

            // An address producing more than six bytes makes CopyTo throw, because only six slots
            // remain after index 10.
            mac.CopyTo(bytes, 10);

            return new Guid(bytes);
        }

        public override ManufacturerData ManufacturerData { get; set; }

        public override string Name
        {
            get { return _nativeDevice.Name; }
        }

        public override int Rssi
        {
            get
            {
                return _rssi;
            }
        }
        public override object NativeDevice
        {
            get { return _nativeDevice; }
        }

        public override DeviceState State
        {
            get { return GetState(); }
        }

        public override IList<IService> Services
        {
            get { return _services; }
        }

        public override IAdapter Adapter
        {
            get
            {
                return _adapter;
            }
        }

        public override string RescuerName { get; set; }

        public override bool isBootloaderMode
        {
            get { return isDeviceInBootloaderMode(); }
        }

        public override Task<bool> isResusciMainCpuStateInvalid
        {
            get { return isResusciMainCpuStateInvalidAsync(); }
        }

        public override void DiscoverServices()
        {
            _gatt.DiscoverServices();
        }

        public async override Task<string> GetFirmwareRevisionStringAsync()
        {
            ICharacteristic firmwareVersionCharacteristic = Characteristics.FirstOrDefault(characteristic => characteristic.ID.Equals(BleConstants.Characteristic.DeviceInformation.FirmwareRevisionString));

            if (firmwareVersionCharacteristic == null)
            {
                // A missing firmware characteristic yields an empty string, whereas
                // GetSerialNumberAsync returns null in the same case.
                return "";
            }

            var args = await firmwareVersionCharacteristic.StartReadAsync();
            return GetFirmwareRevisionString(args.Characteristic.Value);
        }


        private string GetSerialNumberString(byte[] value)
        {
            if (value == null)
            {
                return string.Empty;
            }

            return GetStringFromBytes(value);
        }

        /// <summary>
        /// Casts each byte directly to a char, with no UTF-8 decoding, so {0x31, 0x2E, 0x30} gives
        /// "1.0" and bytes above 0x7F become Latin-1 characters.
        /// </summary>
        private static string GetStringFromBytes(byte[] value)
        {
            return value.Aggregate(string.Empty, (current, b) => current + ((char)b));
        }

        private string GetFirmwareRevisionString(byte[] value)
        {
            if (value == null)
            {
                return string.Empty;
            }

            return GetStringFromBytes(value);
        }

        /// <summary>
        /// After CloseGatt this does nothing, so the native GATT is never asked to disconnect a
        /// second time.
        /// </summary>
        public override void Disconnect()
        {
            if (!_gattDisconnected)
            {
                _gatt?.Disconnect();
            }
        }

        public override async Task<string> GetSerialNumberAsync()
        {
            ICharacteristic serialNumberCharacteristic = Characteristics.FirstOrDefault(characteristic => characteristic.ID.Equals(BleConstants.Characteristic.DeviceInformation.SerialNumberString));

            if (serialNumberCharacteristic == null)
            {
                return null;
            }

            var args = await serialNumberCharacteristic.StartReadAsync();
            return GetSerialNumberString(args.Characteristic.Value);
        }

        public override void ReadRemoteRssi()
        {
            _gatt.ReadRemoteRssi();
        }

        /// <summary>
        /// Disconnects and closes the native GATT, then sets the flag.
        /// </summary>
        public override void CloseGatt()
        {
            _gatt?.Disconnect();
            _gatt?.Close();
            _gattDisconnected = true;
        }

        /// <summary>
        /// Reports pairing state, not GATT link state, so a bonded but out-of-range device still
        /// reads as Connected.
        /// </summary>
        protected DeviceState GetState()
        {
            switch (_nativeDevice.BondState)
            {
                case Bond.Bonded:
                    return DeviceState.Connected;
                case Bond.Bonding:
                    return DeviceState.Connecting;
                case Bond.None:
                default:
                    return DeviceState.Disconnected;
            }
        }

        public bool isDeviceInBootloaderMode()
        {
            Log.Info("Device_Services", new Dictionary<string, string>
            {
                { "Device_Name", Name },
                { "Service_Count", _services.Count.ToString() }
            });
            
            var NordicDeviceUpdateService = new Guid("00001530-1212-EFDE-1523-785FEABCD123");
            var NordicSecureDFUService = new Guid("0000FE59-0000-1000-8000-00805F9B34FB");
            // Only meaningful after service discovery, because before it the list is empty and the
            // result is false. The device counts as in update mode when it exposes at most four
            // services and one of them matches either update service ID.
            return _services.Count <= 4 && _services.Any(service => service.ID.Equals(NordicDeviceUpdateService) || service.ID.Equals(NordicSecureDFUService));
        }

        /// <summary>
        /// Returns false unless the manufacturer data marks the device as the targeted manikin type
        /// and it has a software revision characteristic. Only an exact "INITIAL VALUE" revision
        /// string returns true.
        /// </summary>
        public async Task<bool> isResusciMainCpuStateInvalidAsync()
        {
            // Filter here stops block if not a Resusci device.
            // If main MCU has been marked as invalid, then un-bonding all its services will be blocked.  We have to look this state up and message
            // user TO manually un-pair their Resusci device.
            if (ManufacturerData != null && ManufacturerData.IsResusciManikin)
            {
                ICharacteristic softwareVersionCharacteristic = Characteristics.FirstOrDefault(characteristic => characteristic.ID.Equals(BleConstants.Characteristic.DeviceInformation.SoftwareRevisionString));
                if (softwareVersionCharacteristic == null)
                {
                    return false;
                }
                else
                {
                    var args = await softwareVersionCharacteristic.StartReadAsync();

                    // Get Firmware string returns - Software Revision String of Device Information Service

                    var softwareRevisionString = GetFirmwareRevisionString(args.Characteristic.Value);
                    Log.Info("Resusci_Software_Revision", new Dictionary<string, string>
                    {
                        { "Version", softwareRevisionString }
                    });

                    // On Invalid State: Initial Value
                    if(softwareRevisionString == "INITIAL VALUE")
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public async override Task<IDevice> GetDeviceOnNewAdapterAsync()
        {
            // Bridges the UI-thread callback to the awaiting caller, which receives whatever
            // FindDeviceAsync returns for this ID.
            var taskCompletionSource = new TaskCompletionSource<IDevice> ();
#pragma warning disable 4014
            // The lambda is not awaited, so the warning for an unawaited call is suppressed. The
            // result comes back only through the completion source.
            RunOnUiThread(async () =>
            {
                // Created inside the UI-thread callback with the configured scan mode, rather than
                // reusing this device's own adapter.
                var adapter = new Adapter(AdapterConfig.ScanMode);
                var device = await adapter.FindDeviceAsync(ID);

                taskCompletionSource.TrySetResult(device);
            });
#pragma warning restore 4014
            return await taskCompletionSource.Task;
        }
    }
}
