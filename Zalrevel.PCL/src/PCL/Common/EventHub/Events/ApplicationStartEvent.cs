/*
 * Top-level event of type application_session_start, schema 1.0.0, whose data section holds
 * application info.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Zalrevel.PCL.Common.EventHub.Events
{
    public class ApplicationStartEvent : EventHubEventBaseProperties
    {
        [JsonProperty(PropertyName = "data")]
        public ApplicationStartEventData Data { get; set; }

        public ApplicationStartEvent() : base("application_session_start", "1.0.0")
        {
        }

        /// <summary>
        /// Fills the shared header fields first, then creates the data object on first use and
        /// passes the same dictionary down. Until this runs, data serializes as null.
        /// </summary>
        public override void LoadDictionaryData(IDictionary<string, string> input)
        {
            base.LoadDictionaryData(input);
            if (Data == null)
            {
                Data = new ApplicationStartEventData();
            }
            Data.LoadDictionaryData(input);
        }
    }
}
