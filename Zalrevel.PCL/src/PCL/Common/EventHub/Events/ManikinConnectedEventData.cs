/*
 * Data section of the manikin_connected event, wrapping the connected_manikin_info object.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Zalrevel.PCL.Common.EventHub.Events
{
    public class ManikinConnectedEventData: EventHubEventBase
    {
        [JsonProperty(PropertyName = "connected_manikin_info")]
        public ManikinConnectedEventDataManikinInfo ManikinInfo { get; set; }

        /// <summary>
        /// Creates the manikin info once and reuses it, passing the full dictionary through
        /// unchanged.
        /// </summary>
        public override void LoadDictionaryData(IDictionary<string, string> input)
        {
            base.LoadDictionaryData(input);
            if (ManikinInfo == null)
            {
                ManikinInfo = new ManikinConnectedEventDataManikinInfo();
            }
            ManikinInfo.LoadDictionaryData(input);
        }
    }
}
