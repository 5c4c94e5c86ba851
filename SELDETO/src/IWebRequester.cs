/*
 * Sends string content to a URL as an awaitable post operation.
 */
using System.Threading.Tasks;

namespace SELDETO
{
    public interface IWebRequester
    {
        Task Post(string url, string content);
    }
}
