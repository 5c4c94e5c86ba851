/*
 * Reads a manikin session's scoring and statistics characteristics over BLE and decodes them into
 * one Statistics object. RetrieveScoringAsync fetches the session service and looks up each
 * characteristic. It then awaits one read at a time and hands each successful payload to the
 * matching Set method, which decodes fields with ByteParser and writes them into the shared
 * Statistics. The Set methods are public and can be called directly, but order matters:
 * SetCompressionGeneralStatistics replaces the compression detail object, so it must run before
 * the depth, rate and hand-position setters. Failed reads are skipped, leaving the affected fields
 * as they were.
 */
using System;
using System.Linq;
using Zalrevel.PCL.Bluetooth.BLE;
using SELDETO.PCL.Common;
using SELDETO.PCL.Models;
using System.Threading.Tasks;
using static Zalrevel.PCL.Bluetooth.BLE.BleConstants;
using SELDETO.PCL.Helpers;

namespace SELDETO.Droid.Multimanikin.Helpers
{
    public class ScoringHelper
    {
        /// <summary>
        /// Shorthand for the success status that every read result below is compared against. A
        /// read with any other status is ignored rather than raised as an error.
        /// </summary>
        GattCallbackStatus Success() => BleConstants.GattCallbackStatus.Success;
        /// <summary>
        /// Builds a new Statistics from reads that run one after another: scoring, general, depth
        /// and rate compression statistics, hand position, general ventilation, ventilation volume,
        /// episode duration, then pre-ventilation. Each read is awaited before the next one starts,
        /// so requests never overlap. The result can be partly filled when reads fail or optional
        /// characteristics are absent.
        /// </summary>
        public async Task<Statistics> RetrieveScoringAsync(IDevice device)
        {
            Statistics scoreDetail = new Statistics();

            var service = await device.GetServiceAsync(SeldetoConstants.Service.Session);
            
            // First throws InvalidOperationException when nothing matches. The scoring, general,
            // depth, rate and episode-duration characteristics are therefore required, and if any
            // is absent the whole retrieval stops before any read.
            var scoringCharacteristic = service.Characteristics.First(x => x.ID.Equals(SeldetoConstants.Characteristic.SessionService.Scoring));
            var generalCompressionStatistics = service.Characteristics.First(x => x.ID.Equals(SeldetoConstants.Characteristic.SessionService.CompressionStatistics.General));
            var depthCompressionStatistics = service.Characteristics.First(x => x.ID.Equals(SeldetoConstants.Characteristic.SessionService.CompressionStatistics.Depth));
            var rateCompressionStatistics = service.Characteristics.First(x => x.ID.Equals(SeldetoConstants.Characteristic.SessionService.CompressionStatistics.Rate));
            // The hand-position and both ventilation characteristics are optional: FirstOrDefault
            // leaves them null, and the matching read below is then skipped.
            var handPositionStatistics = service.Characteristics.FirstOrDefault(x => x.ID.Equals(SeldetoConstants.Characteristic.SessionService.CompressionStatistics.HandPosition));
            var generalVentilationStatistics = service.Characteristics.FirstOrDefault(x => x.ID.Equals(SeldetoConstants.Characteristic.SessionService.VentilationStatistics.General));
            var ventilationVolumeStatistics = service.Characteristics.FirstOrDefault(x => x.ID.Equals(SeldetoConstants.Characteristic.SessionService.VentilationStatistics.Volume));
            var episodeDuration = service.Characteristics.First(x => x.ID.Equals(SeldetoConstants.Characteristic.SessionService.EpisodeDuration));
            ICharacteristic preVentilationStatistics = null;

            // Pre-ventilation is optional too. The Any check followed by First gives the same
            // null-when-absent result as FirstOrDefault.
            if(service.Characteristics.Any(x => x.ID.Equals(SeldetoConstants.Characteristic.SessionService.VentilationStatistics.PreVentilationStatistics)))
            {
                preVentilationStatistics = service.Characteristics.First(x => x.ID.Equals(SeldetoConstants.Characteristic.SessionService.VentilationStatistics.PreVentilationStatistics));
            }

            /* score value */
            var res = await scoringCharacteristic.StartReadAsync();
            if (res.Status == Success())
            {
                SetScoring(res.Characteristic.Value, scoreDetail);
            }

            /* score general compression statistics */
            var res2 = await generalCompressionStatistics.StartReadAsync();
            // General compression statistics are read before depth and rate because their setter
            // replaces CompressionStatistics. Reading them later would discard the depth and rate
            // values.
            if (res2.Status == Success())
            {
                SetCompressionGeneralStatistics(res2.Characteristic.Value, scoreDetail);
            }

            /* score compression depth statistics */
            var res3 = await depthCompressionStatistics.StartReadAsync();
            if (res3.Status == Success())
            {
                SetCompressionDepthStatistics(res3.Characteristic.Value,scoreDetail);
            }

            /* score compression rate statistics */
            var res4 = await rateCompressionStatistics.StartReadAsync();
            if (res4.Status == Success())
            {
                SetCompressionRateStatistics(res4.Characteristic.Value,scoreDetail);
            }

            /* score compression hand position statistics */
            if (handPositionStatistics != null)
            {
                // Runs after the general compression setter for the same reason: it writes into
                // the CompressionStatistics object that setter creates.
                var res5 = await handPositionStatistics.StartReadAsync();
                if (res5.Status == Success())
                {
                    SetCompressionHandPositionStatistics(res5.Characteristic.Value, scoreDetail);
                }
            }

            /* score general ventilation statistics */
            if (generalVentilationStatistics != null)
            {
                var res6 = await generalVentilationStatistics.StartReadAsync();
                if (res6.Status == Success())
                {
                    SetGeneralVentilationStatistics(res6.Characteristic.Value, scoreDetail);
                }
            }

            /* score ventilation volume statistics */
            if (ventilationVolumeStatistics != null)
            {
                var res7 = await ventilationVolumeStatistics.StartReadAsync();
                if (res7.Status == Success())
                {
                    SetVentilationVolumeStatistics(res7.Characteristic.Value, scoreDetail);
                }
            }

            // Episode duration only sets TotalTime, so its place in the sequence does not affect
            // the other fields.
            var res8 = await episodeDuration.StartReadAsync();
            if (res8.Status == Success())
            {
                SetEpisodeDuration(res8.Characteristic.Value, scoreDetail);
            }

            if (preVentilationStatistics != null)
            {
                var res9 = await preVentilationStatistics.StartReadAsync();

                if (res9.Status == Success())
                {
                    SetPreVentilationStatistics(res9.Characteristic.Value, scoreDetail);
                }
            }

            // Returned even when every read failed; in that case it is the freshly constructed
            // Statistics with nothing decoded.
            return scoreDetail;
        }

        /// <summary>
        /// Decodes the scoring payload into the total score, the compression score and its
        /// reductions. Some parser calls take an explicit byte offset (1, 3, 4, 5, 6, 8, 9, 12) and
        /// others take none, so a change to the payload layout has to be checked against both kinds
        /// of call.
        /// </summary>
        public void SetScoring(byte[] recievedScoring, Statistics scoreDetail)
        {
            // The session type is read first because it decides below whether the ventilation
            // fields are decoded.
            var sessionType = ByteParser.Scoring.GetSessionType(recievedScoring);

            scoreDetail.TotalScore = ByteParser.Scoring.GetTotalScore(recievedScoring, 1);
            scoreDetail.CompressionScore = ByteParser.Scoring.Compressions.GetScore(recievedScoring);
            scoreDetail.CompressionScoreReduction.FlowFractionScoreReduction = ByteParser.Scoring.Compressions.GetFlowFractionScoreReduction(recievedScoring, 3);
            scoreDetail.CompressionScoreReduction.IncompleteReleaseScoreReduction = ByteParser.Scoring.Compressions.GetIncompleteReleaseScoreReduction(recievedScoring, 4);
            scoreDetail.CompressionScoreReduction.DepthScoreReduction = ByteParser.Scoring.Compressions.GetDepthScoreReduction(recievedScoring, 5);
            scoreDetail.CompressionScoreReduction.DeepDepthScoreReduction = ByteParser.Scoring.Compressions.GetDeepDepthScoreReduction(recievedScoring, 6);
            scoreDetail.CompressionScoreReduction.StrokeLengthScoreReduction = ByteParser.Scoring.Compressions.GetStrokeLengthScoreReduction(recievedScoring);
            scoreDetail.CompressionScoreReduction.TooLowRateScoreReduction = ByteParser.Scoring.Compressions.GetTooLowRateScoreReduction(recievedScoring, 8);
            scoreDetail.CompressionScoreReduction.TooHighRateScoreReduction = ByteParser.Scoring.Compressions.GetTooHighRateScoreReduction(recievedScoring, 9);
            scoreDetail.CompressionScoreReduction.WrongHandPositionScoreReduction = ByteParser.Scoring.Compressions.GetWrongHandPositionScoreReduction(recievedScoring);
            scoreDetail.CompressionScoreReduction.CompressionCyclesScoreReduction = ByteParser.Scoring.Compressions.GetCyclesScoreReduction(recievedScoring);
            
            // For any session type other than ThirtyTwo, the ventilation score and its reductions
            // are not touched and keep whatever they held before.
            if (sessionType == SessionType.ThirtyTwo)
            {
                scoreDetail.VentilationScore = ByteParser.Scoring.Ventilations.GetScore(recievedScoring,12);
                scoreDetail.VentilationScoreReduction.VentilationTooLittleVolumeScoreReduction = ByteParser.Scoring.Ventilations.GetTooLittleVolumeScoreReduction(recievedScoring);
                scoreDetail.VentilationScoreReduction.VentilationTooMuchVolumeScoreReduction = ByteParser.Scoring.Ventilations.GetTooMuchVolumeScoreReduction(recievedScoring);
                scoreDetail.VentilationScoreReduction.VentilationRateTooSlowScoreReduction = ByteParser.Scoring.Ventilations.GetRateTooSlowScoreReduction(recievedScoring);
                scoreDetail.VentilationScoreReduction.VentilationCyclesScoreReduction = ByteParser.Scoring.Ventilations.GetVentCyclesScoreReduction(recievedScoring);
                scoreDetail.VentilationScoreReduction.PreVentsTooFewScoreReduction = ByteParser.Scoring.Ventilations.GetPreVentsTooFewScoreReduction(recievedScoring);
                scoreDetail.VentilationScoreReduction.PreVentsTooManyScoreReduction = ByteParser.Scoring.Ventilations.GetPreVentsTooManyScoreReduction(recievedScoring);
            }
        }

        /// <summary>
        ///  assign statistics to general compression statistics score details
        /// </summary>
        public void SetCompressionGeneralStatistics(byte[] recievedStatistics, Statistics scoreDetail)
        {
            // Replaces any existing compression detail with a fresh StatisticsDetail. Values set
            // earlier by the depth, rate or hand-position setters are lost, so this setter has to
            // be called first.
            scoreDetail.CompressionStatistics = new StatisticsDetail();
            // The number of compressions is read at an explicit offset of 0; the other counts use
            // parser calls without an offset.
            scoreDetail.CompressionStatistics.NumberOfCompressions = ByteParser.Statistics.GeneralCompression.GetNumberOfCompressions(recievedStatistics, 0);
            scoreDetail.CompressionStatistics.NumberOfCompressionCycles = ByteParser.Statistics.GeneralCompression.GetNumberofCompressionCycles(recievedStatistics);
            scoreDetail.CompressionStatistics.AverageNumberOfCompressionsPerCycle = ByteParser.Statistics.GeneralCompression.GetAverageNumberOfCompressionsPerCycle(recievedStatistics);
            scoreDetail.CompressionStatistics.MinimumCompressionsInCycle = ByteParser.Statistics.GeneralCompression.GetMinNumberOfCompressionsPerformedInACycle(recievedStatistics);
            scoreDetail.CompressionStatistics.MaximumCompressionsInACycle = ByteParser.Statistics.GeneralCompression.GetMaxNumberOfCompressionsPerformedInACycle(recievedStatistics);
            scoreDetail.CompressionStatistics.NumberofCompressionInactivityPeriods = ByteParser.Statistics.GeneralCompression.GetNumberOfInactivityPeriods(recievedStatistics);
            scoreDetail.CompressionStatistics.NumberofCompressionsWithNoErrors = ByteParser.Statistics.GeneralCompression.GetNumberofCompressionsWithNoErrors(recievedStatistics);
            scoreDetail.CompressionStatistics.HandsOnTime = ByteParser.Statistics.GeneralCompression.GetHandsOnTime(recievedStatistics);
            scoreDetail.CompressionStatistics.PercentHandsOnTime = ByteParser.Statistics.GeneralCompression.GetPercentHandsOnTime(recievedStatistics);
        }

        /// <summary>
        ///  assign statistics to hand position compression statistics score details
        /// </summary>
        public void SetCompressionHandPositionStatistics(byte[] recievedStatistics, Statistics scoreDetail)
        {
            // Writes into the existing CompressionStatistics without creating it, so that object
            // must already be present, normally from SetCompressionGeneralStatistics.
            scoreDetail.CompressionStatistics.PercentCompressionsWithCorrectHandPosition = ByteParser.Statistics.HandsPosition.GetPercentCompressionsWithCorrectHandPosition(recievedStatistics);
        }

        /// <summary>
        ///  assign statistics to depth compression statistics score details
        /// </summary>
        public void SetCompressionDepthStatistics(byte[] recievedStatistics, Statistics scoreDetail)
        {
            // Has the same precondition as the hand-position setter: it fills fields of the
            // existing CompressionStatistics, starting with the average depth at offset 0.
            scoreDetail.CompressionStatistics.AverageCompressionDepth = ByteParser.Statistics.Depth.GetAverageCompressionDepth(recievedStatistics, 0);
            scoreDetail.CompressionStatistics.StandardDeviationCompressionDepth = ByteParser.Statistics.Depth.GetStandardDeviationCompressionDepth(recievedStatistics);
            scoreDetail.CompressionStatistics.PercentAdequateDepth = ByteParser.Statistics.Depth.GetPercentAdequateDepth(recievedStatistics);
            scoreDetail.CompressionStatistics.PercentTooShallowDepth = ByteParser.Statistics.Depth.GetPercentTooShallowDepth(recievedStatistics);
            scoreDetail.CompressionStatistics.PercentTooDeepDepth = ByteParser.Statistics.Depth.GetPercentTooDeepDepth(recievedStatistics);
            scoreDetail.CompressionStatistics.PercentCompressionsWithCompleteRelease = ByteParser.Statistics.Depth.GetPercentCompressionsWithCompleteRelease(recievedStatistics);
        }

        /// <summary>
        ///  assign statistics to rate compression statistics score details
        /// </summary>
        public void SetCompressionRateStatistics(byte[] recievedStatistics, Statistics scoreDetail)
        {
            // Fills the rate fields of the existing CompressionStatistics and relies on it already
            // being present, just like the depth setter.
            scoreDetail.CompressionStatistics.AverageCompressionRate = ByteParser.Statistics.Rate.GetAverageCompressionRate(recievedStatistics, 0);
            scoreDetail.CompressionStatistics.StandardDeviationCompressionRate = ByteParser.Statistics.Rate.GetStandardDeviationCompressionRate(recievedStatistics);
            scoreDetail.CompressionStatistics.PercentAdequateRate = ByteParser.Statistics.Rate.GetPercentAdequateRate(recievedStatistics);
            scoreDetail.CompressionStatistics.PercentCompressionsTooSlow = ByteParser.Statistics.Rate.GetPercentCompressionsTooSlowRate(recievedStatistics);
            scoreDetail.CompressionStatistics.PercentCompressionsTooFast = ByteParser.Statistics.Rate.GetPercentCompressionsTooFastRate(recievedStatistics);

        }

        /// <summary>
        ///  assign statistics to general ventilation statistics score details
        /// </summary>
        public void SetGeneralVentilationStatistics(byte[] recievedStatistics, Statistics scoreDetail)
        {
            // Writes into the existing VentilationStatistics and, unlike the compression setter,
            // creates no new detail object. VentilationStatistics must therefore already be set on
            // the object passed in.
            scoreDetail.VentilationStatistics.NumberOfVentilations = ByteParser.Statistics.GeneralVentilation.GetNumberOfVentilations(recievedStatistics, 0);
            scoreDetail.VentilationStatistics.NumberOfVentilationCycles = ByteParser.Statistics.GeneralVentilation.GetNumberOfVentilationCycles(recievedStatistics);
            scoreDetail.VentilationStatistics.AverageNumberOfVentilationsPerCycle = ByteParser.Statistics.GeneralVentilation.GetAverageNumberVentilationsPerCycle(recievedStatistics);
            scoreDetail.VentilationStatistics.MinNumberOfVentilationsInACycle = ByteParser.Statistics.GeneralVentilation.GetMinNumberVentilationsInACycle(recievedStatistics);
            scoreDetail.VentilationStatistics.MaxNumberOfVentilationsInACycle = ByteParser.Statistics.GeneralVentilation.GetMaxNumberOfVentilationsInACycle(recievedStatistics);
        }

        public void SetPreVentilationStatistics(byte[] preVentilationStatistics, Statistics scoreDetail)
        {
            // Only the pre-ventilation count is taken from this payload; the rest of
            // VentilationStatistics stays as the other setters left it.
            scoreDetail.VentilationStatistics.NumberOfPreVentilations = ByteParser.Statistics.PreVentilations.NumberOfPreVentilations(preVentilationStatistics);
        }

        /// <summary>
        ///  assign statistics to ventilation volume statistics score details
        /// </summary>
        public void SetVentilationVolumeStatistics(byte[] recievedStatistics, Statistics scoreDetail)
        {
            scoreDetail.VentilationStatistics.AverageVolume = ByteParser.Statistics.VentilationVolume.GetAverageVolume(recievedStatistics, 0);
            // The standard deviation is cast to int, which drops any fractional part (for example,
            // 12.8 becomes 12). The average and the percentages are stored as the parser returns
            // them.
            scoreDetail.VentilationStatistics.StandardDeviationOnVolume = (int)ByteParser.Statistics.VentilationVolume.GetStandardDeviationOnVolume(recievedStatistics);
            scoreDetail.VentilationStatistics.PercentageAdequateVolume = ByteParser.Statistics.VentilationVolume.GetPercentAdequateVolume(recievedStatistics);
            scoreDetail.VentilationStatistics.PercentageTooLowVolume = ByteParser.Statistics.VentilationVolume.GetPercentTooLowVolume(recievedStatistics);
            scoreDetail.VentilationStatistics.PercentageTooHighVolume = ByteParser.Statistics.VentilationVolume.GetPercentTooHighVolume(recievedStatistics);
        }

        public void SetEpisodeDuration(byte[] episodeDuration, Statistics scoreDetail)
        {
            // Decodes TotalTime starting at byte offset 8 of the payload. No other field is
            // touched, so this setter can run in any order.
            scoreDetail.TotalTime = ByteParser.EpisodeDuration.Duration(episodeDuration, 8);
        }

        public void AddCompressionEvent(CompressionEvent ce, Statistics scoreDetail)
        {
            // Appends the event, so each call adds one entry in call order and duplicates are
            // kept. CompressionEvents must be non-null on the object passed in.
            scoreDetail.CompressionEvents.Add(ce);
        }
    }
}
