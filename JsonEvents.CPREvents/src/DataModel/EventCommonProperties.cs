/*
 * Holds the schema, session id and serial number that Event's two-argument constructor copies into
 * each event it builds.
 */
namespace JsonEvents.CPREvents.DataModel
{
    public class EventCommonProperties
    {
        public string EventDataSchema { get; set; }
        public string ApplicationSessionId { get; set; }
        public string ApplicationSerialNumber { get; set; }
    }
}
