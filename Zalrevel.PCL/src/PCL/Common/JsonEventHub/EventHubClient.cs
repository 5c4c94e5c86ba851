/*
 * Sends one string at a time to an Azure Event Hub through a single EventHubProducerClient, built
 * from the connection string and hub name kept by the constructor. Send first replaces the
 * producer if it has closed. It then sends the string's UTF-8 bytes as one event in a new batch
 * and returns true on success. Any exception in Send is logged with id EH001 and returns false.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Azure.Messaging.EventHubs;
using Azure.Messaging.EventHubs.Producer;
using Zalrevel.PCL.Common.Helpers;

namespace Zalrevel.PCL.Common.JsonEventHub
{
    public class EventHubClient : IDisposable
    {
        private string _connectionString;
        private string _eventHubName;
        private EventHubProducerClient _producerClient;

        public bool IsDisposed { get; set; }

        public EventHubClient(string connectionString, string eventHubName)
        {
            _connectionString = connectionString;
            _eventHubName = eventHubName;
            CreateClient();
        }

        public void Dispose()
        {
            if (!IsDisposed)
            {
                IsDisposed = true;
                if (_producerClient is not null)
                {
                     _producerClient.DisposeAsync();
                }
            }
        }

        public async Task<bool> Send(string data)
        {
            try
            {
                // A closed producer cannot send, so it is disposed and a new one is built from the
                // stored connection string and hub name before the batch is made.
                if (_producerClient.IsClosed)
                {
                    await _producerClient.DisposeAsync();
                    CreateClient();
                }
                using EventDataBatch eventBatch = await _producerClient.CreateBatchAsync();
                // TryAdd returns false when the event is larger than the batch allows; nothing is
                // sent, nothing is logged, and the caller gets false.
                if (!eventBatch.TryAdd(new EventData(System.Text.Encoding.UTF8.GetBytes(data))))
                    return false;
                await _producerClient.SendAsync(eventBatch);
                Log.Debug(data, "Send");
                return true;
            }
            catch(Exception ex)
            {
                var properties = new Dictionary<string, string>
                {
                    { "ErrorId", "EH001" },
                    { "Details", "Unable to send data to Event Hub" }
                };
                Log.ErrorLogAppCenter(ex, properties);
                return false;
            }
        }

        private void CreateClient()
        {
            _producerClient = new EventHubProducerClient(_connectionString, _eventHubName);
        }
    }
}
