/*
 * A read-only characteristic holding a sensor identifier, which is parsed with
 * ByteParserHelper.GetU16 at offset 0. Default is only a template for Deserialize, and Serialize
 * throws because the value is never written.
 */
using System;
using Zalrevel.Common.PCL;
using SELDETO.PCL.Common;

namespace SELDETO.GenericSensor
{
    public class Identification : BaseCharacteristic
    {
        public static readonly Identification Default = new Identification();
        private Identification()
        {
        }
        private Identification(byte[] bytes)
        {
            Id = ByteParserHelper.GetU16(bytes, 0);
        }

        /// <summary>
        /// The property type is uint although only a 16-bit value is parsed into it, so Id stays
        /// within 0 to 65535.
        /// </summary>
        public uint Id { get; }
        public override Guid CharacteristicGuid => SeldetoConstants.Characteristic.GenericSensorService.Identification;

        public override BaseCharacteristic Deserialize(byte[] bytes)
        {
            return new Identification(bytes);
        }

        public override byte[] Serialize()
        {
            throw new NotSupportedException();
        }
    }
}
