/*
 * JSON shape for a log entry: level, message and backtrace. Null fields are written as null rather
 * than left out.
 */
using Newtonsoft.Json;

namespace JsonEvents.CPREvents.DataModel
{
    public class LoggingData
    {
        [JsonProperty("logging_level")]
        public string LoggingLevel { get; set; }

        [JsonProperty("log_message")]
        public string LogMessage { get; set; }

        [JsonProperty("backtrace")]
        public string Backtrace { get; set; }
    }
}
