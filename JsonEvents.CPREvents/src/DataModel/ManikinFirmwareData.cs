/*
 * Firmware-update payload: an event type string plus the list of modules involved, each described
 * by a FirmwareModuleData.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace JsonEvents.CPREvents.DataModel
{
    public class ManikinFirmwareData
    {
        [JsonProperty("dfu_event_type")]
        public string FirmwareEventType { get; set; }

        [JsonProperty("dfu_data")]
        public List<FirmwareModuleData> FirmwareModules { get; set; }
    }
}
