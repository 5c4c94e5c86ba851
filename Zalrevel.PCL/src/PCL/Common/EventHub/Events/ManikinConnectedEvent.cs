/*
 * Top-level event of type manikin_connected, schema 1.0.0, whose data section describes the
 * connected manikin.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Zalrevel.PCL.Common.EventHub.Events
{
    public class ManikinConnectedEvent : EventHubEventBaseProperties
    {
        [JsonProperty(PropertyName = "data")]
        public ManikinConnectedEventData Data { get; set; }

        public ManikinConnectedEvent() : base("manikin_connected", "1.0.0")
        {
        }

        /// <summary>
        /// Fills the header, then creates the data section on first use and forwards the dictionary
        /// so the manikin info and firmware check are evaluated.
        /// </summary>
        public override void LoadDictionaryData(IDictionary<string, string> input)
        {
            base.LoadDictionaryData(input);
            if (Data == null)
            {
                Data = new ManikinConnectedEventData();
            }
            Data.LoadDictionaryData(input);
        }
    }
}
