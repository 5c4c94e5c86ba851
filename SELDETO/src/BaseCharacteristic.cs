/*
 * Base for BLE characteristic values that know their GUID, deserialize from bytes, and serialize
 * only when overridden.
 */
using System;
using Zalrevel.PCL.Bluetooth.BLE;
using SELDETO.PCL.Common;

namespace SELDETO
{
    public abstract class BaseCharacteristic
    {
        public abstract Guid CharacteristicGuid { get; }
        public abstract BaseCharacteristic Deserialize(byte[] bytes);
        public virtual byte[] Serialize() => throw new NotSupportedException();
    }

}
