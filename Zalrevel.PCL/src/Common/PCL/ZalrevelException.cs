/*
 * Exception that holds a session ID, a message and the wrapped exception in public fields, and
 * logs when it is constructed.
 */
using System;

namespace Zalrevel.Common.PCL
{
    public class ZalrevelException : Exception
    {
        public string sessionID;
        public Exception _exception;
        public string _message;

        public ZalrevelException(string message, Exception ex, string sessID)
            : base(message, ex)
        {
            sessionID = sessID;
            _exception = ex;
            _message = message;

            // Skipping an inner ZalrevelException keeps an error that is wrapped again from being
            // logged twice.
            if (!(ex is ZalrevelException))
            {
                Zalrevel.PCL.Common.Helpers.Log.Error(message, ex, sessID, null);
            }
        }
    }
}
