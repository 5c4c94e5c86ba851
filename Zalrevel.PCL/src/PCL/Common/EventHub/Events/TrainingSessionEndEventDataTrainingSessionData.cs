/*
 * Holds identifying data for a training session as string properties serialized under snake_case
 * JSON names. LoadDictionaryData first lets the base class load its fields, then copies four
 * entries from the input dictionary.
 */
using Zalrevel.PCL.Common.EventHub.Events;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Zalrevel.PCL.Common.EventHub.Events
{
    public class TrainingSessionEndEventDataTrainingSessionData : EventHubEventBase
    {
        [JsonProperty(PropertyName = "training_session_id")]
        public string TrainingSessionId { get; set; }

        [JsonProperty(PropertyName = "training_session_type")]
        public string TrainingSessionType { get; set; }

        [JsonProperty(PropertyName = "training_session_name")]
        public string TrainingSessionName { get; set; }

        [JsonProperty(PropertyName = "training_session_duration")]
        public string TrainingSessionDuration { get; set; }

        public override void LoadDictionaryData(IDictionary<string, string> input)
        {
            // Unlike the score data type, each input label here is identical to its property name,
            // for example "TrainingSessionId".
            base.LoadDictionaryData(input);

            TrySetValue(input, "TrainingSessionId", "TrainingSessionId");
            TrySetValue(input, "TrainingSessionType", "TrainingSessionType");
            TrySetValue(input, "TrainingSessionName", "TrainingSessionName");
            TrySetValue(input, "TrainingSessionDuration", "TrainingSessionDuration");
        }
    }
}
