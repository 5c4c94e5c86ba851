using System;
using Zalrevel.Common.PCL;
using Zalrevel.PCL.Bluetooth.BLE;
using SELDETO.Guidelines;
using SELDETO.PCL.Common;

namespace SELDETO.Guidelines.Ventilation
{
    /// <summary>
    /// Use this type to set the upper and lower limits for accepted ventilation rates.
    /// Defaults are lower: 0, upper: 65535.
    /// </summary>
    public class VentilationRateGuideline : BaseCharacteristic
    {
        /// <summary>
        /// Default custom guideline for <see cref="VentilationRateGuideline"/>.
        /// </summary>
        public static readonly VentilationRateGuideline Default = new VentilationRateGuideline(new Limits(0, 65535));

        private VentilationRateGuideline(Limits limits)
        {
            VentilationRateLimitsVpm = limits;
        }

        private VentilationRateGuideline(byte[] bytes)
        {
            VentilationRateLimitsVpm = new Limits(ByteParserHelper.GetU8(bytes, 0), ByteParserHelper.GetU8(bytes, 1));
        }

        /// <summary>
        /// Returns the <see cref="Limits"/>.
        /// </summary>
        public Limits VentilationRateLimitsVpm { get; }

        public override Guid CharacteristicGuid => SeldetoConstants.Characteristic.GuidelinesService.VentilationRate;

        public override BaseCharacteristic Deserialize(byte[] bytes)
        {
            var guideline = new VentilationRateGuideline(bytes);
            return guideline.VentilationRateLimitsVpm.Upper <= 0 ? Default : guideline;
        }
    }
}
