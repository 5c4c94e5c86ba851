/*
 * Describes a ShockLink device: name, serial number, BLE firmware version and whether new firmware
 * is available. Unset strings serialize as null, and the flag defaults to false.
 */
using JsonEvents.CPREvents.ClientSpecificClass.Abstractions;
using JsonEvents.CPREvents.ClientSpecificClass.DeviceInfo;
using Newtonsoft.Json;

namespace JsonEvents.CPREvents.DataModel
{
    public class ShockLinkInfo
    {
        [JsonProperty("shocklink_name")]
        public string ShockLinkName { get; set; }

        [JsonProperty("shocklink_serial_number")]
        public string ShockLinkSerialNumber { get; set; }

        [JsonProperty("firmware_version")]
        public string BleFirmwareVersion { get; set; }

        [JsonProperty("new_firmware_available")]
        public bool IsNewFirmwareAvailable { get; set; }
    }
}
