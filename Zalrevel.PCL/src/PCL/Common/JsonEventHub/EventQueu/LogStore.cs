/*
 * Keeps a queue of EventDataModel items between runs as one JSON string in the settings store,
 * under key EventHubLog in settings file SELDETOTrainingLog. Read turns the stored string back
 * into a queue, or returns a new empty queue when nothing is stored or the JSON cannot be parsed.
 * Write replaces the stored string with the whole queue's JSON, or with null when the queue is
 * empty. Serialize and parse errors are logged with their own error ids instead of being thrown.
 */
using System;
using Newtonsoft.Json;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using System.Collections.Generic;
using Zalrevel.PCL.Common.Helpers;

namespace Zalrevel.PCL.Common.JsonEventHub.EventQueu
{
    public static class LogStore
    {
        private const string LogFileName = "SELDETOTrainingLog";
        private const string LogKey = "EventHubLog";
        /// <summary>
        /// The getter is read on every use, so each call goes to whatever CrossSettings.Current is
        /// at that moment.
        /// </summary>
        private static ISettings _storage { get { return CrossSettings.Current; } }

        public static ThreadSafeQueue<EventDataModel> Read()
        {
            string data = _storage.GetValueOrDefault(LogKey, null, LogFileName);
            if(string.IsNullOrEmpty(data))
            {
                return new ThreadSafeQueue<EventDataModel>();
            }
            return GetObjectData(data);
        }

        public static void Write(ThreadSafeQueue<EventDataModel> logs)
        {
            string jString = null;
            if (logs.Count > 0)
            {
                jString = GetString(logs);
                // Serialization failed and was already logged; returning here keeps the earlier
                // stored log instead of overwriting it with null.
                if (jString is null)
                    return;
            }
            _storage.AddOrUpdateValue(LogKey, jString, LogFileName);
        }

        private static ThreadSafeQueue<EventDataModel> GetObjectData(string data)
        {
            try
            {
                return JsonConvert.DeserializeObject<ThreadSafeQueue<EventDataModel>>(data);
            }
            catch (Exception ex)
            {
                var properties = new Dictionary<string, string>
                {
                    { "ErrorId", "UNEXP00113" },
                    { "Details", "Error in DeserializeObject of EventHubLog" }
                };
                Log.ErrorLogAppCenter(ex, properties);
                return new ThreadSafeQueue<EventDataModel>();
            }
        }

        private static string GetString(ThreadSafeQueue<EventDataModel> logs)
        {
            try
            {
                return JsonConvert.SerializeObject(logs);
            }
            catch (Exception ex)
            {
                var properties = new Dictionary<string, string>
                {
                    { "ErrorId", "UNEXP00114" },
                    { "Details", "Error in SerializeObject of EventHubLog" }
                };
                Log.ErrorLogAppCenter(ex, properties);
                return null;
            }
        }
    }
}
