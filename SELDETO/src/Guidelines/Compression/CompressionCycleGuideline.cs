/*
 * Reads the single-rescuer and two-rescuer minimum compression cycle counts as two 16-bit values
 * at offsets 0 and 2 of a characteristic payload. When the payload looks unset, it falls back to a
 * shared Default of 30 and 30. The properties are read-only and every constructor is private, so
 * instances come only from Default or from Deserialize.
 */
using System;
using Zalrevel.Common.PCL;
using Zalrevel.PCL.Bluetooth.BLE;
using SELDETO.Guidelines;
using SELDETO.PCL.Common;

namespace SELDETO.Guidelines.Compression
{
    /// <summary>
    /// Use this type to set the number of compression cycles when providing CPR.
    /// </summary>
    public class CompressionCycleGuideline : BaseCharacteristic
    {

        /// <summary>
        /// Default custom guideline for <see cref="CompressionCycleGuideline"/>.
        /// </summary>
        public static readonly CompressionCycleGuideline Default = new CompressionCycleGuideline();

        private CompressionCycleGuideline()
        {
            MinimumNumberOfCompressionCyclesForSingleRescuerCPR = 30;
            MinimumNumberOfCompressionCyclesForTwoRescuerCPR = 30;
        }

        private CompressionCycleGuideline(byte[] bytes)
        {
            MinimumNumberOfCompressionCyclesForSingleRescuerCPR = ByteParserHelper.GetU16(bytes, 0);
            MinimumNumberOfCompressionCyclesForTwoRescuerCPR = ByteParserHelper.GetU16(bytes, 2);
        }

        public ushort MinimumNumberOfCompressionCyclesForSingleRescuerCPR { get; }
        public ushort MinimumNumberOfCompressionCyclesForTwoRescuerCPR { get; }

        public override Guid CharacteristicGuid => SeldetoConstants.Characteristic.GuidelinesService.CompressionCycles;

        /// <summary>
        /// A zero single-rescuer value returns Default, whatever the two-rescuer value at offsets 2
        /// and 3 holds.
        /// </summary>
        public override BaseCharacteristic Deserialize(byte[] bytes)
        {
            var guideline = new CompressionCycleGuideline(bytes);
            return guideline.MinimumNumberOfCompressionCyclesForSingleRescuerCPR <= 0 ? Default : guideline;
        }
    }
}
