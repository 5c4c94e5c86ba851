/*
 * Reads the high-alert inactivity timeout in seconds for ventilation feedback from the first byte
 * of the payload, so the value ranges from 0 to 255. A zero value is treated as unset, and
 * Deserialize returns the shared Default of 10 seconds instead.
 */
using System;
using Zalrevel.Common.PCL;
using Zalrevel.PCL.Bluetooth.BLE;
using SELDETO.Guidelines;
using SELDETO.PCL.Common;

namespace SELDETO.Guidelines.Ventilation
{
    public class VentilationInactivityGuideline : BaseCharacteristic
    {
        /// <summary>
        /// Default custom guideline for <see cref="VentilationInactivityGuideline"/>.
        /// </summary>
        public static readonly VentilationInactivityGuideline Default = new VentilationInactivityGuideline();

        private VentilationInactivityGuideline()
        {
            FBLevel3TimeoutHighAlertSeconds = 10;
        }

        private VentilationInactivityGuideline(byte[] bytes)
        {
            FBLevel3TimeoutHighAlertSeconds = ByteParserHelper.GetU8(bytes, 0);
        }

        public int FBLevel3TimeoutHighAlertSeconds { get; }

        public override Guid CharacteristicGuid => SeldetoConstants.Characteristic.GuidelinesService.VentilationInactivity;

        public override BaseCharacteristic Deserialize(byte[] bytes)
        {
            var guideline = new VentilationInactivityGuideline(bytes);
            return guideline.FBLevel3TimeoutHighAlertSeconds <= 0 ? Default : guideline;
        }
    }
}
