/*
 * Static logging front end that sends events and errors to App Center analytics and crash
 * reporting and to one of two Event Hub destinations. The setup methods store Event Hub
 * credentials in static fields that later calls read, so SetupEventHub must run before events can
 * reach a hub. Dictionary events from Info(string, ...) are merged with global custom properties,
 * sent to App Center, then sent to the first hub. Typed events from Info(EventHubEventBase) are
 * enriched from ApplicationSettingsLogResolver and sent only to the second hub. The Info and Error
 * methods catch their own exceptions instead of passing them to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalrevel.PCL.Common.EventHub;
using Zalrevel.PCL.Common.JsonEventHub;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using System.Threading;
using Zalrevel.PCL.Common.EventHub.Events;

namespace Zalrevel.PCL.Common.Helpers
{
    public static class Log
    {
        /// <summary>
        /// When false, Info(string, ...), Error and ErrorLogAppCenter stop before reporting, and
        /// Info(string, ...) also skips the first Event Hub. Info(EventHubEventBase) ignores this
        /// flag.
        /// </summary>
        private static bool _sendToAppcenter = true;
        
        /// <summary>
        /// Merged into every dictionary event before the caller's values, which override on
        /// matching keys.
        /// </summary>
        private static Dictionary<string, string> _customProperties = new Dictionary<string, string>();
        private static string _eventHubConnectionString;
        private static string _eventHubEntityName;
        private static string _eventHubConnectionStringV2;
        private static string _eventHubEntityNameV2;
        /// <summary>
        /// Optional. When null, typed events are sent without application settings loaded into
        /// them.
        /// </summary>
        public static IApplicationSettingsLogResolver ApplicationSettingsLogResolver;

        public static void DisableInsightsLogging()
        {
            _sendToAppcenter = false;
        }

        /// <summary>
        /// Use this method to setup EventHub credentials. This should be called before Log calls for pushing insights data to the EventHub
        /// </summary>
        public static void SetupEventHub(string eventHubConnectionString, string eventHubEntityName)
        {
            _eventHubConnectionString = eventHubConnectionString;
            _eventHubEntityName = eventHubEntityName;
        }

        /// <summary>
        /// The second pair feeds typed events through Info(EventHubEventBase); the first pair still
        /// feeds dictionary events.
        /// </summary>
        public static void SetupEventHub(string eventHubConnectionString, string eventHubEntityName, string eventHubConnectionStringV2, string eventHubEntityNameV2)
        {
            SetupEventHub(eventHubConnectionString, eventHubEntityName);
            _eventHubConnectionStringV2 = eventHubConnectionStringV2;
            _eventHubEntityNameV2 = eventHubEntityNameV2;
        }

        public static void Info(string eventId, IDictionary<string, string> dict = null, [CallerMemberName] string name = null)
        {
            try
            {
                var infoDict = new Dictionary<string, string>();
                // Custom properties go in first, then the caller's entries, assigned by indexer,
                // replace them. With custom {A:1} and dict {A:2,B:3}, infoDict becomes {A:2,B:3}.
                _customProperties.ToList().ForEach(x => infoDict.Add(x.Key, x.Value));

                if (dict != null)
                    dict.ToList().ForEach(x => infoDict[x.Key] = x.Value);

                Debug(eventId, name);

                Debug(infoDict, name);
                if (!_sendToAppcenter) return;

                // LifetimeData events go through TelemetryHelper, which splits the dictionary into
                // several smaller events; every other id is tracked as one event. TelemetryHelper
                // removes the first entry from infoDict, so for this id the Event Hub below
                // receives the dictionary without that entry.
                if (eventId == "LifetimeData")
                {
                    var telemetry = new TelemetryHelper(infoDict);
                    telemetry.SendTelemtryData(eventId);
                }
                else
                {
                    Analytics.TrackEvent(eventId, infoDict);
                }

                SendDataToEventHub(eventId, infoDict);
            }
            catch(Exception e)
            {
                Debug(e);
            }
        }

        public static void Info(EventHubEventBase eventHubEvent)
        {
            try
            {
                // Typed events need the second connection string; without it the event is dropped
                // without any report.
                if (!string.IsNullOrEmpty(_eventHubConnectionStringV2))
                {
                    if (ApplicationSettingsLogResolver != null)
                    {
                        var dict = ApplicationSettingsLogResolver.GetApplicationSettingsForLogging();
                        eventHubEvent.LoadDictionaryData(dict);
                    }
                    
                    var eventHub = new EventHub.EventHub(_eventHubConnectionStringV2, _eventHubEntityNameV2);
                    // The send task is not awaited, so this returns before the send finishes. Send
                    // errors are handled inside EventHub and never reach this catch.
                    eventHub.SendMessagesToEventHubAsync(eventHubEvent);
                }
            }
            catch (Exception e)
            {
                Debug(e);
            }
        }

        static void SendDataToEventHub(string eventId, IDictionary<string, string> dict = null)
        {
            // Only the connection string and event id are checked. A blank entity name makes the
            // EventHub constructor throw, which the calling Info catches.
            if (string.IsNullOrEmpty(_eventHubConnectionString) || string.IsNullOrEmpty(eventId)) return;

            var eventHub = new EventHub.EventHub(_eventHubConnectionString, _eventHubEntityName);
            eventHub.SendMessagesToEventHubAsync(eventId, dict);
        }

        static void Debug(IDictionary<string, string> dict, [CallerMemberName] string name = null)
        {
        }

        /// <summary>
        /// The handeled flag goes only to EventHubHandler. App Center receives the error with
        /// either the caller's properties or a two-entry dictionary of errorID and text.
        /// </summary>
        public static void Error(string text, Exception ex, string errorId, bool handeled, IDictionary<string, string> properties = null)
        {
            try
            {
                Debug(text + " : " + errorId, nameof(Error));
                Debug(ex);
                if (_sendToAppcenter)
                {
                    if (EventHubHandler.IsEventHubInitialized)
                    {
                        EventHubHandler.LogErrorEventToEventHubAsync(text, ex, errorId, handeled);
                    }
                    
                    var result = new Dictionary<string, string>();
                    result.Add("errorID", errorId);
                    result.Add("text", text);

                    if (properties != null)
                    {
                        try
                        {
                            // Copies errorID and text into the caller's dictionary, which changes
                            // it. If a key is already present, Add throws, the remaining copy is
                            // skipped and the exception is ignored, so the caller's existing value
                            // stays.
                            foreach (var item in result)
                            {
                                properties.Add(item);
                            }
                        }
                        catch (Exception)
                        {

                        }
                    }

                    Crashes.TrackError(ex, properties ?? result);
                }
            }
            catch(Exception e)
            {
                Debug(e);
            }
        }

        /// <summary>
        /// Treats the error as handled.
        /// </summary>
        public static void Error(string text, Exception ex, string errorId, IDictionary<string, string> properties = null)
        {
            Error(text, ex, errorId, true, properties);
        }

        public static void ErrorLogAppCenter(Exception ex, IDictionary<string, string> properties = null)
        {
            try
            {
                Debug(ex);
                if (_sendToAppcenter)
                {
                    Crashes.TrackError(ex, properties);
                }
            }

            catch (Exception e)
            {
                Debug(e);
            }
        }

        public static void Debug(Exception ex)
        {
        }

        /// <summary>
        /// Returns the thread name when one is set, otherwise the managed thread id, for example
        /// "ThreadId: 7".
        /// </summary>
        private static string ThreadNameOrId()
        {
            var threadInfo = "ThreadName: " + Thread.CurrentThread.Name;
            if (string.IsNullOrEmpty(Thread.CurrentThread.Name))
                threadInfo = "ThreadId: " + Thread.CurrentThread.ManagedThreadId;
            return threadInfo;
        }

        public static void Debug(string msg, [CallerMemberName] string name = null)
        {
        }

        public static void Debug(string msg, object obj, [CallerMemberName] string name = null)
        {
        }

        public static void Debug(string msg, object obj1, object obj2, [CallerMemberName] string name = null)
        {
        }

        /// <summary>
        /// Attaches a continuation without waiting. Only faulted tasks are reported, with the
        /// AggregateException from Task.Exception, under the default handled flag of true.
        /// Cancelled or successful tasks log nothing.
        /// </summary>
        public static void LogIfFailed(Task task, string taskName, string errorId)
        {
            task.ContinueWith(continueTask =>
            {
                if (continueTask.IsFaulted)
                {
                    Error(taskName + " failed", continueTask.Exception, errorId);
                }
            });
        }

        public static void GenerateTestCrash()
        {
            throw new CustomCrashException("Manual exeption to crash app for testing.");
        }

        /// <summary>
        /// Blank ids or values are ignored, and a repeated id overwrites the earlier value.
        /// </summary>
        public static void SetCustomProperty(string propertyId, string value)
        {
            if (string.IsNullOrWhiteSpace(propertyId) || string.IsNullOrWhiteSpace(value))
                return;

            _customProperties[propertyId] = value;
        }
    }
}
