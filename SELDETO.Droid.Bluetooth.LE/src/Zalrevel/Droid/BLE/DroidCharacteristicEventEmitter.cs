/*
 * Forwards Bluetooth LE characteristic and descriptor events only when the event's characteristic
 * belongs to the device held in _device, re-raising them on this class's public events. Each
 * private handler compares the characteristic's DeviceId with _device.ID and drops any mismatch. A
 * match is passed on with the original sender and arguments unchanged.
 */
using System;
using Zalrevel.PCL.Bluetooth.BLE;

namespace Zalrevel.Droid.BLE
{
    public class DroidCharacteristicEventEmitter : ICharacteristicsEventEmitter
    {
        public event EventHandler<CharacteristicReadEventArgs> CharacteristicChanged;
        public event EventHandler<CharacteristicReadEventArgs> CharacteristicReadCompleted;
        public event EventHandler<WriteEventArgs> CharacteristicWriteCompleted;
        public event EventHandler<WriteEventArgs> DescriptorWriteCompleted;

        /// <summary>
        /// Device whose ID every handler compares against; events carrying any other ID are
        /// dropped.
        /// </summary>
        private IDevice _device;

        public DroidCharacteristicEventEmitter(IDevice device, IAdapter adapter)
        {
            _device = device;
            adapter.CharacteristicChanged += AdapterOnCharacteristicChanged;
            adapter.CharacteristicReadCompleted += AdapterOnCharacteristicReadCompleted;
            adapter.CharacteristicWriteCompleted += AdapterOnCharacteristicWriteCompleted;
            adapter.DescriptorWriteCompleted += AdapterOnDescriptorWriteCompleted;
        }

        private void AdapterOnDescriptorWriteCompleted(object sender, WriteEventArgs writeEventArgs)
        {
            // A mismatched DeviceId returns before the forwarding check, so only events for
            // _device reach subscribers.
            if (writeEventArgs.Characteristic.DeviceId != _device.ID) return;
            if (writeEventArgs.Characteristic.DeviceId.Equals(_device.ID))
            {
                // The null-conditional invoke makes an event with no subscribers a no-op.
                DescriptorWriteCompleted?.Invoke(sender, writeEventArgs);
            }
        }

        private void AdapterOnCharacteristicChanged(object sender,
            CharacteristicReadEventArgs characteristicReadEventArgs)
        {
            if (characteristicReadEventArgs.Characteristic.DeviceId != _device.ID) return;
            if (characteristicReadEventArgs.Characteristic.DeviceId.Equals(_device.ID))
            {
                // Passes on the same sender and arguments, so listeners see the original source of
                // the change.
                CharacteristicChanged?.Invoke(sender, characteristicReadEventArgs);
            }
        }

        private void AdapterOnCharacteristicWriteCompleted(object sender, WriteEventArgs writeEventArgs)
        {
            if (writeEventArgs.Characteristic.DeviceId != _device.ID) return;
            if (writeEventArgs.Characteristic.DeviceId.Equals(_device.ID))
            {
                CharacteristicWriteCompleted?.Invoke(sender, writeEventArgs);
            }
        }

        private void AdapterOnCharacteristicReadCompleted(object sender, 
            CharacteristicReadEventArgs characteristicReadEventArgs)
        {
            if (characteristicReadEventArgs.Characteristic.DeviceId != _device.ID) return;
            if (characteristicReadEventArgs.Characteristic.DeviceId.Equals(_device.ID))
            {
                CharacteristicReadCompleted?.Invoke(sender, characteristicReadEventArgs);
            }
        }
    }
}
