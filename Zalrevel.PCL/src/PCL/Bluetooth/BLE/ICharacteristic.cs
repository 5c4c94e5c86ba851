/*
 * Defines the contracts for GATT characteristics, services and descriptors, plus an emitter of
 * characteristic events. CharacteristicBase supplies StringValue, the Can* checks from Properties,
 * and the numeric WriteAsync. Platform classes supply the rest.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Zalrevel.PCL.Bluetooth.BLE
{
    public interface ICharacteristic
    {
        event EventHandler<WriteEventArgs> CharacteristicWriteCompleted;
        event EventHandler<CharacteristicReadEventArgs> NotificationStateUpdateCompleted;

        Guid ID { get; }
        string Uuid { get; }
        Guid DeviceId { get; }
        byte[] Value { get; }
        string StringValue { get; }
        CharacteristicPropertyType Properties { get; }
        IList<IDescriptor> Descriptors { get; }
        object NativeCharacteristic { get; }
        bool CanRead { get; }
        bool CanWrite { get; }
        bool CanNotify { get; }
        bool CanIndicate { get; }

        void Write(byte[] data);
        void Write(int message, BleConstants.GattFormat gattFormat, int offset);
        Task<WriteEventArgs> WriteAsync(byte[] data);
        /// <summary>
        /// CharacteristicBase writes offset zero bytes followed by the value in little-endian
        /// order, using the width the format gives.
        /// </summary>
        Task<WriteEventArgs> WriteAsync(int value, BleConstants.GattFormat gattFormat, int offset);
        void StartRead();
        Task<CharacteristicReadEventArgs> StartReadAsync();
        /// <summary>
        /// Unlike StartUpdatesAsync, this form also takes the adapter.
        /// </summary>
        void StartUpdates(BleConstants.CharacteristicNotification? characteristicNotification, IAdapter adapter);
        Task<CharacteristicReadEventArgs> StartUpdatesAsync(BleConstants.CharacteristicNotification? characteristicNotification = BleConstants.CharacteristicNotification.Notification);
        void StartNotificationUpdates();
        void StopNotificationUpdates();
        Task StopUpdates();
    }

    public interface IService
    {
        Guid ID { get; }
        string Name { get; }
        IList<ICharacteristic> Characteristics { get; }
        /// <summary>
        /// ServiceHelper.FindAndAddCharacteristics treats a null result as a missing characteristic
        /// and skips it.
        /// </summary>
        Task<ICharacteristic> GetCharacteristicAsync(Guid id);
    }

    public interface IDescriptor
    {
        /// <summary>
        /// KnownDescriptors.Lookup gives a name for the standard descriptor IDs.
        /// </summary>
        Guid ID { get; }
        string Name { get; }
        object NativeDescriptor { get; }
    }

    /// <summary>
    /// Raises the same four characteristic events that IAdapter declares.
    /// </summary>
    public interface ICharacteristicsEventEmitter
    {
        event EventHandler<CharacteristicReadEventArgs> CharacteristicChanged;
        event EventHandler<CharacteristicReadEventArgs> CharacteristicReadCompleted;
        event EventHandler<WriteEventArgs> CharacteristicWriteCompleted;
        event EventHandler<WriteEventArgs> DescriptorWriteCompleted;
    }
}
