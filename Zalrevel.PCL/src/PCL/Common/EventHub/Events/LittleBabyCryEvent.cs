/*
 * Top-level event of type little_baby_cry, schema 1.0.0, carrying crying details in its data
 * section.
 */
namespace Zalrevel.PCL.Common.EventHub.Events
{
    public class LittleBabyCryEvent : EventHubEventBaseProperties
    {
        [Newtonsoft.Json.JsonProperty(PropertyName = "data")]
        public LittleBabyCryEventData Data { get; set; }

        public LittleBabyCryEvent() : base("little_baby_cry", "1.0.0")
        {
        }

        /// <summary>
        /// Loads the header fields, then creates the data object if needed and forwards the
        /// dictionary so the nested crying details are filled.
        /// </summary>
        public override void LoadDictionaryData(System.Collections.Generic.IDictionary<string, string> input)
        {
            base.LoadDictionaryData(input);
            if (Data == null)
            {
                Data = new LittleBabyCryEventData();
            }
            Data.LoadDictionaryData(input);
        }
    }
}
