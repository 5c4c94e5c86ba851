/*
 * Data section of the little_baby_cry event, holding a single little_baby_crying_data object.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Zalrevel.PCL.Common.EventHub.Events
{
    public class LittleBabyCryEventData: EventHubEventBase
    {
        [JsonProperty(PropertyName = "little_baby_crying_data")]
        public LittleBabyCryEventDataCryEventData LittleBabyCryingData { get; set; }
        
        /// <summary>
        /// Creates the nested crying details on the first load and passes the whole dictionary on.
        /// Without a load, little_baby_crying_data serializes as null.
        /// </summary>
        public override void LoadDictionaryData(IDictionary<string, string> input)
        {
            base.LoadDictionaryData(input);
            if (LittleBabyCryingData == null)
            {
                LittleBabyCryingData = new LittleBabyCryEventDataCryEventData();
            }
            LittleBabyCryingData.LoadDictionaryData(input);
        }
    }
}
