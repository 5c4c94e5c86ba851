/*
 * Runs end-to-end scenarios against simulated manikins on the Android host. Each test registers
 * one or more simulated manikins by name, connects to them through an adapter and discovers their
 * services and characteristics. It then drives the app's helpers and managers and checks what the
 * manikins report back. Every test body is an async delegate handed to ManikinHost.Run. Most tests
 * switch their manikins off at the end with SimulatedManikins.Off, using the same name they were
 * added under.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Bluetooth;
using SELDETO.Droid.Bluetooth.LE;
using SELDETO.Droid.Common.DFU;
using SELDETO.Guidelines;
using SELDETO.Helpers;
using SELDETO.PCL.Common;
using SELDETO.PCL.DFU;
using SELDETO.PCL.Helpers;
using SELDETO.PCL.Models;
using SELDETO.Sessions;
using Xunit;
using Zalrevel.Droid.BLE;
using Zalrevel.PCL.BLE.Authentication;
using Zalrevel.PCL.BLE.DFU;
using Zalrevel.PCL.Bluetooth.BLE;

namespace SELDETO.Tests.Device
{
    /// <summary>
    /// Xunit never runs two tests of one collection at once. The tests here therefore add and
    /// switch off manikins through the static SimulatedManikins without interleaving with other
    /// tests in the "Android host" collection.
    /// </summary>
    [Collection("Android host")]
    public class ManikinTests
    {
        [Fact]
        public void ScannedManikinConnectsWithEveryServiceASessionNeedsAuthenticatesAndReportsItsFirmware() => ManikinHost.Run(async () =>
        {
            // The third argument is the firmware version the simulated manikin reports, and the
            // assertion near the end expects that same string back through the characteristics
            // helper.
            SimulatedManikins.Add("Connect1", "AdultManikin", "1.9.0.0");
            var device = await ManikinHost.ConnectAsync(new Adapter(), "Connect1");

            // The discovered list feeds both InitializeCharacteristics and
            // SeldetoCharacteristicsHelper, so discovery has to finish before either of them is
            // built.
            var characteristics = await new SeldetoServiceHelper().FindAndAddServicesAndCharacteristicsAsync(device);
            new SessionHelperBase().InitializeCharacteristics(characteristics);
            var details = new SeldetoCharacteristicsHelper(characteristics);

            // The test never sets these flags itself; they come from the manufacturer data the
            // connected device carries for this simulated manikin.
            Assert.True(device.ManufacturerData.IsResusciManikin && device.ManufacturerData.IsOperational);
            Assert.Equal(AuthenticationStatus.Ok, await new SeldetoDevice(device).AuthenticateAsync());
            Assert.Equal("1.9.0.0", await details.GetFirmwareVersion());
            // No Battery value is set for this manikin, unlike in the battery-read test, so this
            // expects the simulator's default level to fall in the High band.
            Assert.Equal(BleConstants.BatteryLevel.High, await details.GetBatteryLevel(device));
            SimulatedManikins.Off("Connect1");
        });

        [Fact]
        public void GuidelinesTheSettingsWriteAreTheOnesTheManikinReportsAfterwards() => ManikinHost.Run(async () =>
        {
            SimulatedManikins.Add("Settings1", "LittleJunior");
            var device = await ManikinHost.ConnectAsync(new Adapter(), "Settings1");
            // The discovery result is discarded here; the calls below take only the device, so
            // they rely on discovery having run on it first.
            await new SeldetoServiceHelper().FindAndAddServicesAndCharacteristicsAsync(device);

            // The settings are read back from the manikin below rather than checked on the
            // returned object alone, so a write that does not reach the manikin shows up as a
            // mismatch.
            var written = await SettingsManager.WriteSettingsToDeviceAsync(device, true, false, true, true, true);
            var reported = await new GuidelinesProvider().LoadCharacteristics(device);

            Assert.Equal(Organization.AHA, written.Description.Organization);
            // The number in the written description must equal the status number read back, tying
            // what was written to what the manikin now holds.
            Assert.Equal(written.Description.Number, reported.Status.Number);
            // Although the written description names an organization, the manikin reports the
            // settings as user-defined.
            Assert.True(reported.Description.IsUserDefined);
            Assert.Equal(1, reported.PreVentilationGuideline.PreVents);
            Assert.Equal(15, reported.CompressionCountBaseGuideline.NumberOfCompressionsPerCycleForSingleRescuerCPR);
            Assert.Equal(60, reported.CompressionInactivityGuideline.MinimumAcceptedFlowtimePercentageForSingleRescuerCPR);
            SimulatedManikins.Off("Settings1");
        });

        // Two manikins answer reads of the same characteristic at once: each read completes with its own manikin's value.
        [Fact]
        public void ReadsOfOneCharacteristicOnTwoManikinsEachCompleteWithTheirOwnValue() => ManikinHost.Run(async () =>
        {
            var adapter = new Adapter();
            var batteries = new List<ICharacteristic>();
            foreach (var (name, level) in new[] { ("Battery1", 80), ("Battery2", 5) })
            {
                // Add returns the simulated manikin, so its battery level is set before
                // connecting; 80 and 5 are the values expected back, in list order.
                SimulatedManikins.Add(name).Battery = level;
                var characteristics = await new SeldetoServiceHelper().FindAndAddServicesAndCharacteristicsAsync(await ManikinHost.ConnectAsync(adapter, name));
                // Each manikin gives its own characteristic object for the same battery-level id,
                // taken from its own discovery result.
                batteries.Add(characteristics.First(c => c.ID == BleConstants.Characteristic.BatteryService.BatteryLevel));
            }

            // Task.WhenAll returns results in the order of the source tasks, not in completion
            // order, so the expected sequence is always 80 then 5. Ten rounds of two concurrent
            // reads give a swapped completion many chances to show.
            for (int i = 0; i < 10; i++)
                Assert.Equal(new byte[] { 80, 5 }, (await Task.WhenAll(batteries.Select(b => b.StartReadAsync()))).Select(r => r.Characteristic.Value[0]));
            SimulatedManikins.Off("Battery1");
            SimulatedManikins.Off("Battery2");
        });

        // Two manikins race in one session: each one's live race scores and its final score come from its own compressions.
        [Fact]
        public void RaceScoresAndTheFinalScoreFollowWhatEachManikinFelt() => ManikinHost.Run(async () =>
        {
            var adapter = new Adapter();
            var raceScores = new Dictionary<string, int>();
            var sessions = new Dictionary<string, SessionHelperBase>();
            foreach (var name in new[] { "Deep1", "Shallow1" })
            {
                SimulatedManikins.Add(name, "LittleAnne");
                var device = await ManikinHost.ConnectAsync(adapter, name);
                // Each manikin gets its own session helper, kept by name so the final scores can
                // be compared after the compressions.
                var session = sessions[name] = new SessionHelperBase();
                session.Initialize();
                session.InitializeCharacteristics(await new SeldetoServiceHelper().FindAndAddServicesAndCharacteristicsAsync(device));
                await new SessionsManager(device).ChangeMovingAverageScoringMode(MovingAverageScoringModeEnum.RaceMode);
                await session.Scoring.StartUpdatesAsync(BleConstants.CharacteristicNotification.Notification);
                // The handler is attached to this device's own emitter. Each race notification is
                // decoded into a fresh helper, so the live score never overwrites the session's
                // ScoreDetail, which later holds the final score. The last notification for each
                // manikin is the one left in raceScores.
                new SeldetoCallbackHelper(new DroidCharacteristicEventEmitter(device, adapter), device).HorseRaceScore += (s, e) =>
                {
                    var race = new SessionHelperBase();
                    race.Initialize();
                    race.SetScoring(e.Characteristic.Value);
                    raceScores[name] = race.ScoreDetail.TotalScore;
                };
                await session.StartAsync(SessionType.CompressionsOnly, device.ManufacturerData.DeviceType);
            }

            // Both manikins are compressed at the same time with the same last two arguments; only
            // the second argument differs, 55 against 35, and the score comparisons below rest on
            // that difference.
            var cpr = Task.WhenAll(SimulatedManikins.Compress("Deep1", 55, 110, 8), SimulatedManikins.Compress("Shallow1", 35, 110, 8));
            // Waits in 20 ms steps until both compression runs have finished.
            while (!cpr.IsCompleted)
                await Task.Delay(20);
            foreach (var session in sessions.Values)
            {
                await session.StopAsync();
                // After stopping, the scoring characteristic is read once more and decoded into
                // the session helper, so ScoreDetail holds the final score rather than a live one.
                session.SetScoring((await session.Scoring.StartReadAsync()).Characteristic.Value);
            }

            // A manikin that sent no race notification has no entry in raceScores, and the indexer
            // then throws KeyNotFoundException.
            Assert.True(raceScores["Deep1"] > raceScores["Shallow1"]);
            Assert.True(sessions["Deep1"].ScoreDetail.TotalScore > sessions["Shallow1"].ScoreDetail.TotalScore);
            Assert.Equal(HintOfImprovement.CompressDeeper, sessions["Shallow1"].ScoreDetail.GetHintOfImprovement());
            Assert.NotEqual(HintOfImprovement.CompressDeeper, sessions["Deep1"].ScoreDetail.GetHintOfImprovement());
            SimulatedManikins.Off("Deep1");
            SimulatedManikins.Off("Shallow1");
        });

        // The update path hands the bundled image to the DFU library and reconnects the manikin, which then runs it;
        // a manikin switched off during the update fails it instead of leaving it waiting.
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void OutdatedManikinIsUpdatedToTheBundledFirmwareUnlessItGoesAway(bool switchedOff) => ManikinHost.Run(async () =>
        {
            // The name includes the theory argument, giving "OutdatedFalse" and "OutdatedTrue", so
            // the two cases register separate manikins.
            var name = "Outdated" + switchedOff;
            SimulatedManikins.Add(name, "LittleAnne", "1.4.0.1");
            var device = await ManikinHost.ConnectAsync(Adapter.Current, name);
            await new SeldetoServiceHelper().FindAndAddServicesAndCharacteristicsAsync(device);
            // The manager is disposed when the test body ends, on both the early return and the
            // normal path.
            using var manager = new FirmwareUpgradeManager();
            manager.SetDevice(device, Country.Other);
            Assert.True((await manager.IsUpdateAvailable(Country.Other)).UpgradeAvailable);
            var percents = new List<int>();
            // Progress<T> posts each report to the synchronization context captured when it is
            // created, or to the thread pool if there is none. percents is therefore filled
            // asynchronously, and in the switched-off case the manikin goes away at the first
            // report.
            var progress = new Progress<Tuple<DfuState, DfuProgress>>(p =>
            {
                percents.Add(p.Item2.ProgressPercent);
                if (switchedOff) SimulatedManikins.Off(name);
            });

            var update = manager.StartFirmwareUpdateAsync(progress);

            // Any exception type passes; the update task only has to fault rather than wait.
            if (switchedOff)
            {
                await Assert.ThrowsAnyAsync<Exception>(() => update);
                return;
            }
            var updated = await update;
            // The final report must reach 100, showing that the update ran to its end.
            Assert.Equal(100, percents.Last());
            // The version is read from the device the update task returns, not from the device
            // connected at the start.
            Assert.Equal("1.4.2.165", await updated.GetFirmwareRevisionStringAsync());
            // Asked again after the update, the manager no longer offers one.
            Assert.False((await manager.IsUpdateAvailable(Country.Other)).UpgradeAvailable);
            SimulatedManikins.Off(name);
        });
    }
}
