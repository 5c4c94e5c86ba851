/*
 * Assigns competition-style places by descending score. It compares scores rounded to two
 * decimals, so near-equal scores tie. Scores 97.234, 97.231 and 90 give places 1, 1 and 3, because
 * the counter advances for every player, tied or not.
 */
using System.Collections.Generic;
using System.Linq;

namespace SELDETO.Race.Results
{
    public static class RaceScoreCalculator
    {
        public static void CalculatePlace(IEnumerable<RacePlayer> players)
        {
            double lastScore = -1;
            var lastPlace = 0;
            var place = 1;
            foreach (var player in players.OrderByDescending(p => p.Score))
            {
                var score = RoundRaceScore(player.Score);
                if (lastScore.Equals(score))
                {
                    player.Place = lastPlace;
                }
                else
                {
                    lastPlace = place;
                    player.Place = lastPlace;
                    lastScore = score;
                }

                place++;
            }
        }

        public static double RoundRaceScore(double d)
        {
            return System.Math.Round(d, 2);
        }
    }
}
