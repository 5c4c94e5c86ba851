/*
 * Queue entry holding one event's JSON and an id. Only Data and Id are serialized, so IsRemoved is
 * false on any entry read back.
 */
using System.Runtime.Serialization;

namespace Zalrevel.PCL.Common.JsonEventHub.EventQueu
{
    [DataContract]
    public class EventDataModel
    {
        private static int idCounter;
        /// <summary>
        /// Static, so ids restart at 0 in each process run and rise by one per entry. Once
        /// idCounter reaches int.MaxValue, every later id is 1.
        /// </summary>
        private static int nextId
        {
            get
            {
                if (idCounter < int.MaxValue)
                    return idCounter++;

                return 1;
            }
        }

        public EventDataModel(string eventsData)
        {
            Data = eventsData;
            Id = nextId;
        }

        [DataMember]
        public string Data { get; set; }
        [DataMember]
        public int Id { get; set; }
        [IgnoreDataMember]
        public bool IsRemoved { get; set; }
    }
}
