/*
 * Records whether a disconnect was started by the user. The flag defaults to false.
 */
using Newtonsoft.Json;

namespace JsonEvents.CPREvents.DataModel
{
    public class ManikinDisconnection
    {
        [JsonProperty("is_manikin_disconnect_user_initiated")]
        public bool IsDisconnectedFromUser { get; set; }
    }
}
