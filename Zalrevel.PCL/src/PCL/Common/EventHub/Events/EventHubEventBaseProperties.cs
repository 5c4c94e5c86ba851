/*
 * Shared header for top-level events: event type, schema version, creation time and application
 * identity, serialized under the same snake_case names as the EventHubData envelope. Subclasses
 * pass the type and version to the constructor and call base.LoadDictionaryData before filling
 * their own data section.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Zalrevel.PCL.Common.EventHub.Events
{
    public class EventHubEventBaseProperties : EventHubEventBase
    {
        [JsonProperty(PropertyName = "event_type")]
        public string EventType { get; set; }

        [JsonProperty(PropertyName = "event_data_schema")]
        public string SchemaVersion { get; set; }

        [JsonProperty(PropertyName = "application_session_id")]
        public string ApplicationSessionId { get; set; }
        
        [JsonProperty(PropertyName = "application_serial_number")]
        public string ApplicationSerialNumber { get; set; }

        [JsonProperty(PropertyName = "application_version")]
        public string ApplicationVersion { get; set; }

        /// <summary>
        /// arcus-app-hub, arcus-app-eve, arcus-app-eve-hlr, arcus-app-moca
        /// </summary>
        [JsonProperty(PropertyName = "application_name")]
        public string ApplicationName { get; set; }

        [JsonProperty(PropertyName = "application_namespace")]
        public string ApplicationNamespace { get; set; }

        /// <summary>
        /// Set when the object is constructed. ToUnixTimeMilliseconds ignores the local offset, so
        /// this is the same instant a UTC reading would give.
        /// </summary>
        [JsonProperty(PropertyName = "event_time_stamp_ms")] public string Timestamp { get; private set; } =
            DateTimeOffset.Now.ToUnixTimeMilliseconds().ToString();

        public EventHubEventBaseProperties(string eventType, string schemaVersion)
        {
            EventType = eventType;
            SchemaVersion = schemaVersion;
        }

        /// <summary>
        /// The AppId key is copied into both ApplicationName and ApplicationNamespace, so the two
        /// always match after a load that contains it. Keys that are not present leave earlier
        /// values in place.
        /// </summary>
        public override void LoadDictionaryData(IDictionary<string, string> input)
        {
            TrySetValue(input, "AppId", nameof(ApplicationName));
            TrySetValue(input, "AppId", nameof(ApplicationNamespace));
            TrySetValue(input, "AppVersion", nameof(ApplicationVersion));
            TrySetValue(input, "ApplicationSerialNumber", nameof(ApplicationSerialNumber));
            TrySetValue(input, "ApplicationSessionId", nameof(ApplicationSessionId));
        }
    }
}
