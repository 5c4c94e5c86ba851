/*
 * Turns the manikin state into UTF-8 JSON request bodies for the two web calls.
 */
using System.Linq;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;

namespace SELDETO.PCL.LiveFeedbackSolution
{
    class LiveFeedbackManikinContentWebContentGenerator
    {
        public static StringContent GenerateNewClassroomJson(LiveFeedbackManikinContentClass liveFeedbackManikinContentClass)
        {
            var liveFeedbackContent = new LiveFeedbackContent("classroom", liveFeedbackManikinContentClass);
            // Only the names are sent when creating a class, for example
            // {"manikins":["manikin01","manikin02"]}; the "classroom" value is left out.
            return new StringContent("{\"manikins\":" + JsonConvert.SerializeObject(liveFeedbackContent.Manikins.Select(a => a.Name)) + "}", Encoding.UTF8, "application/json");
        }

        public static StringContent GenerateFeedbackUpdateJson(LiveFeedbackManikinContentClass liveFeedbackManikinContentClass)
        {
            // The full object is serialized here, for example
            // {"classroom":"classroom","manikins":[{"manikin":"manikin01","feedback":"idle"}]}.
            return new StringContent(JsonConvert.SerializeObject(new LiveFeedbackContent("classroom", liveFeedbackManikinContentClass)), Encoding.UTF8, "application/json");
        }
    }
}
