/*
 * Builds the Data payloads for the three kinds of analytics event: user interaction, app startup
 * and error. For errors it can also wrap the payload in a full Event and serialize it to JSON;
 * elsewhere EventHubHandler wraps and queues these payloads.
 */
using JsonEvents.CPREvents.DataModel;
using JsonEvents.CPREvents.Enums;
using System;

namespace Zalrevel.PCL.Common.JsonEventHub
{
    public static class JsonEventDataFactory
    {
        /// <summary>
        /// buttonName becomes PageElementName, and a null value is passed through unchanged.
        /// </summary>
        public static Data GetUserInteractionData(string pageName, string buttonName, string interactionType, string value = null)
        {
            var data = new Data()
            {
                UserInteractionData = new UserInteractionData
                {
                    PageContext = pageName,
                    PageElementName = buttonName,
                    TransitionData = new TransitionData
                    {
                        InteractionType = interactionType,
                        Value = value
                    }
                }
            };
            return data;
        }

        public static Data GetAppStartupData(string country, string city)
        {
            var locale = new Locale();
            // Country and city are copied only when non-empty, so a blank argument leaves Locale's
            // own default in place.
            if (!string.IsNullOrEmpty(country))
            {
                locale.Country = country;
            }

            if (!string.IsNullOrEmpty(city))
            {
                locale.City = city;
            }
            var data = new Data
            {
                ClientDeviceInfo = new ClientDeviceInfo(),
                Locale = locale
            };
            return data;
        }

        /// <summary>
        /// ex must be non-null, because its type, message and stack trace are read. ErrorCategory
        /// is the full type name, for example "System.InvalidOperationException", and StackTrace is
        /// null for an exception that was never thrown.
        /// </summary>
        public static Data GetErrorData(string text, Exception ex, string errorId, bool handled)
        {
            var data = new Data
            {
                ErrorInfo = new ErrorInfo
                {
                    ErrorCode = errorId,
                    IsErrorHandled = handled,
                    ErrorCategory = ex.GetType().ToString(),
                    ErrorMessage = text,
                    ExceptionMessage = ex.Message,
                    Stacktrace = ex.StackTrace
                }
            };
            return data;
        }

        /// <summary>
        /// Builds the same event that LogErrorEventToEventHubAsync queues, but returns it as JSON.
        /// Before Init, EventCommonProperties is still null.
        /// </summary>
        public static string GetErrorEventJson(string text, Exception ex, string errorId, bool handled)
        {
            var data = GetErrorData(text, ex, errorId, handled);
            var uploadData = new Event(EventHubHandler.EventCommonProperties, EventType.ErrorEvent)
            {
                Data = data
            };
            return uploadData.ToJson();
        }
    }
}
