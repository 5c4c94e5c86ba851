/*
 * Static entry point for analytics events. Init builds the shared properties stamped on every
 * event, a persisted queue capped at maxLogCount, and a PushEventData that drains that queue to
 * the event hub on a timer. The LogEvents overloads turn Data into an Event and an Event into
 * JSON, and the string overload only enqueues, so each returned Task is already complete and
 * sending happens later. Init must run before any logging call, because the queue and the common
 * properties are created there.
 */
using JsonEvents.CPREvents.DataModel;
using JsonEvents.CPREvents.Enums;
using Zalrevel.PCL.Common.JsonEventHub.EventQueu;
using System;
using System.Threading.Tasks;
using Zalrevel.PCL.Common.Helpers;

namespace Zalrevel.PCL.Common.JsonEventHub
{
    public static class EventHubHandler
    {
        private static EventHubLogs _logs;
        private static PushEventData _pushEventData;
        /// <summary>
        /// Read by every Event built here and by JsonEventDataFactory.GetErrorEventJson; null until
        /// Init runs.
        /// </summary>
        public static EventCommonProperties EventCommonProperties { get; set; }

        public static void Init(string connectionString, string eventHubName, string appSerialNumber, string appSessionId, int maxLogCount)
        {
            EventCommonProperties = new EventCommonProperties
            {
                ApplicationSerialNumber = appSerialNumber,
                ApplicationSessionId = appSessionId,
                EventDataSchema = "1.0.1"
            };
            _logs = new EventHubLogs(maxLogCount);
            _pushEventData = new PushEventData(connectionString, eventHubName, _logs);
        }

        public static bool IsEventHubInitialized => _pushEventData is not null;

        public static Task LogEvents(string eventData)
        {
            if (string.IsNullOrEmpty(eventData))
                return Task.CompletedTask;
            // Enqueueing also persists the queue; when the queue is full, its oldest entry is
            // dropped first.
            _logs.Add(eventData);
            return Task.CompletedTask;
        }

        public static Task LogEvents(Event eventData)
        {
            if (eventData is null)
                return Task.CompletedTask;
            return LogEvents(eventData.ToJson());
        }

        public static Task LogEvents(Data eventData, EventType eventType = EventType.ElementInteraction)
        {
            if (eventData is null)
                return Task.CompletedTask;
            
            var uploadData = new Event(EventCommonProperties, eventType)
            {
                Data = eventData
            };
            return LogEvents(uploadData);
        }

        public static Task LogAppStartup(string country, string city)
        {
            var appStartupData = JsonEventDataFactory.GetAppStartupData(country,city);
            return LogEvents(appStartupData, EventType.ApplicationOpen);
        }

        /// <summary>
        /// Failures while building or queueing the error, such as a null ex failing in
        /// GetErrorData, are caught and passed to Log.ErrorLogAppCenter. Reporting an error
        /// therefore never throws to the caller.
        /// </summary>
        public static async Task LogErrorEventToEventHubAsync(string text, Exception ex, string errorId, bool handled)
        {
            try
            {
                var errorData = JsonEventDataFactory.GetErrorData(text, ex, errorId, handled);
                await LogEvents(errorData, EventType.ErrorEvent);
            }
            catch (Exception exc)
            {
                Log.ErrorLogAppCenter(exc, null);
            }
        }
    }
}
