/*
 * Drives one live-feedback classroom session by holding per-manikin feedback state and pushing it
 * through the web client, first to create the class and then to send updates. Changing feedback
 * only updates local state, and nothing is sent until SendFeedbackToClass is called. Each send
 * carries every manikin's current status, not just the ones that changed.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using SELDETO.PCL.Common;

namespace SELDETO.PCL.LiveFeedbackSolution
{
    public class LiveFeedback
    {
        private LiveFeedbackManikinContentClass _liveFeedbackManikinContentClass;
        public string SessionId { get; private set; }

        /// <summary>
        /// The manikin range from startManikinNumber to stopManikinNumber, both inclusive, is fixed
        /// here, and every manikin starts as idle.
        /// </summary>
        public LiveFeedback(ILiveFeedbackWebClient liveFeedbackWebClient, string sessionId, int startManikinNumber, int stopManikinNumber)
        {
            LiveFeedbackWebClient = liveFeedbackWebClient;
            _liveFeedbackManikinContentClass = new LiveFeedbackManikinContentClass(startManikinNumber, stopManikinNumber);
            SessionId = sessionId;
        }

        public ILiveFeedbackWebClient LiveFeedbackWebClient { get; }

        public void ChangeFeedbackOnManikin(int manikinId, HintOfImprovement manikinFeedback)
        {
            _liveFeedbackManikinContentClass.ChangeFeedback(manikinId, manikinFeedback);
        }

        public async Task CreateNewClass()
        {
            var responseMessage = await LiveFeedbackWebClient.CreateNewClass(SessionId, LiveFeedbackManikinContentWebContentGenerator.GenerateNewClassroomJson(_liveFeedbackManikinContentClass));
            // Any non-success status code becomes an HttpRequestException. Unlike
            // SendFeedbackToClass, this method does not reject an empty SessionId before the call.
            if (!responseMessage.IsSuccessStatusCode)
            {
                throw new HttpRequestException("Could not create new class");
            }
        }

        public async Task SendFeedbackToClass()
        {
            // Null and empty ids are both rejected here, before any request is built.
            if (string.IsNullOrEmpty(SessionId))
            {
                throw new Exception("Session need to be initialized first");
            }

            var responseMessage = await LiveFeedbackWebClient.SendFeedbackToClass(SessionId, LiveFeedbackManikinContentWebContentGenerator.GenerateFeedbackUpdateJson(_liveFeedbackManikinContentClass));

            if (!responseMessage.IsSuccessStatusCode)
            {
                var responseContent = await responseMessage.Content.ReadAsStringAsync();
                throw new HttpRequestException("Could not send data to class");
            }
        }

    }
}
