/*
 * JSON shape for error details: code, category, message shown to the user, exception text and
 * stack trace.
 */
using Newtonsoft.Json;

namespace JsonEvents.CPREvents.DataModel
{
    public class ErrorInfo
    {
        /// <summary>
        /// The five string fields are left out of the JSON when null. The handled flag has no such
        /// setting, so it is always written and defaults to false.
        /// </summary>
        [JsonProperty("error_code", NullValueHandling = NullValueHandling.Ignore)]
        public string ErrorCode { get; set; }

        [JsonProperty("error_category", NullValueHandling = NullValueHandling.Ignore)]
        public string ErrorCategory { get; set; }

        [JsonProperty("error_message_to_user", NullValueHandling = NullValueHandling.Ignore)]
        public string ErrorMessage { get; set; }

        [JsonProperty("exception_message", NullValueHandling = NullValueHandling.Ignore)]
        public string ExceptionMessage { get; set; }

        [JsonProperty("error_stacktrace", NullValueHandling = NullValueHandling.Ignore)]
        public string Stacktrace { get; set; }

        [JsonProperty("error_handled")]
        public bool IsErrorHandled { get; set; }
    }
}
