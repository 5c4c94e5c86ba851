/*
 * Training run setup: an optional expected duration that is left out of the JSON when null, a
 * protocol name, and a scoring mode.
 */
using Newtonsoft.Json;

namespace JsonEvents.CPREvents.DataModel
{
    public class TrainingSessionConfiguration
    {
        [JsonProperty("training_session_expected_duration_ms", NullValueHandling = NullValueHandling.Ignore)]
        public int? TrainingSessionExpectedDurationMs { get; set; }

        [JsonProperty("cpr_protocol")]
        public string TrainingProtocol { get; set; }

        /// <summary>
        /// Defaults to "Disabled" when no mode is set.
        /// </summary>
        [JsonProperty("moving_average_scoring_mode")]
        public string MovingAverageScoreMode { get; set; } = "Disabled";
    }
}
