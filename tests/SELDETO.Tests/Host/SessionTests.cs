/*
 * Drives the app's host through whole training sessions against simulated manikins, and checks the
 * screen text, the stored telemetry and the saved results. StartSession adds the simulated
 * manikins, taps a main-page button, connects each manikin from the available list and waits for a
 * start prompt per manikin. Compress then feeds compressions to all of them at once, and each test
 * ends or breaks the session its own way. Until polls the host's text dump of the screen so that
 * taps can follow asynchronous UI changes, and Cell and Score cut one manikin's grid cell out of
 * that dump to read its score. Each test uses its own manikin names and switches them off in a
 * finally block.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Android.App;
using Android.Bluetooth;
using SELDETO.Droid;
using Xunit;

namespace SELDETO.Tests.Host
{
    [Collection("Android host")]
    public class SessionTests
    {
        // Runs the host's UI thread until the screen holds what is looked for (at most ten seconds), and returns it.
        static string Until(AndroidHost.Host host, Func<string, bool> shown)
        {
            // The current screen is checked first, so a state that is already shown returns
            // without running the UI thread; every later try waits 100 ms.
            var screen = host.Screen();
            for (int i = 0; i < 100 && !shown(screen); i++)
                screen = host.Execute("wait 100");
            // The last screen is the failure message, so a timeout shows what was actually
            // displayed.
            Assert.True(shown(screen), screen);
            return screen;
        }

        /// <summary>
        /// Escaping makes the text literal, so quotes and parentheses in captions match as written;
        /// for example, two connected manikins give a removeManikin count of 2.
        /// </summary>
        static int Count(string screen, string text) => Regex.Matches(screen, Regex.Escape(text)).Count;

        // A session from the main page's button: the connect page, each manikin picked from the available list, then OK.
        static AndroidHost.Host StartSession(string button, params string[] manikins)
        {
            // The manikins are added to the simulation before the host starts and before the
            // connect page is opened.
            foreach (var name in manikins) SimulatedManikins.Add(name);
            var host = HostTests.Start(popupsShown: true);
            host.Execute("tap " + button);
            for (int i = 1; i <= manikins.Length; i++)
            {
                // Before each pick, the connect page must show a manikin that is not connected
                // yet.
                Until(host, s => s.Contains("NotConnectedManikinImage"));
                host.Execute("pick lstAvailableManikins 0");
                // Round i waits for i remove buttons and for no "Connecting" text, so the i-th
                // manikin has finished connecting before the next pick; with two manikins, the
                // second round waits for a count of 2.
                Until(host, s => Count(s, "removeManikin") == i && !s.Contains("Connecting"));
            }
            host.Execute("tap btnAccept");
            // The quotes limit the count to the exact caption, and one prompt is expected per
            // manikin.
            Until(host, s => Count(s, "\"StartWhenYouAreReady\"") == manikins.Length);
            return host;
        }

        static void Compress(params (string name, int depth)[] manikins)
        {
            // Runs every manikin's compressions at the same time and waits in 50 ms steps until
            // all are done; the last argument is the number of compressions, since the logged end
            // expects a count of 10 and an average depth equal to the depth given here.
            var done = Task.WhenAll(manikins.Select(m => SimulatedManikins.Compress(m.name, m.depth, 110, 10)));
            while (!done.IsCompleted) HostScreen.Wait(50);
        }

        // One cell of the session grid: from its caption to the next cell's.
        static string Cell(string screen, string name)
        {
            // A cell begins at the caption "LittleAnne " plus the name; if that caption is absent,
            // start is -1 and Substring throws, which fails the test.
            var start = screen.IndexOf("device_detail_caption_textview (TextView) \"LittleAnne " + name + "\"");
            // The search begins after this caption, and -1 means the cell is the last one, so it
            // runs to the end of the screen.
            var end = screen.IndexOf("device_detail_caption_textview", start + 1);
            return screen.Substring(start, (end < 0 ? screen.Length : end) - start);
        }

        /// <summary>
        /// Reads the number before "%" in the cell's OverallScoreText, so "80%" gives 80; a cell
        /// without a score makes int.Parse throw.
        /// </summary>
        static int Score(string cell) => int.Parse(Regex.Match(cell, "OverallScoreText \\(TextView\\) \"(\\d+)%\"").Groups[1].Value);

        [Fact]
        public void TwoManikinsEndedTogetherShowEachItsOwnScoreAndHintAndLogTheirEnds()
        {
            var host = StartSession("btnCompressionsStart", "21", "22");
            try
            {
                // Manikin 21 is pressed to 55 and manikin 22 to 30, so only 22 should get the
                // depth hint and the lower score.
                Compress(("21", 55), ("22", 30));
                host.Execute("tap rightButton");
                // A single tap ends both sessions, and the wait lasts until both cells show a
                // score.
                var screen = Until(host, s => Count(s, "OverallScoreText") == 2);

                var good = Cell(screen, "21");
                var shallow = Cell(screen, "22");
                Assert.Contains("TextDeviceName (TextView) \"LittleAnne 22\"", shallow);
                Assert.Contains("HintTextViewSimpleReadout (TextView) \"EnsureYouCompressDeepEnough\"", shallow);
                Assert.DoesNotContain("EnsureYouCompressDeepEnough", good);
                Assert.True(Score(good) > Score(shallow), screen);
                Assert.Contains("leftButton (Button) \"TryAgain\"", screen);
                Assert.Contains("middleButton (Button) \"Save\"", screen);

                // The session page's opening and each manikin's session end are queued for the Event Hub, and stored.
                var events = Telemetry.EventHubHandlerTests.StoredEvents();
                Assert.Contains(events, e => e.Data.UserInteractionData?.PageContext == "Session Page" && e.Data.UserInteractionData.TransitionData.InteractionType == "Page Open");
                // Only the two most recent session ends are used, ordered by average depth so that
                // index 0 is the 30 mm manikin and index 1 the 55 mm one.
                var ends = events.Where(e => e.EventType == "training_session_end").TakeLast(2).Select(e => e.Data).OrderBy(d => d.TrainingSessionScoreData.AverageCompressionDepthMm).ToList();
                Assert.Equal(new int?[] { 10, 10 }, ends.Select(d => d.TrainingSessionScoreData.CompressionCount));
                Assert.Equal(new double?[] { 30, 55 }, ends.Select(d => d.TrainingSessionScoreData.AverageCompressionDepthMm));
                // The stored score must equal the percentage each cell shows.
                Assert.Equal(new double?[] { Score(shallow), Score(good) }, ends.Select(d => d.TrainingSessionScoreData.TotalScorePercentage));
                Assert.All(ends, d => Assert.Equal("CompressionsOnly", d.TrainingSessionConfiguration.TrainingProtocol));
                // Each manikin's end carries its own connection id.
                Assert.NotEqual(ends[0].ManikinConnection.ManikinConnectId, ends[1].ManikinConnection.ManikinConnectId);
            }
            finally { SimulatedManikins.Off("21"); SimulatedManikins.Off("22"); }
        }

        [Fact]
        public void SessionsSavedWithALearnerNameAreListedUnderItAndCanBeDeletedOneOrAll()
        {
            var host = StartSession("btnCompressionsStart", "23", "24");
            try
            {
                Compress(("23", 55), ("24", 55));
                host.Execute("tap rightButton");
                // The Save button appears only on the results screen, once the sessions have
                // ended.
                Until(host, s => s.Contains("middleButton (Button) \"Save\""));
                host.Execute("tap middleButton");
                host.Execute("tap AddNames");
                host.Execute("type EditTextLearnerName Alice");
                host.Execute("tap rightButton");
                Until(host, s => s.Contains("AllSessionsSaved"));
                host.Execute("tap Ok");
                host.Execute("tap rightButton");
                // Waits on the activity's Results list instead of on the screen, until both
                // sessions are held.
                Until(host, s => ((BaseActionBarActivity)HostScreen.CurrentActivity).Results.Count == 2);
                host.Execute("tap Open drawer");

                var screen = host.Execute("tap Saved Results");
                // The session named Alice is listed under that name, while the unnamed one keeps
                // its device name.
                Assert.Contains("resultDeviceName (TextView) \"Alice\"", screen);
                Assert.Contains("resultDeviceName (TextView) \"LittleAnne 24\"", screen);

                // The detail page built anew as Android does after a rotation (the constructor without parameters,
                // then the arguments it kept) shows the same score, and its parts still open.
                screen = host.Execute("tap Alice");
                var activity = (BaseActionBarActivity)HostScreen.CurrentActivity;
                var shown = activity.SupportFragmentManager.FindFragmentById(Resource.Id.content);
                activity.ReplaceFragment(new SELDETO.Droid.Multimanikin.Fragments.ScoreDetailFragment { Arguments = shown.Arguments }, Resource.Id.content);
                // The rebuilt fragment must produce exactly the screen text it had before the
                // rebuild.
                Assert.Equal(screen, host.Execute("wait 100"));
                Assert.Contains("fragments: ScoreDetailFragment, ScoreMoreDetailsCompsFragment", host.Execute("tap compressionResult"));
                host.Execute("back");
                // Two back steps leave the details page and then the score page, returning to the
                // saved list.
                host.Execute("back");

                host.Execute("hold Alice");
                // A long press followed by Yes deletes only Alice's session.
                screen = host.Execute("tap Yes");
                Assert.DoesNotContain("Alice", screen);
                Assert.Contains("resultDeviceName (TextView) \"LittleAnne 24\"", screen);

                host.Execute("tap deleteAllButton");
                screen = host.Execute("tap Yes");
                Assert.DoesNotContain("resultDeviceName", screen);
                // Once the list is empty, the delete-all button stays visible but disabled.
                Assert.Contains("deleteAllButton (Button) \"DeleteAll\", disabled", screen);
            }
            finally { SimulatedManikins.Off("23"); SimulatedManikins.Off("24"); }
        }

        [Fact]
        public void ASessionTriedAgainAfterAnEarlyEndCountsDownFromItsFullLength()
        {
            var host = StartSession("btnCompressionsStart", "26");
            try
            {
                Compress(("26", 55));
                host.Execute("tap rightButton");
                Until(host, s => s.Contains("leftButton (Button) \"TryAgain\""));
                // TryAgain starts a new attempt on the same manikin after the first one was ended
                // early by rightButton.
                host.Execute("tap leftButton");
                Until(host, s => s.Contains("\"StartWhenYouAreReady\""));

                SimulatedManikins.Compress("26", 55, 110, 2);
                var screen = Until(host, s => s.Contains("remaining_sec_of_session_text_view (TextView) \"00:"));
                // Only two compressions have run since the retry, so a value of 57 or more shows
                // that the countdown started over and did not resume where the first attempt
                // stopped.
                Assert.True(int.Parse(Regex.Match(screen, "remaining_sec_of_session_text_view \\(TextView\\) \"00:(\\d+)\"").Groups[1].Value) >= 57, screen);
            }
            finally { SimulatedManikins.Off("26"); }
        }

        [Fact]
        public void BluetoothSwitchedOffEndsARunningSessionWithItsDialog()
        {
            var host = StartSession("btnVentilationStart", "25");
            try
            {
                Compress(("25", 55));
                // Switching the adapter off while the session runs must end it through the
                // session-ended dialog.
                BluetoothAdapter.DefaultAdapter.Disable();
                var screen = Until(host, s => s.Contains("dialog_header (TextView) \"SessionEnded\""));
                Assert.Contains("content_text (TextView) \"Lostconnection\"", screen);

                // The manikin's own link drops too, and its dialog may come over that one: each is answered.
                for (int i = 0; i < 2 && !screen.StartsWith("== MainActivity"); i++)
                    screen = host.Execute("tap Ok");
                // After at most two OK taps, the main page must be showing.
                Assert.StartsWith("== MainActivity", screen);
                // The main page must no longer show any manikin as connected.
                Assert.DoesNotContain("connectedNumber", screen);
            }
            finally { BluetoothAdapter.DefaultAdapter.Enable(); SimulatedManikins.Off("25"); }
        }
    }
}
