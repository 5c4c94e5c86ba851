/*
 * Sends the two live-feedback requests as HTTP PUTs, appending the session id to a fixed address
 * for creating a session or posting manikin feedback.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace SELDETO.PCL.LiveFeedbackSolution
{
    public class LiveFeedbackWebClient : ILiveFeedbackWebClient
    {
        private HttpClient _client;
        private string _createSessionUrl = "https://feedback-dev.example/heartsaver/rest/createsession";
        private string _manikinFeedbackUrl = "https://feedback-dev.example/heartsaver/rest/manikinfeedback";

        public LiveFeedbackWebClient()
        {
            _client = new HttpClient();
            // Each request is limited to 20 seconds; after that HttpClient cancels it and the
            // awaiting caller sees a TaskCanceledException.
            _client.Timeout = new System.TimeSpan(0, 0, 20);
        }

        //Create a new class in LiveFeedback environment
        public Task<HttpResponseMessage> CreateNewClass(string id, StringContent content)
        {
            // The task is returned unawaited, so status-code checks happen in LiveFeedback.
            return _client.PutAsync($"{_createSessionUrl}/{id}", content);
        }

        //Send classroom data to LiveFeedback environment
        public Task<HttpResponseMessage> SendFeedbackToClass(string id, StringContent content)
        {
            return _client.PutAsync($"{_manikinFeedbackUrl}/{id}", content);
        }
    }
}
