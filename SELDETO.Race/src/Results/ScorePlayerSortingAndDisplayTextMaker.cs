/*
 * Sets each player's ScoreText by bucketing players on their score cut toward zero, and also
 * overwrites Score itself for players alone in their bucket.
 */
using System.Collections.Generic;
using System.Linq;

namespace SELDETO.Race.Results
{
    public static class ScorePlayerSortingAndDisplayTextMaker
    {
        public static void FormatScoreText(IEnumerable<RacePlayer> input)
        {
            // Buckets come out in order of each one's best-placed player; a player's text depends
            // only on their own bucket.
            foreach (var item in input.OrderBy(x => x.Place).GroupBy(x => (int)x.Score).Select(p => p))
            {
                // Any score from 100 up to just under 101 lands here, for example 100.4 shows
                // "100".
                if (item.Key == 100)
                {
                    foreach (var raceRacePlayer in item)
                    {
                        raceRacePlayer.ScoreText = "100";
                    }
                }
                else if (item.Count() > 1)
                {
                    foreach (var raceRacePlayer in item)
                    {
                        // Tied bucket, for example 87.456 and 87.9 show "87.46" and "87.90".
                        raceRacePlayer.ScoreText = raceRacePlayer.Score.ToString("##0.00");
                    }
                }
                else
                {
                    foreach (var raceRacePlayer in item)
                    {
                        // A lone 92.7 becomes a Score of 92 and shows "92".
                        raceRacePlayer.Score = (int)raceRacePlayer.Score;
                        raceRacePlayer.ScoreText = $"{raceRacePlayer.Score}";
                    }
                }
            }
        }
    }
}
