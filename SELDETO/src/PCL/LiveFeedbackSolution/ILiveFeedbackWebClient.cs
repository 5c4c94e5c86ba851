/*
 * Sends string content by id to create a class or send it feedback, returning the HTTP response.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace SELDETO.PCL.LiveFeedbackSolution
{
	public interface ILiveFeedbackWebClient
	{
		Task<System.Net.Http.HttpResponseMessage> CreateNewClass(String id, StringContent content);
		Task<System.Net.Http.HttpResponseMessage> SendFeedbackToClass(String id, StringContent content);
	}
}
