// Stand-in for the legacy Microsoft.Azure.EventHubs package (not served): hands each call on to the served
// Azure.Messaging.EventHubs package. Only the members the code calls.
using System.Threading.Tasks;
using Azure.Messaging.EventHubs.Producer;

namespace Microsoft.Azure.EventHubs
{
    public class EventHubsConnectionStringBuilder
    {
        readonly string _connectionString;

        /// <summary>
        /// Unlike the library's builder, which parses the connection string and throws an
        /// ArgumentException on a malformed one, this stub stores the string unchecked and only
        /// strips trailing semicolons.
        /// </summary>
        public EventHubsConnectionStringBuilder(string connectionString)
        {
            _connectionString = connectionString.TrimEnd(';');
        }

        public string EntityPath { get; set; }

        public override string ToString()
        {
            return string.IsNullOrEmpty(EntityPath) ? _connectionString : _connectionString + ";EntityPath=" + EntityPath;
        }
    }

    public class EventData
    {
        public EventData(byte[] array)
        {
            Body = array;
        }

        public byte[] Body { get; }
    }

    public class EventHubClient
    {
        readonly EventHubProducerClient _producer;

        EventHubClient(string connectionString)
        {
            _producer = new EventHubProducerClient(connectionString);
        }

        public static EventHubClient CreateFromConnectionString(string connectionString)
        {
            return new EventHubClient(connectionString);
        }

        public Task SendAsync(EventData eventData)
        {
            return _producer.SendAsync(new[] { new global::Azure.Messaging.EventHubs.EventData(eventData.Body) });
        }
    }
}
