/*
 * Holds end-of-session score data as string properties that serialize to snake_case JSON names
 * through the JsonProperty attributes. LoadDictionaryData fills the object from a string
 * dictionary whose keys are display-style labels. The base class loads its own fields first. Each
 * TrySetValue call then pairs one input label with the name of one property declared here. Every
 * value stays a string, so numbers keep whatever text form the input gave them.
 */
using Zalrevel.PCL.Common.EventHub.Events;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Zalrevel.PCL.Common.EventHub.Events
{
    public class TrainingSessionEndEventDataSeldetoScoreData : EventHubEventBase
    {
        /// <summary>
        /// The JsonProperty names, not the C# property names, become the field names in serialized
        /// JSON, so renaming a property leaves the output unchanged while editing these strings
        /// changes it.
        /// </summary>
        [JsonProperty(PropertyName = "race_mode")]
        public string RaceMode { get; set; }

        [JsonProperty(PropertyName = "session_end_reason")]
        public string SessionEndReason { get; set; }

        [JsonProperty(PropertyName = "session_set_duration")]
        public string SessionSetDuration { get; set; }

        [JsonProperty(PropertyName = "hint_for_improvement")]
        public string HintForImprovement { get; set; }

        [JsonProperty(PropertyName = "compression_score")]
        public string CompressionScore { get; set; }

        [JsonProperty(PropertyName = "number_of_compressions")]
        public string NumberOfCompressions { get; set; }

        [JsonProperty(PropertyName = "percent_adequate_depth")]
        public string PercentAdequateDepth { get; set; }

        [JsonProperty(PropertyName = "percent_too_shallow_depth")]
        public string PercentTooShallowDepth { get; set; }

        [JsonProperty(PropertyName = "average_depth")]
        public string AverageDepth { get; set; }

        [JsonProperty(PropertyName = "percent_adequate_rate")]
        public string PercentAdequateRate { get; set; }

        [JsonProperty(PropertyName = "percent_too_fast_rate")]
        public string PercentTooFastRate { get; set; }

        [JsonProperty(PropertyName = "percent_too_slow_rate")]
        public string PercentTooSlowRate { get; set; }

        [JsonProperty(PropertyName = "average_rate")]
        public string AverageRate { get; set; }

        [JsonProperty(PropertyName = "ventilation_score")]
        public string VentilationScore { get; set; }

        [JsonProperty(PropertyName = "number_of_ventilations")]
        public string NumberOfVentilations { get; set; }

        [JsonProperty(PropertyName = "percentage_adequate_volume")]
        public string PercentageAdequateVolume { get; set; }

        [JsonProperty(PropertyName = "percentage_too_high_volume")]
        public string PercentageTooHighVolume { get; set; }

        [JsonProperty(PropertyName = "average_volume")]
        public string AverageVolume { get; set; }

        [JsonProperty(PropertyName = "average_number_of_ventilations_per_cycle")]
        public string AverageNumberOfVentilationsPerCycle { get; set; }

        [JsonProperty(PropertyName = "average_number_of_compressions_per_cycle")]
        public string AverageNumberOfCompressionsPerCycle { get; set; }

        [JsonProperty(PropertyName = "percentage_of_compressions_with_adequate_release")]
        public string PercentageOfCompressionsWithAdequateRelease { get; set; }

        /// <summary>
        /// Each TrySetValue call below passes an input label first and the target property name
        /// second, and the second argument must match a property declared on this class.
        /// </summary>
        public override void LoadDictionaryData(IDictionary<string, string> input)
        {
            // Runs before the calls below so that the fields handled by the base class are loaded
            // first.
            base.LoadDictionaryData(input);

            // Labels are passed exactly as written, with mixed spacing and casing, for example
            // "PercentAdequateDepth" beside "Percent adequate Rate", so they must match the keys
            // the input dictionary uses.
            TrySetValue(input, "RaceMode", "RaceMode");
            TrySetValue(input, "SessionEndReason", "SessionEndReason");
            // The label and the property name differ here: the "Total Time" entry feeds
            // SessionSetDuration.
            TrySetValue(input, "Total Time", "SessionSetDuration");

            TrySetValue(input, "Hint For Improvement", "HintForImprovement");
            TrySetValue(input, "Compression Score", "CompressionScore");
            TrySetValue(input, "Number of compressions", "NumberOfCompressions");
            TrySetValue(input, "PercentAdequateDepth", "PercentAdequateDepth");
            TrySetValue(input, "Percent TooShallowDepth", "PercentTooShallowDepth");
            TrySetValue(input, "Average Compression Depth", "AverageDepth");
            TrySetValue(input, "Percent adequate Rate", "PercentAdequateRate");
            TrySetValue(input, "Percent Compressions Too Fast", "PercentTooFastRate");
            TrySetValue(input, "Percent Compressions Too Slow", "PercentTooSlowRate");
            TrySetValue(input, "Average Compression Rate", "AverageRate");
            TrySetValue(input, "Ventilation Score", "VentilationScore");
            TrySetValue(input, "Number Of Ventilations", "NumberOfVentilations");
            TrySetValue(input, "Percentage Adequate Volume", "PercentageAdequateVolume");
            TrySetValue(input, "Percentage Too High Volume", "PercentageTooHighVolume");
            TrySetValue(input, "Average Volume", "AverageVolume");
            // The labels name cycle counts while the properties are named as per-cycle averages,
            // so "Number Of Ventilation Cycles" feeds AverageNumberOfVentilationsPerCycle and the
            // next line does the same for compressions.
            TrySetValue(input, "Number Of Ventilation Cycles", "AverageNumberOfVentilationsPerCycle");
            TrySetValue(input, "Number Of Compression Cycles", "AverageNumberOfCompressionsPerCycle");
            TrySetValue(input, "Percent Compressions With Complete Release", "PercentageOfCompressionsWithAdequateRelease");
        }
    }
}
