/*
 * Sends JSON-serialized analytics events to an Azure Event Hub. A caller builds an EventHub with a
 * connection string and an entity name, then calls one of the two SendMessagesToEventHubAsync
 * overloads. One overload wraps an event name and a string dictionary in an EventHubData envelope;
 * the other serializes an event object the caller has already built. Both end in
 * SendMessagesToEventHub, which UTF-8 encodes the JSON and sends it through an EventHubClient from
 * a process-wide cache, so many short-lived EventHub instances share one client per hub. Send
 * failures are passed to Log.Debug rather than thrown.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Azure.EventHubs;
using Newtonsoft.Json;
using Zalrevel.PCL.Common.Helpers;
using Zalrevel.PCL.Common.EventHub.Events;

namespace Zalrevel.PCL.Common.EventHub
{
    public class EventHub
    {
        /// <summary>
        /// The key is the connection string concatenated with the entity name. The Lazy wrapper
        /// means that if GetOrAdd runs its factory twice under contention, only the stored Lazy's
        /// client is ever created and returned.
        /// </summary>
        static readonly ConcurrentDictionary<string, Lazy<EventHubClient>> _eventHubClients = new ConcurrentDictionary<string, Lazy<EventHubClient>>();
        private readonly string _connectionString;
        private readonly string _eventHubEntityName;
        /// <summary>
        /// Generated once per process and stamped into every dictionary-based event, so all such
        /// events from one run share the same application_session_id.
        /// </summary>
        private static Guid _sessionId = System.Guid.NewGuid();

        public static EventHubClient GetClient(string connectionString, string eventHubEntityName)
        {
            var hubInt = _eventHubClients.GetOrAdd(connectionString + eventHubEntityName, k => new Lazy<EventHubClient>(() =>
            {
                // The entity path is set on the builder, so the same namespace connection string
                // can target different hubs.
                var builder = new EventHubsConnectionStringBuilder(connectionString)
                {
                    EntityPath = eventHubEntityName
                };

                return EventHubClient.CreateFromConnectionString(builder.ToString());
            }));

            return hubInt.Value;
        }

        public EventHub(string connectionString, string eventHubEntityName)
        {
            // The entity name is checked before the connection string, so when both are blank the
            // exception names eventHubEntityName.
            if (string.IsNullOrWhiteSpace(eventHubEntityName))
            {
                throw new ArgumentNullException(nameof(eventHubEntityName));
            }

            if (string.IsNullOrWhiteSpace(connectionString))
            {
                throw new ArgumentNullException(nameof(connectionString));
            }
            _connectionString = connectionString;
            _eventHubEntityName = eventHubEntityName;
        }
        
        async Task SendMessagesToEventHub(string json)
        {
            // Encoding and send exceptions end here and are not rethrown, so the callers' catch
            // blocks never see send failures.
            try
            {
                var eventData = new EventData(Encoding.UTF8.GetBytes(json));
                await GetClient(_connectionString, _eventHubEntityName).SendAsync(eventData);
            }
            catch (Exception ex)
            {
                Log.Debug(ex);
            }
        }

        /// <summary>
        /// Failures while building or serializing the envelope are logged under error id
        /// EventhubE01. Send failures never reach this catch because the inner method absorbs them.
        /// </summary>
        public async Task SendMessagesToEventHubAsync(string eventName, IDictionary<string, string> data)
        {
            try
            {
                var dataToSave = new EventHubData(_sessionId, eventName, data);
                var json = dataToSave.Serialize();
                await SendMessagesToEventHub(json);
            }
            catch (Exception ex)
            {
                Log.Error("Error while sending data to eventhub", ex, "EventhubE01");
            }
        }

        public async Task SendMessagesToEventHubAsync(EventHubEventBase eventHubEvent)
        {
            try
            {
                var json = eventHubEvent.Serialize();
                await SendMessagesToEventHub(json);
            }
            catch (Exception ex)
            {
                Log.Error("Error while sending data to eventhub", ex, "EventhubE02");
            }
        }
    }
}
