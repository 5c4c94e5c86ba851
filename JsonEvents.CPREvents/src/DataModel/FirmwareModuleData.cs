/*
 * One firmware module's name, with its current version and the version available to update to,
 * written under update_firmware_version.
 */
using Newtonsoft.Json;

namespace JsonEvents.CPREvents.DataModel
{
    public class FirmwareModuleData
    {
        [JsonProperty("module_name")]
        public string ModuleName { get; set; }

        [JsonProperty("current_firmware_version")]
        public string CurrentFirmwareVersion { get; set; }

        [JsonProperty("update_firmware_version")]
        public string AvailableFirmwareVersion { get; set; }
    }
}
