/*
 * Wraps the session service's one-byte moving-average scoring setting as a characteristic that can
 * be both read and written. A null or empty payload falls back to a single zero byte, which is
 * also the value Default holds. Serialize writes the current enum value back as one byte.
 */
using System;
using Zalrevel.Common.PCL;
using SELDETO.PCL.Common;

namespace SELDETO.Sessions
{
    public class MovingAverageScoringMode : BaseCharacteristic
    {
        private static readonly byte[] DefaultValue = { Convert.ToByte(0) };

        public static MovingAverageScoringMode Default = new MovingAverageScoringMode(DefaultValue);

        private MovingAverageScoringMode(byte[] data)
        {
            if (data == null || data.Length == 0) data = DefaultValue;

            // Only the first byte is used: a payload of {2, 7} gives enum value 2 and ignores the
            // 7.
            MovingAverageMode = (MovingAverageScoringModeEnum) ByteParserHelper.GetU8(data, 0);
        }
        public MovingAverageScoringModeEnum MovingAverageMode { get; set; }

        public override Guid CharacteristicGuid => SeldetoConstants.Characteristic.SessionService.MovingAverageScoring;
        public override BaseCharacteristic Deserialize(byte[] bytes)
        {
            return new MovingAverageScoringMode(bytes);
        }

        public override byte[] Serialize()
        {
            return new byte[]
            {
                Convert.ToByte(MovingAverageMode)
            };
        }
    }
}
