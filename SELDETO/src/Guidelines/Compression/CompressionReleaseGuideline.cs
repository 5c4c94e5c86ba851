/*
 * Reads the acceptable release depth in millimetres and release force in grams from a three-byte
 * payload: the depth as one byte at offset 0 and the force as a 16-bit value at offsets 1 and 2.
 * Unset payloads are replaced by a shared Default of 8 mm and 0 g. The properties are read-only
 * and the class has no Serialize override.
 */
using System;
using Zalrevel.Common.PCL;
using Zalrevel.PCL.Bluetooth.BLE;
using Zalrevel.PCL.Common.Helpers;
using SELDETO.Guidelines;
using SELDETO.Helpers;
using SELDETO.PCL.Common;

namespace SELDETO.Guidelines.Compression
{
    public class CompressionReleaseGuideline : BaseCharacteristic
    {
        /// <summary>
        /// Default custom guideline for <see cref="CompressionReleaseGuideline"/>.
        /// </summary>
        public static readonly CompressionReleaseGuideline Default = new CompressionReleaseGuideline();

        private CompressionReleaseGuideline()
        {
            AcceptableReleaseDepthMm = 8;
            AcceptableReleaseForceGrams = 0;
        }

        private CompressionReleaseGuideline(byte[] bytes)
        {
            AcceptableReleaseDepthMm = ByteParserHelper.GetU8(bytes, 0);
            AcceptableReleaseForceGrams = ByteParserHelper.GetU16(bytes, 1);
        }

        public ushort AcceptableReleaseDepthMm { get; }
        public ushort AcceptableReleaseForceGrams { get; }

        public override Guid CharacteristicGuid => SeldetoConstants.Characteristic.GuidelinesService.CompressionRelease;

        public override BaseCharacteristic Deserialize(byte[] bytes)
        {
            var guideline = new CompressionReleaseGuideline(bytes);
            // A zero depth selects Default even when a force is present, so the result then
            // carries the default force of 0.
            return guideline.AcceptableReleaseDepthMm <= 0 ? Default : guideline;
        }
    }
}
