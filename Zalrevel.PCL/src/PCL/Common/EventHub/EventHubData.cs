/*
 * Envelope for dictionary-style events. The constructor stamps a session id, the event type, a
 * creation time and the payload, and Serialize writes indented JSON using the snake_case names
 * from the JsonProperty attributes. The constructor does not fill the application_* fields other
 * than the session id, so they serialize as null unless a caller sets them.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Zalrevel.PCL.Common.EventHub
{
    public class EventHubData
    {
        private Guid _sessionId;
        
        [JsonProperty(PropertyName = "event_data_schema")]
        public string DataSchema { get; set; } = "1.0.0";

        public EventHubData(Guid sessionId, string eventType, IDictionary<string, string> data)
        {
            ApplicationSessionId = sessionId.ToString();
            // UTC milliseconds since the Unix epoch, stored as text; a call 1.5 seconds past the
            // epoch gives "1500". The value is fixed at construction, not at send time.
            Timestamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString();
            EventType = eventType;
            Data = data;
        }
        
        [JsonProperty(PropertyName = "event_type")]
        public string EventType { get; set; }

        [JsonProperty(PropertyName = "event_time_stamp_ms")]
        public string Timestamp { get; private set; }
        
        [JsonProperty(PropertyName = "application_session_id")]
        public string ApplicationSessionId { get; set; }

        
        [JsonProperty(PropertyName = "application_serial_number")]
        public string ApplicationSerialNumber { get; set; }

        [JsonProperty(PropertyName = "application_version")]
        public string ApplicationVersion { get; set; }
        
        [JsonProperty(PropertyName = "application_name")]
        public string ApplicationName { get; set; }
        
        [JsonProperty(PropertyName = "application_namespace")]
        public string ApplicationNamespace { get; set; }
        
        [JsonProperty(PropertyName = "data")]
        public IDictionary<string, string> Data { get; set; }

        public string Serialize()
        {
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }
    }
}
