/*
 * Translates app enums into the string names the event-hub logs use: session types become training
 * protocols, and improvement hints become ImprovementHint names. Each method returns null where no
 * counterpart exists.
 */
using Zalrevel.PCL.Common.JsonEventHub;
using Zalrevel.PCL.Common.JsonEventHub.Enums;
using SELDETO.PCL.Common;
using SELDETO.PCL.Models;

namespace SELDETO.PCL.JsonEventHub
{
    public static class EventLogHelper
    {
        /// <summary>
        /// FifteenTwo and ThirtyTwo both give "SingleRescuerCpr", since ToString on an enum value
        /// yields its member name. Any session type not listed returns null, so callers must allow
        /// a missing protocol.
        /// </summary>
        public static string GetTrainingProtocol(SessionType sessionType)
        {
            return sessionType switch
            {
                SessionType.FifteenTwo => TrainingProtocol.SingleRescuerCpr.ToString(),
                SessionType.ThirtyTwo => TrainingProtocol.SingleRescuerCpr.ToString(),
                SessionType.CompressionsOnly => TrainingProtocol.CompressionsOnly.ToString(),
                SessionType.Choking => TrainingProtocol.ForeignObjectTraining.ToString(),
                SessionType.VentilationsOnly => TrainingProtocol.VentilationsOnly.ToString(),
                _ => null
            };
        }


        /// <summary>
        /// Most hints keep their member name, but TooLowRate becomes "LowCompressionRate" and
        /// TooHighRate becomes "CompressionRateHigh". VentilationVolume, Good and any unlisted
        /// value return null.
        /// </summary>
        public static string GetImprovementHints(HintOfImprovement hintOfImprovement)
        {
            // A HintOfImprovement member added without a case here falls to the default arm and is
            // logged as null.
            return hintOfImprovement switch
            {
                HintOfImprovement.IncompleteRelease => ImprovementHint.IncompleteRelease.ToString(),
                HintOfImprovement.CompressionTooDeep => ImprovementHint.CompressionTooDeep.ToString(),
                HintOfImprovement.CompressDeeper => ImprovementHint.CompressDeeper.ToString(),
                HintOfImprovement.CompressionCycles => ImprovementHint.CompressionCycles.ToString(),
                HintOfImprovement.FlowFraction => ImprovementHint.FlowFraction.ToString(),
                HintOfImprovement.TooLowRate => ImprovementHint.LowCompressionRate.ToString(),
                HintOfImprovement.TooHighRate => ImprovementHint.CompressionRateHigh.ToString(),
                HintOfImprovement.VentilationVolume => null, //Not in the improvement hint list
                HintOfImprovement.VentilationCycles => ImprovementHint.VentilationCycles.ToString(),
                HintOfImprovement.PreVentsTooFewScoreReduction => ImprovementHint.PreVentsTooFewScoreReduction.ToString(),
                HintOfImprovement.PreVentsTooManyScoreReduction => ImprovementHint.PreVentsTooManyScoreReduction.ToString(),
                HintOfImprovement.UnKnown => ImprovementHint.UnKnown.ToString(),
                HintOfImprovement.WrongHandPosition => ImprovementHint.WrongHandPosition.ToString(),
                HintOfImprovement.Good => null, //Not in the improvement hint list
                _ => null // Not in the improvement hint list
            };
        }
    }
}
