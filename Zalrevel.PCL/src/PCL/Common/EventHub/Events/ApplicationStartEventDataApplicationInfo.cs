/*
 * Operating system details for the application start event, read from a settings dictionary.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Zalrevel.PCL.Common.EventHub.Events
{
    public class ApplicationStartEventDataApplicationInfo: EventHubEventBase
    {
        /// <summary>
        /// OS version, for example “Android Nougat 7”, “iOS 12 beta 4”, “Windows 10 1803”
        /// </summary>
        [JsonProperty(PropertyName = "os_version")]
        public string OsVersion { get; set; }
        
        /// <summary>
        /// Windows, Android, iOS
        /// </summary>
        [JsonProperty(PropertyName = "os_architecture")]
        public string OsArchitecture { get; set; }
        
        public override void LoadDictionaryData(IDictionary<string, string> input)
        {
            base.LoadDictionaryData(input);
            // Dictionary keys differ from property names here: OsVersion feeds OsVersion, while
            // OsName feeds OsArchitecture. A missing key leaves the current value, initially null,
            // untouched.
            TrySetValue(input, "OsVersion", nameof(OsVersion));
            TrySetValue(input, "OsName", nameof(OsArchitecture));
        }
    }
}
