/*
 * Reads the minimum volume in millilitres that counts as a ventilation from a 16-bit value at
 * offsets 0 and 1 of the payload. A zero value is treated as unset, and the shared Default of 50
 * ml is returned instead. The value is read-only once parsed.
 */
using System;
using Zalrevel.Common.PCL;
using Zalrevel.PCL.Bluetooth.BLE;
using SELDETO.Guidelines;
using SELDETO.PCL.Common;

namespace SELDETO.Guidelines.Ventilation
{
    public class VentilationDetection : BaseCharacteristic
    {
        /// <summary>
        /// Default custom guideline for <see cref="VentilationDetection"/>.
        /// </summary>
        public static readonly VentilationDetection Default = new VentilationDetection();

        private VentilationDetection()
        {
            MinimumVolumeForVentilationDetectionMl = 50;
        }

        private VentilationDetection(byte[] bytes)
        {
            this.MinimumVolumeForVentilationDetectionMl = ByteParserHelper.GetU16(bytes, 0);
        }

        public ushort MinimumVolumeForVentilationDetectionMl { get; }

        public override Guid CharacteristicGuid => SeldetoConstants.Characteristic.GuidelinesService.VentilationDetection;

        public override BaseCharacteristic Deserialize(byte[] bytes)
        {
            var guideline = new VentilationDetection(bytes);
            return guideline.MinimumVolumeForVentilationDetectionMl <= 0 ? Default : guideline;
        }
    }
}
