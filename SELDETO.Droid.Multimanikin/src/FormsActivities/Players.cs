/*
 * Holds the race's players, each pairing a device ID with its race player, with add, find, remove,
 * dispose-all and a projection to race players.
 */
using System.Collections.Generic;
using System.Linq;
using SELDETO.Race;

namespace SELDETO.Droid.Multimanikin.FormsActivities
{
    public class Players
    {
        public List<Player> players;

        public Players()
        {
            players = new List<Player>();
        }

        /// <summary>
        /// Returns false when no player has the ID; otherwise disposes the player if asked, then
        /// returns the list's removal result.
        /// </summary>
        public bool Remove(string deviceId, bool dispose)
        {
            var player = Find(deviceId);
            if (player == null)
            {
                return false;
            }

            if (dispose)
            {
                player.Dispose();
            }
            return players.Remove(player);
        }

        public Player Add(string deviceId, RacePlayer racePlayer)
        {
            var player = new Player
            {
                deviceId = deviceId,
                racePlayer = racePlayer
            };
            players.Add(player);
            return player;
        }

        public Player Find(string deviceId)
        {
            // Returns the first player with a matching device ID, or null; Add does not check for
            // duplicates, so the earliest wins.
            return players.FirstOrDefault(_player => _player.deviceId == deviceId);
        }

        public void Dispose()
        {
            foreach (var player in players)
            {
                player.Dispose();
            }
        }

        /// <summary>
        /// Copies the race players into a new list in insertion order, so callers can change it
        /// without touching players.
        /// </summary>
        public IList<RacePlayer> GetRacePlayerList()
        {
            var list = new List<RacePlayer>();
            foreach (var player in players)
            {
                list.Add(player.racePlayer);
            }
            return list;
        }
    }

}
