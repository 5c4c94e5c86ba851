/*
 * CprSession is the result record of one CPR session, serialized by Newtonsoft under snake_case
 * keys. It holds an identifier, time values in milliseconds as long, session and surface type
 * strings, quality percentages and averages as double, and compression and pause counts as int.
 * Properties are independent setters: nothing here derives the percentages from the counts or
 * checks their ranges, so the producer must keep them consistent.
 */
using Newtonsoft.Json;

namespace JsonEvents.CPREvents.DataModel
{
    public class CprSession
    {
        [JsonProperty("cpr_session_id")]
        public string CprSessionID { get; set; }

        /// <summary>
        /// Milliseconds are held as long; an int would overflow after about 24.8 days' worth of
        /// milliseconds.
        /// </summary>
        [JsonProperty("session_date_time_ms")]
        public long SessionDateTimeMs { get; set; }

        [JsonProperty("duration_ms")]
        public long DurationMs { get; set; }

        [JsonProperty("session_type")]
        public string SessionType { get; set; }

        [JsonProperty("surface_type")]
        public string SurfaceType { get; set; }

        /// <summary>
        /// A JSON document without rosc leaves this false, the bool default.
        /// </summary>
        [JsonProperty("rosc")]
        public bool Rosc { get; set; }

        /// <summary>
        /// Stored as given; no clamping to 0-100 or any other range is applied here.
        /// </summary>
        [JsonProperty("compressions_adequate_depth_percentage")]
        public double CompressionsAdequateDepthPercentage { get; set; }

        [JsonProperty("compressions_adequate_rate_percentage")]
        public double CompressionsAdequateRatePercentage { get; set; }

        [JsonProperty("compressions_adequate_release_percentage")]
        public double CompressionsAdequateReleasePercentage { get; set; }

        [JsonProperty("flow_fraction_percentage")]
        public double FlowFractionPercentage { get; set; }

        /// <summary>
        /// The unit appears only in the JSON key average_depth_mm, not in the property name.
        /// </summary>
        [JsonProperty("average_depth_mm")]
        public double AverageDepth { get; set; }

        [JsonProperty("average_rate")]
        public double AverageRate { get; set; }

        [JsonProperty("average_peak_force")]
        public double AveragePeakForce { get; set; }

        /// <summary>
        /// The adequate-depth, adequate-rate and adequate-release counts below are set separately
        /// from this total and are not checked against it.
        /// </summary>
        [JsonProperty("number_of_compressions")]
        public int NumberOfCompressions { get; set; }

        [JsonProperty("number_of_compressions_adequate_release")]
        public int NumberOfCompressionsAdequateRelease { get; set; }

        [JsonProperty("number_of_compressions_adequate_depth")]
        public int NumberOfCompressionsAdequateDepth { get; set; }

        [JsonProperty("number_of_compressions_adequate_rate")]
        public int NumberOfCompressionsAdequateRate { get; set; }

        [JsonProperty("number_of_hands_off_pauses")]
        public int NumberOfHandsOffPauses { get; set; }

        [JsonProperty("average_pause_time_ms")]
        public long AveragePauseTimeMs { get; set; }

        /// <summary>
        /// FileVersion is a free string; no format is enforced.
        /// </summary>
        [JsonProperty("file_version")]
        public string FileVersion { get; set; }
    }
}
