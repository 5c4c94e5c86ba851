/*
 * Exposes EVENT_DATA_SCHEMA, a public static string set to "1.0.0", for event data.
 */
namespace JsonEvents.CPREvents
{
    public static class Constants
    {
        public static string EVENT_DATA_SCHEMA = "1.0.0";
    }
}
