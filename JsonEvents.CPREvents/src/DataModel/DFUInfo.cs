/*
 * DfuInfo records one firmware update attempt: its id, whether it succeeded, the module updated,
 * and the firmware versions before and after.
 */
using Newtonsoft.Json;

namespace JsonEvents.CPREvents.DataModel
{
    public class DfuInfo
    {
        [JsonProperty("dfu_id")]
        public string DfuId
        {
            get;
            set;
        }

        [JsonProperty("is_dfu_successful")]
        public bool IsDfuSuccessful
        {
            get;
            set;
        }

        [JsonProperty("module")]
        public string ModuleName
        {
            get;
            set;
        }

        /// <summary>
        /// The C# names differ from the wire names: CurrentFirmwareVersion is written as
        /// old_firmware_version and AvailableFirmwareVersion as new_firmware_version.
        /// </summary>
        [JsonProperty("old_firmware_version")]
        public string CurrentFirmwareVersion
        {
            get;
            set;
        }

        [JsonProperty("new_firmware_version")]
        public string AvailableFirmwareVersion
        {
            get;
            set;
        }      
    }
}
