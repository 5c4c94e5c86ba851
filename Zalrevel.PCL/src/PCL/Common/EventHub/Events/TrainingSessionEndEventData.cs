/*
 * Data section of the training_session_end event, grouping a training_session_data object and a
 * seldeto_score_data object.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Zalrevel.PCL.Common.EventHub.Events
{
    public class TrainingSessionEndEventData : EventHubEventBase
    {
        [JsonProperty(PropertyName = "training_session_data")]
        public TrainingSessionEndEventDataTrainingSessionData TrainingSessionData { get; set; }
        
        [JsonProperty(PropertyName = "seldeto_score_data")]
        public TrainingSessionEndEventDataSeldetoScoreData SeldetoScoreData { get; set; }
        
        /// <summary>
        /// Each child is created only if it is still null, then receives the same dictionary. The
        /// training session child is loaded before the score child. Without a load, both serialize
        /// as null.
        /// </summary>
        public override void LoadDictionaryData(IDictionary<string, string> input)
        {
            base.LoadDictionaryData(input);
            if (TrainingSessionData == null)
            {
                TrainingSessionData = new TrainingSessionEndEventDataTrainingSessionData();
            }
            TrainingSessionData.LoadDictionaryData(input);
            if (SeldetoScoreData == null)
            {
                SeldetoScoreData = new TrainingSessionEndEventDataSeldetoScoreData();
            }
            SeldetoScoreData.LoadDictionaryData(input);
        }
    }
}
