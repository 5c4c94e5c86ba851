using System;
using Zalrevel.PCL.Bluetooth.BLE;
using SELDETO.PCL.Common;
using SELDETO.PCL.Models.Firmware;

namespace SELDETO
{
    public abstract class BaseCharacteristic
    {
        public abstract Guid CharacteristicGuid { get; }
        public abstract BaseCharacteristic Deserialize(byte[] bytes);
        public abstract byte[] Serialize();
    }

}
