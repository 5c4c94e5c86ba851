/*
 * Defines the event payloads of the BLE layer. BaseEventArgs carries the characteristic, status,
 * error text and device, and the read, write, connection, battery, firmware and serial number
 * arguments derive from it. Discovery and service discovery use separate arguments that hold only
 * a device.
 */
using System;

namespace Zalrevel.PCL.Bluetooth.BLE
{
    public class BaseEventArgs : EventArgs
    {
        public ICharacteristic Characteristic { get; set; }
        public BleConstants.GattCallbackStatus Status { get; set; }
        public string Error { get; set; }
        public IDevice Device { get; set; }
    }

    public class CharacteristicReadEventArgs : BaseEventArgs
    {
    }

    public class WriteEventArgs : BaseEventArgs
    {
    }

    public class DeviceConnectionEventArgs : BaseEventArgs
    {
        /// <summary>
        /// BaseAdapter.ConnectToDeviceAsync uses ErrorMessage for its exception text. When
        /// ErrorMessage is null, it writes this number into "Could not connect to … (GATT status
        /// n)".
        /// </summary>
        public int GattStatus { get; set; }
        public string ErrorMessage { get; set; }
    }

    public class DeviceDiscoveredEventArgs : EventArgs
    {
        public IDevice Device { get; set; }
    }

    public class ServicesDiscoveredEventArgs : EventArgs
    {
        public ServicesDiscoveredEventArgs(IDevice device)
        {
            Device = device;
        }

        public IDevice Device { get; }
    }

    public class BatteryLevelReadEventArgs : BaseEventArgs
    {
        public BleConstants.BatteryLevel BatteryLevel { get; set; }
    }

    public class FirmwareRevisionUpdatedEventArgs : BaseEventArgs
    {
        public string FirmwareRevisionString { get; set; }
    }

    public class SerialNumberUpdatedEventArgs : BaseEventArgs
    {
        public string SerialNumberString { get; set; }
    }
}
