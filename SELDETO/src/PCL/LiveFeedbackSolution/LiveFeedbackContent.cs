/*
 * Serializable feedback-update payload holding a classroom name and the manikin statuses, written
 * under the JSON keys "classroom" and "manikins".
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace SELDETO.PCL.LiveFeedbackSolution
{
    class LiveFeedbackContent
    {
        public LiveFeedbackContent(string classroom, LiveFeedbackManikinContentClass liveFeedbackManikinContentClass)
        {
            Classroom = classroom;
            // The values are copied into a new list at construction, so later ChangeFeedback calls
            // do not show up in it.
            var manikins = liveFeedbackManikinContentClass.ManikinFeedback.Select(a => a.Value).ToList();
            Manikins = manikins;
        }


        [JsonProperty(PropertyName = "classroom")]
        public string Classroom { get; private set; }

        [JsonProperty(PropertyName = "manikins")]
        public List<ManikinWithLiveFeedbackStatus> Manikins { get; private set; }
    }
}
