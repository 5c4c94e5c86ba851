/*
 * Models a read-only guidelines-service characteristic that reports the device's default BLS
 * settings flags and the mask of flags a client may write. It can be parsed from bytes but not
 * serialized.
 */
using System;
using Zalrevel.Common.PCL;
using SELDETO.PCL.Common;

namespace SELDETO.PCL.Guidelines
{
    public class GuidelinesBlsDefaultSettings : BaseCharacteristic
    {
        private GuidelinesBlsDefaultSettings()
        {
            DefaultSettingsFlags = BlsSettingsFlags.HandPositionScoring;
            // Used before any device data is read: four flags are writable, and only hand position
            // scoring is on by default.
            WritableFlags = (BlsSettingsFlags.HandPositionScoring | BlsSettingsFlags.InflationTimeScoring | BlsSettingsFlags.PreVentilation1 | BlsSettingsFlags.PreVentilation2);
        }

        private GuidelinesBlsDefaultSettings(byte[] bytes)
        {
            DefaultSettingsFlags = (BlsSettingsFlags) ByteParserHelper.GetU32(bytes, 0);
            // The writable mask is read at offset 4, after the default flags at offset 0, so the
            // buffer must reach past offset 4.
            WritableFlags = (BlsSettingsFlags)ByteParserHelper.GetU32(bytes, 4);
        }
        public BlsSettingsFlags DefaultSettingsFlags { get; }
        public BlsSettingsFlags WritableFlags { get; }

        public override Guid CharacteristicGuid
        {
            get { return SeldetoConstants.Characteristic.GuidelinesService.BlsDefaultSettings; }
        }

        public override byte[] Serialize()
        {
            // Any attempt to serialize this characteristic throws, including calls made through
            // the BaseCharacteristic type.
            throw new NotSupportedException("Default settings are read-only.");
        }
        public override BaseCharacteristic Deserialize(byte[] bytes)
        {
            return new GuidelinesBlsDefaultSettings(bytes);
        }

        public static readonly GuidelinesBlsDefaultSettings Default = new GuidelinesBlsDefaultSettings();
    }
}
