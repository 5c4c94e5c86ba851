using System;
using Zalrevel.Common.PCL;
using Zalrevel.PCL.Bluetooth.BLE;
using SELDETO.Guidelines;
using SELDETO.PCL.Common;

namespace SELDETO.Guidelines.Ventilation
{
    /// <summary>
    /// Use this type to set the upper and lower limits for accepted ventilation inflation times.
    /// Defaults are lower: 0, upper: 65535.
    /// </summary>
    public class VentilationInflationTimeGuideline : BaseCharacteristic
    {       
        /// <summary>
        /// Default custom guideline for <see cref="VentilationInflationTimeGuideline"/>.
        /// </summary>
        public static readonly VentilationInflationTimeGuideline Default = new VentilationInflationTimeGuideline(new Limits(0, 65535));

        private VentilationInflationTimeGuideline(Limits limits)
        {
            VentilationInflationTimeLimitsMs = limits;
        }

        private VentilationInflationTimeGuideline(byte[] bytes)
        {
            VentilationInflationTimeLimitsMs = new Limits(ByteParserHelper.GetU16(bytes, 0), ByteParserHelper.GetU16(bytes, 2));
        }

        /// <summary>
        /// Returns the <see cref="Limits"/>.
        /// </summary>
        public Limits VentilationInflationTimeLimitsMs { get; }

        public override Guid CharacteristicGuid => SeldetoConstants.Characteristic.GuidelinesService.VentilationInflationTime;

        public override BaseCharacteristic Deserialize(byte[] bytes)
        {
            var guideline = new VentilationInflationTimeGuideline(bytes);
            return guideline.VentilationInflationTimeLimitsMs.Upper <= 0 ? Default : guideline;
        }
    }
}
