/*
 * Guidelines for a training session: a base guideline name, two behaviour flags, and nested
 * compression and ventilation targets.
 */
using Newtonsoft.Json;

namespace JsonEvents.CPREvents.DataModel
{
    public class TrainingSessionGuidelines
    {
        /// <summary>
        /// Defaults to "AHA". The nested guideline objects start as null and then serialize as
        /// null.
        /// </summary>
        [JsonProperty("base_guideline")]
        public string TrainingBaseGuideline { get; set; } = "AHA";

        [JsonProperty("is_training_5_initial_breaths_active")]
        public bool IsTraining5InitialBreathsActive { get; set; }

        [JsonProperty("is_score_reduction_on_to_deep_compression_active")]
        public bool IsScoreReductionOnToDeepCompressionActive { get; set; }

        [JsonProperty("compression_guideline")]
        public TrainingCompressionGuideline TrainingCompressionGuideline { get; set; }

        [JsonProperty("ventilation_guideline")]
        public TrainingVentilationGuideline TrainingVentilationGuideline { get; set; }
    }
}
