/*
 * Two nullable raw resting values. Each one is dropped from the JSON entirely when null, rather
 * than written as null.
 */
using Newtonsoft.Json;

namespace JsonEvents.CPREvents.DataModel
{
    public class ManikinCalibrationData
    {
        [JsonProperty("lifetime_current_raw_resting_value_2", NullValueHandling = NullValueHandling.Ignore)]
        public int? LifetimeCurrentRawRestingValue2 { get; set; }

        [JsonProperty("lifetime_current_raw_resting_value_8", NullValueHandling = NullValueHandling.Ignore)]
        public int? LifetimeCurrentRawRestingValue8 { get; set; }
    }
}
