/*
 * Compression targets for training: depth bounds in millimetres and rate bounds in compressions
 * per minute. All are plain ints, so an unset value serializes as 0.
 */
using Newtonsoft.Json;

namespace JsonEvents.CPREvents.DataModel
{
    public class TrainingCompressionGuideline
    {
        [JsonProperty("max_depth_mm")]
        public int CompressionGuidelineMaxDepthMm { get; set; }

        [JsonProperty("min_depth_mm")]
        public int CompressionGuidelineMinDepthMm { get; set; }

        [JsonProperty("max_rate_comp_per_minute")]
        public int CompressionGuidelineMaxRateCompPerMinute { get; set; }

        [JsonProperty("min_rate_comp_per_minute")]
        public int CompressionGuidelineMinRateCompPerMinute { get; set; }
    }
}
