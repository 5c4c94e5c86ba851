/*
 * Splits one telemetry dictionary into several App Center events of at most five properties each.
 * The constructor does the splitting at once, and SendTelemtryData tracks each chunk under the
 * same event id. The first entry is repeated in every chunk, and it is removed from the dictionary
 * passed in, so the caller's dictionary is changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AppCenter.Analytics;
using Newtonsoft.Json;

namespace Zalrevel.PCL.Common.Helpers
{
    public class TelemetryHelper
    {
        public List<IDictionary<string, string>> DataToSend { get; }
        private IDictionary<string, string> Telemetry { get; }
        
        public TelemetryHelper(IDictionary<string, string> telemetry)
        {
            Telemetry = telemetry;
            DataToSend = new List<IDictionary<string, string>>();

            SplitUpTelemtryIntoChuncksOfFive();
        }
        
        public void SendTelemtryData(string eventId)
        {
            if (DataToSend.Count == 0)
                return;

            foreach (var data in DataToSend)
            {
                Analytics.TrackEvent(eventId, data);
            }
        }

        /// <summary>
        /// After the first entry is set aside, a chunk closes every fourth remaining entry or at
        /// the last one, and the set-aside entry is then added to it. With 10 entries, 9 remain and
        /// chunks close at i = 4, 8 and 9, giving sizes 5, 5 and 2. A single entry yields one
        /// one-entry chunk.
        /// </summary>
        private void SplitUpTelemtryIntoChuncksOfFive()
        {
            if (Telemetry == null || Telemetry.Count == 0)
                return;

            var smallTelemetry = new Dictionary<string, string>();
            var i = 0;

            // Adding the same value to ever append (key)
            var appendObjFirst = Telemetry.First();
            Telemetry.Remove(appendObjFirst.Key);

            if (Telemetry.Count == 0)
                DataToSend.Add(new Dictionary<string, string> { { appendObjFirst.Key, appendObjFirst.Value } });

            foreach (var teleObj in Telemetry)
            {
                smallTelemetry.Add(teleObj.Key, teleObj.Value);
                i += 1;

                if (i % 4 == 0 || i == Telemetry.Count)
                {
                    smallTelemetry.Add(appendObjFirst.Key, appendObjFirst.Value);
                    DataToSend.Add(smallTelemetry);
                    smallTelemetry = new Dictionary<string, string>();
                }
            }
        }
    }
}
