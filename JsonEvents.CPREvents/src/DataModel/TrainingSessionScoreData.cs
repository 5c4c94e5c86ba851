/*
 * Results of a training session, held as nullable numbers plus an improvement hint. Percentages
 * and averages are doubles and counts are ints. Average compressions per cycle is the exception:
 * it is a double, while average ventilations per cycle is an int. Nothing here computes or checks
 * the values. With no NullValueHandling set, an unknown metric is written as null, so every key
 * appears in the JSON.
 */
using Newtonsoft.Json;

namespace JsonEvents.CPREvents.DataModel
{
    public class TrainingSessionScoreData
    {
        [JsonProperty("hint_for_improvement")]
        public string ImprovementHint { get; set; }

        [JsonProperty("total_score_percentage")]
        public double? TotalScorePercentage { get; set; }

        [JsonProperty("compression_score_percentage")]
        public double? CompressionScorePercentage { get; set; }

        [JsonProperty("compression_count")]
        public int? CompressionCount { get; set; }

        [JsonProperty("ventilation_count")]
        public int? VentilationCount { get; set; }

        [JsonProperty("ventilation_score_percentage")]
        public double? VentilationScorePercentage { get; set; }

        /// <summary>
        /// These three shares sort ventilations into too low, too high and adequate volume.
        /// </summary>
        [JsonProperty("too_low_volume_percentage")]
        public double? VentilationsTooLowVolumePercentage { get; set; }

        [JsonProperty("too_high_volume_percentage")]
        public double? VentilationsTooHighVolumePercentage { get; set; }

        [JsonProperty("adequate_volume_percentage")]
        public double? VentilationsAdequateVolumePercentage { get; set; }

        /// <summary>
        /// Mean ventilation volume in millilitres.
        /// </summary>
        [JsonProperty("average_volume_ml")]
        public double? AverageVentilationVolumeMl { get; set; }

        [JsonProperty("average_ventilations_per_cycle_count")]
        public int? AverageVentilationsPerCycleCount { get; set; }

        [JsonProperty("flow_fraction_percentage")]
        public double? FlowFractionPercentage { get; set; }

        /// <summary>
        /// Mean compression depth in millimetres.
        /// </summary>
        [JsonProperty("average_depth_mm")]
        public double? AverageCompressionDepthMm { get; set; }

        [JsonProperty("adequate_compression_release_percentage")]
        public double? CompressionsCompleteReleasePercentage { get; set; }

        /// <summary>
        /// Depth shares: adequate, too shallow and too deep.
        /// </summary>
        [JsonProperty("adequate_depth_percentage")]
        public double? CompressionsAdequateDepthPercentage { get; set; }

        [JsonProperty("too_shallow_depth_percentage")]
        public double? CompressionsTooShallowPercentage { get; set; }

        [JsonProperty("too_deep_depth_percentage")]
        public double? CompressionsTooDeepPercentage { get; set; }

        /// <summary>
        /// Rate shares: adequate, too fast and too slow, followed by the mean rate.
        /// </summary>
        [JsonProperty("adequate_compression_rate_percentage")]
        public double? AdequateCompressionRatePercentage { get; set; }

        [JsonProperty("too_fast_compression_rate_percentage")]
        public double? TooFastCompressionRatePercentage { get; set; }

        [JsonProperty("too_slow_compression_rate_percentage")]
        public double? TooSlowCompressionRatePercentage { get; set; }

        [JsonProperty("average_compression_rate")]
        public double? AverageCompressionRate { get; set; }

        [JsonProperty("average_compressions_per_cycle_count")]
        public double? AverageCompressionPerCycleCount { get; set; }

        [JsonProperty("adequate_hand_position_percentage")]
        public double? CompressionsWithCorrectHandPositionPercentage { get; set; }

        [JsonProperty("compression_decompression_ratio")]
        public double? CompressionDecompressionRatio { get; set; }

        /// <summary>
        /// Plain event counts, written as null when not reported.
        /// </summary>
        [JsonProperty("foreign_objects_removed_count")]
        public int? ForeignObjectsRemovedCount { get; set; }

        [JsonProperty("baby_cries_count")]
        public int? BabyCriesCount { get; set; }

    }
}
