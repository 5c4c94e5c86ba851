/*
 * Describes a connected manikin: its identity fields, BLE firmware version and two capability
 * flags. String fields serialize as null when unset. Both booleans are always written and default
 * to false.
 */
using JsonEvents.CPREvents.ClientSpecificClass.Abstractions;
using JsonEvents.CPREvents.ClientSpecificClass.DeviceInfo;
using Newtonsoft.Json;

namespace JsonEvents.CPREvents.DataModel
{
    public class ManikinInfo
    {
        [JsonProperty("manikin_name")]
        public string ManikinName { get; set; }

        [JsonProperty("manikin_type")]
        public string ManikinType { get; set; }

        [JsonProperty("manikin_mac_address")]
        public string ManikinMacAddress { get; set; }

        [JsonProperty("manikin_serial_number")]
        public string ManikinSerialNumber { get; set; }

        /// <summary>
        /// Serialized under the key firmware_version, the same key ShockLinkInfo uses for its
        /// firmware.
        /// </summary>
        [JsonProperty("firmware_version")]
        public string BleFirmwareVersion { get; set; }

        [JsonProperty("new_firmware_available")]
        public bool IsNewFirmwareAvailable { get; set; }

        [JsonProperty("supports_15_to_2_compressions_mode")]
        public bool Is15To2CompressionsModeSupported { get; set; }

    }
}
