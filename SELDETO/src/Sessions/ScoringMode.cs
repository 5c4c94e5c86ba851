/*
 * Wraps the session service's one-byte scoring setting as a readable and writable characteristic.
 * A null or empty payload falls back to a single zero byte, which is what Default holds. Serialize
 * writes Scoring back as one byte.
 */
using System;
using Zalrevel.Common.PCL;
using SELDETO.PCL.Common;

namespace SELDETO.Sessions
{
    public class ScoringMode : BaseCharacteristic
    {
        private static readonly byte[] DefaultValue = {Convert.ToByte(0)};

        public static ScoringMode Default = new ScoringMode(DefaultValue);

        private ScoringMode(byte[] data)
        {
            if (data == null || data.Length == 0) data = DefaultValue;

            // Only byte 0 is read, and any further bytes are ignored.
            Scoring = (ScoringModeEnum) ByteParserHelper.GetU8(data, 0);
        }

        public ScoringModeEnum Scoring { get; set; }

        public override Guid CharacteristicGuid => SeldetoConstants.Characteristic.SessionService.Scoring;
        public override BaseCharacteristic Deserialize(byte[] bytes)
        {
            return new ScoringMode(bytes);
        }

        public override byte[] Serialize()
        {
            return new byte[]
            {
                Convert.ToByte(Scoring)
            };
        }
    }
}
