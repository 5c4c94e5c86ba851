/*
 * A read-only characteristic holding a raw resting value, which is parsed with
 * ByteParserHelper.GetU32 at offset 0. The Default instance only serves as a template whose
 * Deserialize creates the parsed instances. Serialize throws because this value is never written.
 */
using System;
using Zalrevel.Common.PCL;
using SELDETO.PCL.Common;

namespace SELDETO.GenericSensor
{
    public class CurrentRawRestingValue : BaseCharacteristic
    {
        /// <summary>
        /// Default's CurrentValue is 0. It is passed to GetCharacteristicData so that Deserialize
        /// can produce a real instance.
        /// </summary>
        public static readonly CurrentRawRestingValue Default = new CurrentRawRestingValue();
        private CurrentRawRestingValue()
        {
        }
        private CurrentRawRestingValue(byte[] bytes)
        {
            CurrentValue = ByteParserHelper.GetU32(bytes, 0);
        }

        public uint CurrentValue { get; }
        public override Guid CharacteristicGuid => SeldetoConstants.Characteristic.GenericSensorService.CurrentRawRestingValue;

        public override BaseCharacteristic Deserialize(byte[] bytes)
        {
            return new CurrentRawRestingValue(bytes);
        }

        public override byte[] Serialize()
        {
            throw new NotSupportedException();
        }
    }
}
