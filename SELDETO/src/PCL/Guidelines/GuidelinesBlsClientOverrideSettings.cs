/*
 * Models a guidelines-service BLE characteristic that holds one 32-bit set of BLS settings flags
 * the client can override, and converts it to and from the characteristic's raw bytes.
 */
using System;
using Zalrevel.Common.PCL;
using SELDETO.PCL.Common;

namespace SELDETO.PCL.Guidelines
{
    public class GuidelinesBlsClientOverrideSettings : BaseCharacteristic
    {
        private GuidelinesBlsClientOverrideSettings()
        {
            ClientOverrideSettingsFlags = BlsSettingsFlags.HandPositionScoring;
        }

        private GuidelinesBlsClientOverrideSettings(byte[] bytes)
        {
            // The flags are read from offset 0 of the received bytes.
            ClientOverrideSettingsFlags = (BlsSettingsFlags) ByteParserHelper.GetU32(bytes, 0);
        }

        public BlsSettingsFlags ClientOverrideSettingsFlags { get; set; }

        public override Guid CharacteristicGuid
        {
            get { return SeldetoConstants.Characteristic.GuidelinesService.BlsClientOverrideSettings; }
        }

        public override byte[] Serialize()
        {
            // BitConverter produces four bytes in the platform's byte order.
            return BitConverter.GetBytes((uint) ClientOverrideSettingsFlags);
        }

        public override BaseCharacteristic Deserialize(byte[] bytes)
        {
            return new GuidelinesBlsClientOverrideSettings(bytes);
        }

        /// <summary>
        /// The constructors are private, so instances come only from this shared Default or from
        /// Deserialize. The flags setter is public, so changing Default's flags changes them for
        /// every user of Default.
        /// </summary>
        public static readonly GuidelinesBlsClientOverrideSettings Default = new GuidelinesBlsClientOverrideSettings();
    }
}
