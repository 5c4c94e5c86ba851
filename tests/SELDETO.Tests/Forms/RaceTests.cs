/*
 * Builds the race and results pages on the host's UI thread, with a RaceHelper standing in for the
 * platform, and checks them through their named views. One test ranks a fixed set of players on
 * the results page. The other adds players through the helper's delegates, sends scores and runs
 * the main looper until the race hands its players to NavigateToResults. Each test calls
 * FormsHost.Start first, and the collection runs them one at a time.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SELDETO.Race;
using SELDETO.Race.Race;
using SELDETO.Race.Results;
using Xamarin.Forms;
using Xunit;

namespace SELDETO.Tests.Forms
{
    [Collection("Android host")]
    public class RaceTests
    {
        static RacePlayer Player(string name, double score, bool finished)
            => new RacePlayer("device" + name, name, "Manikin " + name, "M" + name) { Score = score, HasFinished = finished };

        [Fact]
        public void ResultsRankTiesTogetherAndShowTheFinishersOnThePodium()
        {
            // With the invariant culture the decimal separator is a dot, so the score texts
            // compare the same on any machine.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            FormsHost.Start();
            // Players 2 and 4 differ by only 0.003, and player 3 has not finished.
            var players = new List<RacePlayer> { Player("1", 90.7, true), Player("2", 97.231, true), Player("3", 0, false), Player("4", 97.234, true) };

            var page = new RaceResultPage(new RaceResultPageViewModel(new RaceHelper(), players));

            // Players 2 and 4 share place 1, so the next place is 3, not 2. The non-finisher gets
            // place 4.
            Assert.Equal(new[] { 3, 1, 4, 1 }, players.Select(p => p.Place));
            Assert.Equal(new[] { "90", "97.23", "0", "97.23" }, players.Select(p => p.ScoreText));
            var grid = page.FindByName<Grid>("MainGrid");
            // The podium is the one RacePodiumView held in a ContentView among the grid's
            // children.
            var podium = grid.Children.OfType<ContentView>().Select(c => c.Content).OfType<SELDETO.Race.Results.Podium.RacePodiumView>().Single();
            // Both tied finishers stand in the first-place column, so nobody holds second and its
            // trophy is hidden. The third column holds one entry.
            Assert.Equal(2, podium.FindByName<StackLayout>("FirstPlaceColumn").Children.Count);
            Assert.False(podium.FindByName<Image>("SecondPlaceTrophy").IsVisible);
            Assert.Single(podium.FindByName<StackLayout>("ThirdPlaceColumn").Children);
            // The result rows are in the StackLayout whose first child is a RaceResultView. There
            // are only three rows, so the non-finisher is not listed.
            var rows = grid.Children.OfType<StackLayout>().Single(s => s.Children.FirstOrDefault() is RaceResultView).Children;
            Assert.Equal(new[] { "1st", "1st", "3rd" }, rows.Select(r => r.FindByName<Label>("PlayerPlaceLabel").Text));
            // Rows show the score without decimals, so 97.23 reads "97".
            Assert.Equal(new[] { "97", "97", "90" }, rows.Select(r => r.FindByName<Label>("ScoreLabel").Text));
            // The last row is player 1's, and its hint comes from RaceHelper.AddHintTextToPlayers.
            Assert.Equal("Hint 1", rows.Last().FindByName<Label>("HintLabel").Text);
            // Shown again after another page covered it, the results page starts its scroll timer anew.
            page.SendAppearing();
            page.SendDisappearing();
            page.SendAppearing();
            page.SendDisappearing();
        }

        [Fact]
        public void LanesRunAtTheirScoresAndTakeTheirPlacesAtTheFinish()
        {
            FormsHost.Start();
            var helper = new RaceHelper();
            // With no navigation delay, the move to results comes as soon as the game is done,
            // which keeps the looper wait below short.
            var viewModel = new RacePageViewModel(helper) { GameDoneNavigationDelay = 0 };
            var page = new RacePage(viewModel);

            Assert.True(helper.AddPlayer(new RacePlayer("device3", "3", "Manikin 3", "M3")));
            Assert.True(helper.AddPlayer(new RacePlayer("device1", "1", "Manikin 1", "M1")));
            // The view model's AddPlayer refuses a device it already holds.
            Assert.False(helper.AddPlayer(new RacePlayer("device1", "1", "Manikin 1", "M1")));
            // Sorted by grid row, player 1 comes first although it was added second, so the lanes
            // are not kept in the order of adding.
            var lanes = page.FindByName<Grid>("PlayerGrid").Children.Cast<RaceLaneView>().OrderBy(Grid.GetRow).ToList();
            Assert.Equal(new[] { "1", "3" }, lanes.Select(l => l.Player.Name));
            FormsHost.Layout(page, 800, 400);

            // What the start button and the end of its countdown do; the countdown's sound needs the app.
            viewModel.PrepareForStartGame();
            viewModel.StartGame();
            // Once the game has started, no further player can join.
            Assert.False(helper.AddPlayer(new RacePlayer("device5", "5", "Manikin 5", "M5")));
            // Device 1 gets twice device 3's score, so after 150 ms of looper time its ambulance
            // must be more than 1.5 times as far along.
            helper.ScoreRecieved("device1", 4000);
            helper.ScoreRecieved("device3", 2000);
            FormsHost.Run(150);

            var ambulances = lanes.Select(l => l.FindByName<Image>("Ambulance")).ToList();
            Assert.True(ambulances[0].TranslationX > ambulances[1].TranslationX * 1.5);
            Assert.True(ambulances[1].TranslationX > 0);

            // Runs the looper in 100 ms steps, up to about 10 s, until NavigateToResults has set
            // Results.
            for (var i = 0; i < 100 && helper.Results == null; i++)
                FormsHost.Run(100);
            Assert.NotNull(helper.Results);
            // Player 1, the higher scorer in the first lane, takes place 1, and each lane's
            // RacePositionView shows its place.
            Assert.Equal(new[] { 1, 2 }, lanes.Select(l => l.Player.Place));
            Assert.Equal(new[] { "1", "2" }, lanes.Select(l => l.FindByName<Grid>("LaneGrid").Children.OfType<RacePositionView>().Single().FindByName<Label>("Position").Text));
        }
    }
}
