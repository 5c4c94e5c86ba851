/*
 * Data section of the application start event; it only wraps an application_info object.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Zalrevel.PCL.Common.EventHub.Events
{
    public class ApplicationStartEventData : EventHubEventBase
    {
        [JsonProperty(PropertyName = "application_info")]
        public ApplicationStartEventDataApplicationInfo ApplicationInfo { get; set; }
        
        /// <summary>
        /// Creates the application info on the first call and reuses it afterwards, so a repeated
        /// load overwrites only the keys present in the new dictionary.
        /// </summary>
        public override void LoadDictionaryData(IDictionary<string, string> input)
        {
            base.LoadDictionaryData(input);
            if (ApplicationInfo == null)
            {
                ApplicationInfo = new ApplicationStartEventDataApplicationInfo();
            }
            ApplicationInfo.LoadDictionaryData(input);
        }
    }
}
