using System;
using Zalrevel.Common.PCL;
using Zalrevel.PCL.Bluetooth.BLE;
using SELDETO.Guidelines;
using SELDETO.PCL.Common;

namespace SELDETO.Guidelines.Ventilation
{
    /// <summary>
    /// Use this type to set the upper and lower limits for accepted ventilation volumes.
    /// Defaults are lower: 400, upper: 900.
    /// </summary>
    public class VentilationVolumeGuideline : BaseCharacteristic
    {
        /// <summary>
        /// Default custom guideline for <see cref="VentilationVolumeGuideline"/>.
        /// </summary>
        public static readonly VentilationVolumeGuideline Default = new VentilationVolumeGuideline(new Limits(400, 900));

        private VentilationVolumeGuideline()
        {
        }

        private VentilationVolumeGuideline(Limits limits)
        {
            VentilationVolumeLimitsMl = limits;
        }

        private VentilationVolumeGuideline(byte[] bytes)
        {
            VentilationVolumeLimitsMl = new Limits(ByteParserHelper.GetU16(bytes, 0), ByteParserHelper.GetU16(bytes, 2));
        }

        /// <summary>
        /// Returns the <see cref="Limits"/>.
        /// </summary>
        public Limits VentilationVolumeLimitsMl { get; }

        public override Guid CharacteristicGuid => SeldetoConstants.Characteristic.GuidelinesService.VentilationVolume;

        public override BaseCharacteristic Deserialize(byte[] bytes)
        {
            var guideline = new VentilationVolumeGuideline(bytes);
            return guideline.VentilationVolumeLimitsMl.Upper <= 0 ? Default : guideline;
        }
    }
}
