/*
 * Feedback and scoring options chosen for a training session. Booleans default to false and the
 * score limits to 0, so an unset settings object still writes every key.
 */
using Newtonsoft.Json;

namespace JsonEvents.CPREvents.DataModel
{
    public class TrainingSessionSettings
    {
        [JsonProperty("training_session_id")]
        public string TrainingSessionId { get; set; }

        /// <summary>
        /// The JSON key keeps a capital T, so consumers must match it exactly.
        /// </summary>
        [JsonProperty("is_Training_feedback_active")]
        public bool IsTrainingFeedbackActive { get; set; }

        [JsonProperty("is_handposition_active")]
        public bool IsHandPositionActive { get; set; }

        [JsonProperty("is_compression_descompression_ratio_active")]
        public bool IsCompressionDescompressionRatioActive { get; set; }

        [JsonProperty("is_ventilation_audio_alerts_active")]
        public bool IsVentilationAudioAlertsActive { get; set; }

        [JsonProperty("user_selected_compression_depth_units")]
        public string UserSelectedCompressionDepthUnits { get; set; }

        /// <summary>
        /// The lower and upper score limits are doubles with no range or order check here.
        /// </summary>
        [JsonProperty("lower_limit_score_level_percentage")]
        public double LowerLimitScoreLevelPercentage { get; set; }

        [JsonProperty("upper_limit_score_level_percentage")]
        public double UpperLimitScoreLevelPercentage { get; set; }

    }
}
