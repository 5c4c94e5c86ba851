/*
 * Defines the platform side of a race. RacePageViewModel assigns the four delegate properties so
 * the helper can report scores, new devices, disconnects and loading state. The view model calls
 * the methods to scan, run, stop and navigate.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SELDETO.Race
{
    public interface IRaceNativeFormsHelper
    {
        Action<string, int> ScoreRecieved { get; set; }
        /// <summary>
        /// Returns whether the view model accepted the player. It returns false for a full race, a
        /// duplicate device, or once the countdown has begun.
        /// </summary>
        Func<RacePlayer, bool> AddPlayer { get; set; }
        Action<string> RemovePlayerAction { get; set; }
        IList<RacePlayer> Players { get; }
        Action<bool> SetActivityIndicatorVisiblity { get; set; }

        bool DebugMode { get; }
        int MaxPlayersTablet { get; }
        int MaxPlayersPhone { get; }
        bool ShowActivateManikinsText { get; }
        bool OriginatesFromCourseDeliveryPlatform { get; }

        Task StartScanning();
        void StopScanning();
        void PrepareForStartGame();
        void StartGame();
        void StopGame();
        void PlayerReachedFinishLine(RacePlayer player);
        void AddHintTextToPlayers(IList<RacePlayer> players);
        void NavigateToRace();
        void NavigateToResults(IList<RacePlayer> players);
        void PopToRoot();
        void ContinueToCourseDeliveryPlatform();
    }
}
