/*
 * Top-level analytics event that serializes to snake_case JSON. The parameterless constructor
 * stamps the current time and reads the app name, namespace and version through
 * ApplicationInfoService. The second constructor chains to it, then copies in the event type and
 * the session fields from EventCommonProperties. ClientId and UserId are never set here, and Data
 * starts as an empty object for callers to fill or replace.
 */
using Newtonsoft.Json;
using System;
using JsonEvents.CPREvents.ClientSpecificClass.Abstractions;
using JsonEvents.Utils;
using JsonEvents.CPREvents.ClientSpecificClass.ApplicationInfo;
using JsonEvents.CPREvents.Enums;

namespace JsonEvents.CPREvents.DataModel
{
    public class Event
    {
        public Event()
        {
            // Wrapping the local DateTime.Now in a DateTimeOffset keeps its UTC offset, so
            // ToUnixTimeMilliseconds yields true epoch milliseconds whatever the device time zone.
            EventTimeStampMs = new DateTimeOffset(DateTime.Now).ToUnixTimeMilliseconds();
            // _applicationInfo is set by a field initializer, which runs before this constructor
            // body, so it is already usable here.
            ApplicationVersion = _applicationInfo.GetApplicationVersion();
            ApplicationName = _applicationInfo.GetApplicationName();
            ApplicationNamespace = _applicationInfo.GetApplicationNameSpace();
            Data = new Data();
        }

        public Event(EventCommonProperties eventCommonProperties, EventType eventType) : this()
        {
            // The enum member is stored as the text returned by StringValue, not as its number.
            EventType = eventType.StringValue();
            EventDataSchema = eventCommonProperties.EventDataSchema;
            ApplicationSerialNumber = eventCommonProperties.ApplicationSerialNumber;
            ApplicationSessionId = eventCommonProperties.ApplicationSessionId;
        }

        [JsonProperty("event_type")]
        public string EventType { get; set; }

        [JsonProperty("event_data_schema")]
        public string EventDataSchema { get; set; }

        [JsonProperty("event_timestamp_ms")]
        public long EventTimeStampMs { get; set; }

        [JsonProperty("application_session_id")]
        public string ApplicationSessionId { get; set; }

        [JsonProperty("application_serial_number")]
        public string ApplicationSerialNumber { get; set; }

        [JsonProperty("application_version")]
        public string ApplicationVersion { get; set; }

        [JsonProperty("application_name")]
        public string ApplicationName { get; set; }

        [JsonProperty("application_namespace")]
        public string ApplicationNamespace { get; set; }

        [JsonProperty("client_id")]
        public string ClientId { get; set; }

        [JsonProperty("user_id")]
        public string UserId { get; set; }

        [JsonProperty("data")]
        public Data Data { get; set; }

        /// <summary>
        /// Deserialization runs the parameterless constructor first, so any key missing from the
        /// JSON keeps the timestamp and app details that constructor set.
        /// </summary>
        public static Event FromJson(string json) => JsonConvert.DeserializeObject<Event>(json, Converter.Settings);

        /// <summary>
        /// Each Event creates its own application-info reader.
        /// </summary>
        private readonly IApplicationInfo _applicationInfo = ApplicationInfoService.Create();
    }
}
