using Zalrevel.PCL.Common.JsonEventHub;
using Zalrevel.PCL.Common.JsonEventHub.Enums;
using SELDETO.PCL.Common;
using SELDETO.PCL.Models;

namespace SELDETO.PCL.JsonEventHub
{
    public static class EventLogHelper
    {
        public static string GetTrainingProtocol(SessionType sessionType)
        {
            return sessionType switch
            {
                SessionType.FifteenTwo => TrainingProtocol.ACLS30To2.ToString(),
                SessionType.ThirtyTwo => TrainingProtocol.ACLS30To2.ToString(),
                SessionType.CompressionsOnly => TrainingProtocol.CompressionOnly.ToString(),
                SessionType.Choking => TrainingProtocol.Choking.ToString(),
                SessionType.VentilationsOnly => TrainingProtocol.VentilationRescueBreathing.ToString(),
                _ => null
            };
        }


        public static string GetImprovementHints(HintOfImprovement hintOfImprovement)
        {
            return hintOfImprovement switch
            {
                HintOfImprovement.IncompleteRelease => ImprovementHint.CompleteRelease.ToString(),
                HintOfImprovement.CompressionTooDeep => ImprovementHint.CompressTooDeep.ToString(),
                HintOfImprovement.CompressDeeper => ImprovementHint.CompressDeeper.ToString(),
                HintOfImprovement.CompressionCycles => ImprovementHint.CompressionCycles.ToString(),
                HintOfImprovement.FlowFraction => ImprovementHint.FlowFraction.ToString(),
                HintOfImprovement.TooLowRate => ImprovementHint.CompressionRateTooSlow.ToString(),
                HintOfImprovement.TooHighRate => ImprovementHint.CompressionRateTooFast.ToString(),
                HintOfImprovement.VentilationVolume => null, //Not in the improvement hint list
                HintOfImprovement.VentilationCycles => ImprovementHint.VentilationCycles.ToString(),
                HintOfImprovement.PreVentsTooFewScoreReduction => ImprovementHint.PreventsTooFew.ToString(),
                HintOfImprovement.PreVentsTooManyScoreReduction => ImprovementHint.PreventsTooManyy.ToString(),
                HintOfImprovement.UnKnown => ImprovementHint.Unknown.ToString(),
                HintOfImprovement.WrongHandPosition => ImprovementHint.HandPosition.ToString(),
                HintOfImprovement.Good => null, //Not in the improvement hint list
                _ => null // Not in the improvement hint list
            };
        }
    }
}
