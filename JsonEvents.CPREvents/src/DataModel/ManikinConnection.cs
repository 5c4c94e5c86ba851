/*
 * Connection details: an id plus a nullable connect time in milliseconds, which is written as null
 * when unknown.
 */
using Newtonsoft.Json;

namespace JsonEvents.CPREvents.DataModel
{
    public class ManikinConnection
    {
        [JsonProperty("manikin_connect_id")]
        public string ManikinConnectId { get; set; }

        [JsonProperty("time_to_connect_ms")]
        public long? TimeToConnectInMs { get; set; }
    }
}
