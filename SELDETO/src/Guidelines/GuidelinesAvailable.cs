/*
 * Decodes the read-only characteristic reporting how many guidelines the device has available,
 * taking the count from the first payload byte; serializing is not supported.
 */
using System;

namespace SELDETO.Guidelines
{
    public class GuidelinesAvailable : BaseCharacteristic
    {
        /// <summary>
        /// Preset count of zero; GuidelinesProvider passes this instance when reading.
        /// </summary>
        public static GuidelinesAvailable Default = new GuidelinesAvailable(new byte[] { Convert.ToByte(0) });

        private GuidelinesAvailable(byte[] data)
        {
            // An empty payload throws IndexOutOfRangeException; extra bytes are ignored.
            AvailableGuidelineCount = Convert.ToInt32(data[0]);
        }

        public int AvailableGuidelineCount { get; }

        public override Guid CharacteristicGuid => PCL.Common.SeldetoConstants.Characteristic.GuidelinesService.Available;

        public override BaseCharacteristic Deserialize(byte[] bytes)
        {
            return new GuidelinesAvailable(bytes);
        }

        public override byte[] Serialize()
        {
            throw new NotSupportedException();
        }
    }
}
