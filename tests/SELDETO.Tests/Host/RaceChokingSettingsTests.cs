/*
 * Runs a race, the choking exercise and a settings change end to end through the host, connecting
 * simulated manikins of given types and sending them compressions. Each test starts a fresh app
 * with every simulated manikin off. Connect switches manikins on one at a time and waits until the
 * app holds both a device and guidelines for each. Dispose switches all manikins off and waits
 * until the app's adapter lists no connected device.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Bluetooth;
using SELDETO.Droid;
using SELDETO.Guidelines;
using Xunit;

namespace SELDETO.Tests.Host
{
    // The race, choking and settings jobs as a person runs them through the host, with simulated manikins.
    [Collection("Android host")]
    public class RaceChokingSettingsTests : IDisposable
    {
        static AndroidApplication App => (AndroidApplication)Application.Context;
        AndroidHost.Host host;

        /// <summary>
        /// tenths counts 100 ms waits: the default 150 is about 15 s, and the race result wait of
        /// 1000 is about 100 s.
        /// </summary>
        void WaitUntil(Func<bool> done, int tenths = 150)
        {
            for (int i = 0; i < tenths && !done(); i++) host.Execute("wait 100");
            Assert.True(done());
        }

        /// <summary>
        /// Being listed is not enough: guidelines must also be stored under the device's ID, and no
        /// overlay may show.
        /// </summary>
        bool IsConnected(string name)
            => App.ConnectedDeviceCollections.Values.Any(d => d.DeviceName == name && App.ManikinGuidelinesList.ContainsKey(d.ID)) && !host.Screen().Contains("overlay_textview");

        // Switches the manikins ("name [type]") on and connects them one by one on the connect page for several, then OK.
        void Connect(params string[] manikins)
        {
            host.Execute("tap connectedMannequin");
            host.Execute("tap connectSeveralDevices");
            foreach (var manikin in manikins)
            {
                // Only the first word is the name. The whole string, type included, goes to the
                // host's manikin add command.
                var name = manikin.Split(' ')[0];
                host.Execute("manikin add " + manikin);
                WaitUntil(() => host.Screen().Contains("deviceName (TextView) \"" + name + "\""));
                // Each manikin is switched on only after the previous one has connected, so the
                // new one is expected at row 0.
                host.Execute("pick lstAvailableManikins 0");
                WaitUntil(() => IsConnected(name));
            }
            host.Execute("tap btnAccept");
        }

        void Start()
        {
            foreach (var manikin in SimulatedManikins.All) SimulatedManikins.Off(manikin.Label);
            host = HostTests.Start(popupsShown: true);
        }

        // The manikins go off at the end, so that no later test finds them still linked to this run of the app.
        public void Dispose()
        {
            foreach (var manikin in SimulatedManikins.All) SimulatedManikins.Off(manikin.Label);
            WaitUntil(() => App.Adapter.ConnectedDevices.IsEmpty);
        }

        [Fact]
        public void InARaceTheManikinCompressedBetterFinishesFirstOnThePodiumAndEachRaceEndIsLogged()
        {
            Start();
            Connect("01", "02");
            host.Execute("tap raceMode_switch");
            var lobby = host.Execute("tap btnCompressionsStart");
            Assert.Contains("-- page FamiliarManikinView", lobby);
            Assert.Contains("label \"02\"", lobby);
            Assert.Contains("-- page RaceTip", host.Execute("tap LetsRace"));
            WaitUntil(() => host.Screen().Contains("button \"START\""));
            // Telemetry stored before this moment is left out of the session ends counted below.
            var started = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            host.Execute("tap START");
            WaitUntil(() => host.Screen().Contains("button \"STOP\""));

            // 01 gives ten good compressions in ten, 02 one too shallow in ten.
            var good = SimulatedManikins.Compress("01", 55, 110, 130);
            // Task.Run lets 02's rounds run alongside 01's compressions.
            var worse = Task.Run(async () => { for (int i = 0; i < 13; i++) { await SimulatedManikins.Compress("02", 55, 110, 9); await SimulatedManikins.Compress("02", 40, 110, 1); } });
            WaitUntil(() => host.Screen().Contains("-- page RaceResultPage"), 1000);

            var podium = host.Screen();
            // The podium's spoken text puts 01 in first place and 02 in second.
            Assert.Contains("read as \"1st place, 01, Pink ambulance, 2nd place, 02, Blue ambulance", podium);
            Assert.Contains("label \"2nd\"\n  label \"9", podium);
            Assert.Contains("label \"EnsureYouCompressDeepEnough\"", podium);
            // Each manikin logs one session end after the start, and their total scores differ.
            var ends = Telemetry.EventHubHandlerTests.StoredEvents().Where(e => e.EventType == "training_session_end" && e.EventTimeStampMs >= started).Select(e => e.Data.TrainingSessionScoreData.TotalScorePercentage).ToList();
            Assert.Equal(2, ends.Count);
            Assert.True(ends.Max() > ends.Min());
            Assert.StartsWith("== MainActivity", host.Execute("tap home"));
        }

        [Fact]
        public void ChokingIsRefusedWithoutALittleBabyAndWithOneRunsUntilItsChestThrustsMakeItCry()
        {
            Start();
            Connect("A1");
            // Without a LittleBaby connected, choking stays on the main page and prompts to
            // connect one.
            var screen = host.Execute("tap chokingImage");
            Assert.StartsWith("== MainActivity", screen);
            Assert.Contains("\"ConnectLbChoking\"", screen);

            Connect("B1 LittleBaby");
            // The prompt must clear within about 6 s of the baby connecting.
            WaitUntil(() => !host.Screen().Contains("ConnectLbChoking"), 60);
            Assert.Contains("-- page ChokingInfantPage", host.Execute("tap chokingImage"));
            // The label after B1 reads 0 before any compression and 1 after the ones sent below.
            WaitUntil(() => host.Screen().Contains("label \"B1\"\n  label \"0\""));
            host.Execute("tap AutomaticStartOfAudioFeedback");
            host.Execute("manikin compress B1 20 100 5");
            WaitUntil(() => host.Screen().Contains("label \"B1\"\n  label \"1\""));
            // Switched off, the baby is disarmed without a cry.
            Assert.Contains("label \"PressCryButton\"", host.Execute("tap AutomaticStartOfAudioFeedback"));
            // Half a second after switching off, the count is still 1.
            Assert.Contains("label \"B1\"\n  label \"1\"", host.Execute("wait 500"));
            Assert.StartsWith("== MainActivity", host.Execute("tap End session"));
        }

        [Fact]
        public void SettingsChangedOnThePageAreWrittenToAConnectedManikinOnLeavingIt()
        {
            Start();
            Connect("J1 LittleJunior");
            var device = App.ConnectedDeviceCollections.Values.Single().Device;
            // The pre-ventilations and compressions a cycle that the manikin reports.
            (int, int) Reported()
            {
                // Reads the characteristics again on every call and waits for the task through
                // host waits.
                var read = new GuidelinesProvider().LoadCharacteristics(device);
                WaitUntil(() => read.IsCompleted);
                return (read.Result.PreVentilationGuideline.PreVents, read.Result.CompressionCountBaseGuideline.NumberOfCompressionsPerCycleForSingleRescuerCPR);
            }
            // Before any change the manikin reports 0 pre-ventilations and 30 compressions per
            // cycle.
            Assert.Equal((0, 30), Reported());

            host.Execute("tap Open drawer");
            host.Execute("tap Setting");
            host.Execute("tap FiveInitialBreaths");
            Assert.Contains("choice \"15\" \"30\", \"15\" selected", host.Execute("tap 15"));
            // ← leaves the settings page, and leaving is what writes the new settings to the
            // connected manikin.
            host.Execute("tap ←");
            WaitUntil(() => host.Screen().StartsWith("== MainActivity"));

            // After leaving, the manikin reports 1 pre-ventilation and 15 compressions.
            Assert.Equal((1, 15), Reported());
        }
    }
}
