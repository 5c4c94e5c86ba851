/*
 * Ventilation targets: volume bounds in millilitres and rate bounds in ventilations per minute. As
 * plain ints, they serialize as 0 when not set.
 */
using Newtonsoft.Json;

namespace JsonEvents.CPREvents.DataModel
{
    public class TrainingVentilationGuideline
    {
        [JsonProperty("max_volume_ml")]
        public int VentilationGuidelineMaxVolumeMl { get; set; }

        [JsonProperty("min_volume_ml")]
        public int VentilationGuidelineMinVolumeMl { get; set; }

        [JsonProperty("max_rate_vent_per_minute")]
        public int VentilationGuidelineMaxRateVentPerMinute { get; set; }

        [JsonProperty("min_rate_vent_per_minute")]
        public int VentilationGuidelineMinRateVentPerMinute { get; set; }
    }
}
