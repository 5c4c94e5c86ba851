/*
 * Holds one racer's identity, fixed at construction, and the mutable race results: place, score,
 * display texts and finished flag. The place calculator sets Place, and the result views read the
 * rest.
 */
using System;

namespace SELDETO.Race
{
    public class RacePlayer
    {
        public Int32 Place { get; set; }
        public double Score { get; set; }
        public string ScoreText { get; set; }
        public string HintText { get; set; }
        public bool HasFinished { get; set; }
        public Action<int> ScoreReceived { get; set; }

        public string DeviceId { get; }
        public string Name { get; }
        public string DisplayName { get; }
        public string ShortName { get; }

        public RacePlayer(string deviceId, string name, string displayName, string shortName)
        {
            DeviceId = deviceId;
            Name = name;
            DisplayName = displayName;
            ShortName = shortName;
        }
    }
}
