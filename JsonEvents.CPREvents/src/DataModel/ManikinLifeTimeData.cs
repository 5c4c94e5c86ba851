/*
 * Lifetime counters from a manikin: compressions, ventilations, battery and power statistics, and
 * SkillGuide usage. Every value is nullable. With no NullValueHandling set, an unknown counter is
 * written as null instead of being dropped, so every key is always present.
 */
using Newtonsoft.Json;

namespace JsonEvents.CPREvents.DataModel
{
    public class ManikinLifeTimeData
    {
        [JsonProperty("lifetime_compression_count")]
        public int? TotalNumberOfCompressions { get; set; }

        [JsonProperty("lifetime_ventilation_count")]
        public int? TotalNumberOfVentilations { get; set; }

        [JsonProperty("lifetime_battery_change_count")]
        public int? NumberOfBatteryChanges { get; set; }

        [JsonProperty("lifetime_critical_battery_count")]
        public int? LifetimeCriticalBatteryCounter { get; set; }

        /// <summary>
        /// Run times are counted in minutes, as the JSON key suffixes state.
        /// </summary>
        [JsonProperty("lifetime_runtime_battery_minutes")]
        public int? RunTimeBatteryMinutes { get; set; }

        [JsonProperty("lifetime_runtime_power_minutes")]
        public int? RunTimePowerMinutes { get; set; }

        [JsonProperty("lifetime_power_on_count")]
        public int? NumberOfPowerOnEvents { get; set; }

        [JsonProperty("lifetime_power_button_press_count")]
        public int? NumberOfPowerButtonPressEvents { get; set; }

        [JsonProperty("lifetime_skillguide_button_press_count")]
        public int? SkillguideButtonPressCount { get; set; }

        [JsonProperty("lifetime_skillguide_runtime_minutes")]
        public int? SkillguideRunTimeMinutes { get; set; }

    }
}
