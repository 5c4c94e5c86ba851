/*
 * Reads the per-cycle ventilation counts for single-rescuer and two-rescuer CPR, and the minimum
 * for ventilations-only mode, from a four-byte payload. The two counts are one byte each at
 * offsets 0 and 1, and the minimum is a 16-bit value at offsets 2 and 3. An unset payload is
 * replaced by the shared Default, and the read-only properties leave no way to change a parsed
 * instance.
 */
using System;
using Zalrevel.Common.PCL;
using Zalrevel.PCL.Bluetooth.BLE;
using SELDETO.Guidelines;
using SELDETO.PCL.Common;

namespace SELDETO.Guidelines.Ventilation
{
    /// <summary>
    /// Use this type to set the number of ventilations in a ventilation cycle.
    /// </summary>
    public class VentilationCountGuideline : BaseCharacteristic
    {
        /// <summary>
        /// Default custom guideline for <see cref="VentilationCountGuideline"/>.
        /// </summary>
        public static readonly VentilationCountGuideline Default = new VentilationCountGuideline();

        private VentilationCountGuideline()
        {
            // The defaults are 2 ventilations per cycle for both rescuer modes and a minimum of 30
            // for ventilations-only mode.
            NumberOfVentilationsPerCycleForSingleRescuerCPR = 2;
            NumberOfVentilationsPerCycleForTwoRescuerCPR = 2;
            MinimumNumberOfVentilationsForVentilationsOnly = 30;
        }

        private VentilationCountGuideline(byte[] bytes)
        {
            this.NumberOfVentilationsPerCycleForSingleRescuerCPR = ByteParserHelper.GetU8(bytes, 0);
            this.NumberOfVentilationsPerCycleForTwoRescuerCPR = ByteParserHelper.GetU8(bytes, 1);
            this.MinimumNumberOfVentilationsForVentilationsOnly = ByteParserHelper.GetU16(bytes, 2);
        }           

        public int NumberOfVentilationsPerCycleForSingleRescuerCPR { get; }
        public int NumberOfVentilationsPerCycleForTwoRescuerCPR { get; }
        public int MinimumNumberOfVentilationsForVentilationsOnly { get; }

        public override Guid CharacteristicGuid => SeldetoConstants.Characteristic.GuidelinesService.VentilationCount;

        public override BaseCharacteristic Deserialize(byte[] bytes)
        {
            var guideline = new VentilationCountGuideline(bytes);
            // Only a zero single-rescuer count selects Default. Zeros in the other two fields are
            // kept.
            return guideline.NumberOfVentilationsPerCycleForSingleRescuerCPR <= 0 ? Default : guideline;
        }
    }
}
