/*
 * Plays the platform side of a race for the Forms tests. The race view models fill in the delegate
 * properties, and a test then calls them to add players and send scores. NavigateToResults keeps
 * the players it is given. The other members do nothing or answer with fixed values.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SELDETO.Race;

namespace SELDETO.Tests.Forms
{
    /// <summary>
    /// The platform side of a race, as the race pages see it: it hands in players and scores and records where the race sends the trainer.
    /// </summary>
    class RaceHelper : IRaceNativeFormsHelper
    {
        public Action<string, int> ScoreRecieved { get; set; }
        public Func<RacePlayer, bool> AddPlayer { get; set; }
        public Action<string> RemovePlayerAction { get; set; }
        public IList<RacePlayer> Players { get; } = new List<RacePlayer>();
        public Action<bool> SetActivityIndicatorVisiblity { get; set; }
        public bool DebugMode => false;
        /// <summary>
        /// Both limits are six, so a test meets the same cap whichever limit the race page reads.
        /// </summary>
        public int MaxPlayersTablet => 6;
        public int MaxPlayersPhone => 6;
        public bool ShowActivateManikinsText => true;
        public bool OriginatesFromCourseDeliveryPlatform => false;
        /// <summary>
        /// Stays null until NavigateToResults runs, so a test can poll it to learn that the race
        /// has ended.
        /// </summary>
        public IList<RacePlayer> Results { get; private set; }

        public Task StartScanning() => Task.CompletedTask;
        public void StopScanning() { }
        public void PrepareForStartGame() { }
        public void StartGame() { }
        public void StopGame() { }
        public void PlayerReachedFinishLine(RacePlayer player) { }
        public void AddHintTextToPlayers(IList<RacePlayer> players)
        {
            // Names the player in its hint: player "1" gets "Hint 1", so a row's hint shows whose
            // row it is.
            foreach (var player in players)
                player.HintText = "Hint " + player.Name;
        }
        public void NavigateToRace() { }
        public void NavigateToResults(IList<RacePlayer> players) => Results = players;
        public void PopToRoot() { }
        public void ContinueToCourseDeliveryPlatform() { }
    }
}
