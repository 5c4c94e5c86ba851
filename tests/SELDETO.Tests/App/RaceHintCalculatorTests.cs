/*
 * Feeds sets of score reductions for one adult manikin into the shared race hint calculator and
 * checks the hint it gives: the largest reduction over the stored scores, with ventilation winning
 * a tie, and a compression hint when a compressions-only session is asked for.
 */
using System.Threading.Tasks;
using SELDETO.Droid.Bluetooth.LE;
using SELDETO.Droid.Multimanikin.HorseRace;
using SELDETO.PCL.Common;
using SELDETO.PCL.Models;
using SELDETO.Tests.Droid;
using Xunit;
using Zalrevel.PCL.Bluetooth.BLE;

namespace SELDETO.Tests.App
{
    [Collection("Android host")]
    public class RaceHintCalculatorTests
    {
        [Fact]
        public async Task TheLeadingAverageReductionGivesTheHintAndTiesGoToVentilation()
        {
            var device = await new TestManikin("AA:00:00:00:00:11").ConnectAsync(Adapter.Current);
            device.ManufacturerData = new ManufacturerData { DeviceType = BleConstants.DeviceType.AdultManikin };
            var id = device.ID.ToString();
            var calculator = RaceHintCalculator.Instance;
            try
            {
                // The calculator is one shared instance, so scores stored by earlier use are
                // cleared before this test adds its own.
                calculator.ClearStoredScore();
                calculator.AddScoreForHint(id, new CompressionScoreReduction { DepthScoreReduction = 9, TooHighRateScoreReduction = 6, WrongHandPositionScoreReduction = 30 },
                    new VentilationScoreReduction { VentilationCyclesScoreReduction = 2 }, SessionType.ThirtyTwo);
                calculator.AddScoreForHint(id, new CompressionScoreReduction { DepthScoreReduction = 1, TooHighRateScoreReduction = 6 },
                    new VentilationScoreReduction { VentilationCyclesScoreReduction = 8 }, SessionType.ThirtyTwo);

                // Over the two scores, too high rate totals 12, against 10 for depth and 10 for
                // ventilation cycles, so it leads. The hand position reduction, 30 in total, is
                // not what the hint reports.
                Assert.Equal(HintOfImprovement.TooHighRate, calculator.GetHint(id, SessionType.ThirtyTwo));

                calculator.AddScoreForHint(id, new CompressionScoreReduction { TooHighRateScoreReduction = 6 },
                    new VentilationScoreReduction { VentilationCyclesScoreReduction = 8 }, SessionType.ThirtyTwo);

                // After the third score, too high rate and ventilation cycles both total 18, and
                // the tie goes to VentilationCycles.
                Assert.Equal(HintOfImprovement.VentilationCycles, calculator.GetHint(id, SessionType.ThirtyTwo));
                // Asked for a compressions-only session, the same stored scores give TooHighRate
                // rather than the tied ventilation hint.
                Assert.Equal(HintOfImprovement.TooHighRate, calculator.GetHint(id, SessionType.CompressionsOnly));
                Assert.Equal(HintOfImprovement.UnKnown, calculator.GetHint("not a device", SessionType.ThirtyTwo));
            }
            finally
            {
                // The device was connected through the shared adapter, so it is taken out again
                // even when an assertion fails, and later tests do not see it.
                Adapter.Current.ConnectedDevices.TryRemove(device.ID, out _);
            }
        }
    }
}
