/*
 * A session id plus its measured duration. The duration key is left out of the JSON when null.
 */
using Newtonsoft.Json;

namespace JsonEvents.CPREvents.DataModel
{
    public class TrainingSessionInfo
    {
        [JsonProperty("training_session_id")]
        public string TrainingSessionId { get; set; }

        [JsonProperty("training_session_measured_duration_ms", NullValueHandling = NullValueHandling.Ignore)]
        public int? MeasuredTrainingSessionDurationSeconds { get; set; }
    }
}
