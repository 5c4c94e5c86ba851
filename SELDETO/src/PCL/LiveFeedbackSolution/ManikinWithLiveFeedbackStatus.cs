/*
 * One manikin's entry in the feedback JSON, serialized under the keys "manikin" and "feedback".
 */
using Newtonsoft.Json;

namespace SELDETO.PCL.LiveFeedbackSolution
{
    public class ManikinWithLiveFeedbackStatus
    {
        public ManikinWithLiveFeedbackStatus(int name, string feedback)
        {
            // The number is padded to at least two digits, so 7 becomes "manikin07" and 12 becomes
            // "manikin12".
            Name = $"manikin{name.ToString().PadLeft(2, '0')}";
            Feedback = feedback;
        }

        [JsonProperty(PropertyName = "manikin")]
        public string Name { get; private set; }

        [JsonProperty(PropertyName = "feedback")]
        public object Feedback { get; private set; }
    }
}
