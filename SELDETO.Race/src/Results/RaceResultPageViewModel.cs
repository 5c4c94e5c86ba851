/*
 * Supplies the results page with its finished players and three navigation commands, handing
 * navigation and hint text to the IRaceNativeFormsHelper. GetResults runs the place calculation
 * and the score-text step over every player, adds hints, then returns only those who finished.
 * Places are therefore ranked across all players before the filter.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using SELDETO.Race.Results.Podium;
using Xamarin.Forms;

namespace SELDETO.Race.Results
{
    public class RaceResultPageViewModel
    {
        private readonly IRaceNativeFormsHelper _raceHelper;
        public ICommand RaceAgainCommand { get; }
        public ICommand NavigateBackCommand { get; }
        public ICommand ContinueToHeartsaverCommand { get; }

        public bool OriginatesFromHeartsaver => _raceHelper.OriginatesFromCourseDeliveryPlatform;

        private readonly IList<RacePlayer> _players;

        /// <summary>
        /// The parameterless constructor leaves the helper and the players null, so GetResults and
        /// the commands need one of the other constructors.
        /// </summary>
        public RaceResultPageViewModel()
        {
            RaceAgainCommand = new Command(RaceAgain);
            ContinueToHeartsaverCommand = new Command(ContinueToCourseDeliveryPlatform);
            NavigateBackCommand = new Command(NavigateBack);
        }

        public RaceResultPageViewModel(IRaceNativeFormsHelper raceHelper) : this()
        {
            _raceHelper = raceHelper;
            _players = raceHelper.Players;
        }

        /// <summary>
        /// The supplied players replace the helper's list, while the helper is still used for hints
        /// and navigation.
        /// </summary>
        public RaceResultPageViewModel(IRaceNativeFormsHelper raceHelper, IList<RacePlayer> players) : this(raceHelper)
        {
            _players = players;
        }

        public IList<RacePlayer> GetResults()
        {
            CleanUpScores(_players);
            _raceHelper.AddHintTextToPlayers(_players);
            return _players.Where(x => x.HasFinished).ToList();
        }

        private static void CleanUpScores(IList<RacePlayer> players)
        {
            RaceScoreCalculator.CalculatePlace(players);
            ScorePlayerSortingAndDisplayTextMaker.FormatScoreText(players);
        }

        private void RaceAgain()
        {
            _raceHelper.NavigateToRace();
        }

        private void ContinueToCourseDeliveryPlatform()
        {
            _raceHelper.ContinueToCourseDeliveryPlatform();
        }

        private void NavigateBack()
        {
            // Back goes on into the course when the race was opened from it, and otherwise pops to
            // the root.
            if (OriginatesFromHeartsaver)
            {
                ContinueToCourseDeliveryPlatform();
            }
            else
            {
                _raceHelper.PopToRoot();
            }
        }
    }
}
