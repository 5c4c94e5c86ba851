/*
 * Element-interaction payload: the page context is always written, while the element name and the
 * nested data are left out when null. The nested data goes under transaction_data.
 */
using Newtonsoft.Json;

namespace JsonEvents.CPREvents.DataModel
{
    public class UserInteractionData
    {
        [JsonProperty("page_context")]
        public string PageContext { get; set; }

        [JsonProperty("page_element_name", NullValueHandling = NullValueHandling.Ignore)]
        public string PageElementName { get; set; }
        
        [JsonProperty("transaction_data", NullValueHandling = NullValueHandling.Ignore)]
        public TransitionData TransitionData { get; set; }
    }
}
