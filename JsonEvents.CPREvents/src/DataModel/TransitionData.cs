/*
 * An interaction type with an optional value. The value key is left out of the JSON when null.
 */
using Newtonsoft.Json;

namespace JsonEvents.CPREvents.DataModel
{
    public class TransitionData
    {
        [JsonProperty("interaction_type")]
        public string InteractionType { get; set; }

        [JsonProperty("interaction_value", NullValueHandling = NullValueHandling.Ignore)]
        public string Value { get; set; }
    }
}
