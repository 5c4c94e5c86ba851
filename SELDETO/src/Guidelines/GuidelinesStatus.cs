/*
 * Decodes the guideline status characteristic: byte 0 is the guideline number and bits 0 to 4 of
 * byte 1 give the default, official, active, read-only and valid flags in that order. Serializing
 * is not supported.
 */
using System;
using Zalrevel.Common.PCL;
using SELDETO.PCL.Common;

namespace SELDETO.Guidelines
{
    public class GuidelinesStatus : BaseCharacteristic
    {
        /// <summary>
        /// Preset with number 1 and every flag true; GuidelinesProvider passes it when reading.
        /// </summary>
        public static readonly GuidelinesStatus Default = new GuidelinesStatus();

        private GuidelinesStatus()
        {
            Number = 1;
            IsDefault = true;
            IsOfficial = true;
            IsActive = true;
            IsReadonly = true;
            IsValid = true;
        }

        private GuidelinesStatus(byte[] bytes)
        {
            Number = ByteParserHelper.GetU8(bytes, 0);

            // Bits 5 to 7 of the status byte are ignored; a one-byte payload throws here before
            // any flag is read.
            var status = bytes[1];
            IsDefault = ByteParserHelper.GetBitSet(status, 0);
            IsOfficial = ByteParserHelper.GetBitSet(status, 1);
            IsActive = ByteParserHelper.GetBitSet(status, 2);
            IsReadonly = ByteParserHelper.GetBitSet(status, 3);
            IsValid = ByteParserHelper.GetBitSet(status, 4);
        }

        public int Number { get; }

        public bool IsDefault { get; }

        public bool IsOfficial { get; }

        public bool IsActive { get; }

        public bool IsReadonly { get; }

        public bool IsValid { get; }

        public override Guid CharacteristicGuid => SeldetoConstants.Characteristic.GuidelinesService.Status;

        public override BaseCharacteristic Deserialize(byte[] bytes)
        {
            return new GuidelinesStatus(bytes);
        }

        public override byte[] Serialize()
        {
            throw new NotSupportedException();
        }
    }
}
