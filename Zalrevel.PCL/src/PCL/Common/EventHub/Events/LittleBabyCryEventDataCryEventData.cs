/*
 * Leaf of the little_baby_cry event tree, holding the device id, name, serial number and crying
 * reason as strings.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Zalrevel.PCL.Common.EventHub.Events
{
    public class LittleBabyCryEventDataCryEventData: EventHubEventBase
    {
        [JsonProperty(PropertyName = "little_baby_device_id")]
        public string LittleBabyDeviceId { get; set; }
        
        /// <summary>
        /// The JSON names on this property and the serial number use mixed capitalization, and the
        /// output keeps it exactly as written.
        /// </summary>
        [JsonProperty(PropertyName = "Little_baby_name")]
        public string LittleBabyName { get; set; }
        
        [JsonProperty(PropertyName = "little_Baby_serial_number")]
        public string LittleBabySerialNumber { get; set; }
        
        [JsonProperty(PropertyName = "little_baby_crying_reason")]
        public string LittleBabyCryingReason { get; set; }
        
        /// <summary>
        /// Each dictionary key matches its property name one to one. An absent key leaves that
        /// property unchanged.
        /// </summary>
        public override void LoadDictionaryData(IDictionary<string, string> input)
        {
            base.LoadDictionaryData(input);
            TrySetValue(input, "LittleBabyDeviceId", nameof(LittleBabyDeviceId));
            TrySetValue(input, "LittleBabyName", nameof(LittleBabyName));
            TrySetValue(input, "LittleBabySerialNumber", nameof(LittleBabySerialNumber));
            TrySetValue(input, "LittleBabyCryingReason", nameof(LittleBabyCryingReason));
        }
    }
}
