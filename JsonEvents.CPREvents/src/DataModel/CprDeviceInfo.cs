/*
 * Carries a CPR device's serial number and firmware version as strings under snake_case JSON keys.
 */
using Newtonsoft.Json;

namespace JsonEvents.CPREvents.DataModel
{
    public class CprDeviceInfo
    {
        [JsonProperty("cpr_serial_number")]
        public string CprSerialNumber { get; set; }
        
        [JsonProperty("firmware_version")]
        public string FirmwareVersion { get; set; }        
    }
}
