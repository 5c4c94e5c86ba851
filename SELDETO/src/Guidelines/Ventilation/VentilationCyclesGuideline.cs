/*
 * Reads the single-rescuer and two-rescuer minimum ventilation counts as two 16-bit values at
 * offsets 0 and 2 of a four-byte payload, with a shared Default of 2 and 2. The properties are
 * read-only and construction is private, so instances come only from Default or from Deserialize.
 */
using System;
using Zalrevel.Common.PCL;
using Zalrevel.PCL.Bluetooth.BLE;
using SELDETO.Guidelines;
using SELDETO.PCL.Common;

namespace SELDETO.Guidelines.Ventilation
{
    /// <summary>
    /// Use this type to set the number of ventilation cycles when providing CPR.
    /// </summary>
    public class VentilationCyclesGuideline : BaseCharacteristic
    {
        /// <summary>
        /// Default custom guideline for <see cref="VentilationCyclesGuideline"/>.
        /// </summary>
        public static readonly VentilationCyclesGuideline Default = new VentilationCyclesGuideline();

        private VentilationCyclesGuideline()
        {
            MinimumNumberOfVentilationsForSingleRescuerCPR = 2;
            MinimumNumberOfVentilationsForTwoRescuerCPR = 2;
        }

        private VentilationCyclesGuideline(byte[] bytes)
        {
            MinimumNumberOfVentilationsForSingleRescuerCPR = ByteParserHelper.GetU16(bytes, 0);
            MinimumNumberOfVentilationsForTwoRescuerCPR = ByteParserHelper.GetU16(bytes, 2);
        }

        public int MinimumNumberOfVentilationsForSingleRescuerCPR { get; }
        public int MinimumNumberOfVentilationsForTwoRescuerCPR { get; }

        public override Guid CharacteristicGuid => SeldetoConstants.Characteristic.GuidelinesService.VentilationCycles;

        public override BaseCharacteristic Deserialize(byte[] bytes)
        {
            var guideline = new VentilationCyclesGuideline(bytes);
            // A zero single-rescuer value returns Default, whatever the two-rescuer value at
            // offsets 2 and 3 holds.
            return guideline.MinimumNumberOfVentilationsForSingleRescuerCPR <= 0 ? Default : guideline;
        }
    }
}
