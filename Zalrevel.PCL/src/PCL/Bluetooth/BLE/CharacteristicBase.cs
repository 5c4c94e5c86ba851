/*
 * Platform-independent part of a GATT characteristic. A platform characteristic supplies the value,
 * properties and GATT calls; this base derives what the properties allow, the value as text, and a
 * write of one number in a GATT format.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;

namespace Zalrevel.PCL.Bluetooth.BLE
{
    /// <summary>
    /// Derived classes supply all abstract members; this class supplies only the members computed
    /// from Value and Properties.
    /// </summary>
    public abstract class CharacteristicBase : ICharacteristic
    {
        protected IList<IDescriptor> _descriptors;

        public event EventHandler<WriteEventArgs> CharacteristicWriteCompleted;
        public event EventHandler<CharacteristicReadEventArgs> NotificationStateUpdateCompleted;

        public abstract Guid ID { get; }
        public abstract string Uuid { get; }
        public abstract Guid DeviceId { get; }
        public abstract byte[] Value { get; }
        public abstract CharacteristicPropertyType Properties { get; }
        public abstract IList<IDescriptor> Descriptors { get; }
        public abstract object NativeCharacteristic { get; }

        /// <summary>
        /// A null Value gives an empty string, not null. Bytes that are not valid UTF-8 decode to
        /// replacement characters.
        /// </summary>
        public string StringValue => Value == null ? string.Empty : Encoding.UTF8.GetString(Value);

        public bool CanRead => Properties.HasFlag(CharacteristicPropertyType.Read);
        /// <summary>
        /// True when either write bit is set: a characteristic with only WriteWithoutResponse
        /// (0x04) counts as writable.
        /// </summary>
        public bool CanWrite => (Properties & (CharacteristicPropertyType.Write | CharacteristicPropertyType.WriteWithoutResponse)) != 0;
        public bool CanNotify => Properties.HasFlag(CharacteristicPropertyType.Notify);
        public bool CanIndicate => Properties.HasFlag(CharacteristicPropertyType.Indicate);

        public abstract void Write(byte[] data);
        public abstract void Write(int message, BleConstants.GattFormat gattFormat, int offset);
        public abstract Task<WriteEventArgs> WriteAsync(byte[] data);
        public abstract void StartRead();
        public abstract Task<CharacteristicReadEventArgs> StartReadAsync();
        public abstract void StartUpdates(BleConstants.CharacteristicNotification? characteristicNotification, IAdapter adapter);
        /// <summary>
        /// Leaving out the argument asks for Notification.
        /// </summary>
        public abstract Task<CharacteristicReadEventArgs> StartUpdatesAsync(BleConstants.CharacteristicNotification? characteristicNotification = BleConstants.CharacteristicNotification.Notification);
        public abstract void StartNotificationUpdates();
        public abstract void StopNotificationUpdates();
        public abstract Task StopUpdates();

        /// <summary>
        /// Writes the number little-endian in the format's width, starting at byte offset.
        /// </summary>
        public Task<WriteEventArgs> WriteAsync(int value, BleConstants.GattFormat gattFormat, int offset)
        {
            // For example, Sint32 is 0x24, and 0x24 & 0x0F gives a width of 4.
            var width = (int)gattFormat & 0x0F;
            // The first offset bytes stay zero, so the array length is offset plus width. Uint16
            // at offset 2 gives 4 bytes, 00 00 lo hi.
            var data = new byte[offset + width];
            for (var i = 0; i < width; i++)
            {
                // Each step takes the next higher byte, giving little-endian order. Bits beyond
                // the width are dropped: 300 as Uint8 writes 0x2C, and -1 as Uint16 writes FF FF.
                data[offset + i] = (byte)(value >> (8 * i));
            }
            return WriteAsync(data);
        }
    }
}
