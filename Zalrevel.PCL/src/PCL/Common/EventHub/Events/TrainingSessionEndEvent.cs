/*
 * Top-level event of type training_session_end, schema 1.0.0, whose data section carries training
 * session and score details.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Zalrevel.PCL.Common.EventHub.Events
{
    public class TrainingSessionEndEvent : EventHubEventBaseProperties
    {
        [JsonProperty(PropertyName = "data")]
        public TrainingSessionEndEventData Data { get; set; }

        public TrainingSessionEndEvent() : base("training_session_end", "1.0.0")
        {
        }

        /// <summary>
        /// Fills the header first, then creates the data section on first use and forwards the
        /// dictionary to it.
        /// </summary>
        public override void LoadDictionaryData(IDictionary<string, string> input)
        {
            base.LoadDictionaryData(input);
            if (Data == null)
            {
                Data = new TrainingSessionEndEventData();
            }
            Data.LoadDictionaryData(input);
        }
    }
}
