/*
 * Maps improvement hints to the status strings that the live-feedback service receives for each
 * manikin.
 */
using System.Collections.Generic;
using SELDETO.PCL.Common;

namespace SELDETO.PCL.LiveFeedbackSolution
{
    class LiveFeedbackStatusCodesResover
    {
        /// <summary>
        /// Compression and ventilation faults get their own codes. CompressionCycles,
        /// VentilationVolumeGood, both pre-ventilation hints and UnKnown all fall back to idle.
        /// </summary>
        public static Dictionary<HintOfImprovement, string> FeedbackToLiveFeedbackStatusCode = new Dictionary<HintOfImprovement, string>
        {
            {HintOfImprovement.Good, LiveFeedbackStatusCodes.Ok},
            {HintOfImprovement.CompressDeeper, "compress-shallow"},
            {HintOfImprovement.CompressionTooDeep, "compress-deep"},
            {HintOfImprovement.IncompleteRelease, "compress-poorrelease"},
            {HintOfImprovement.TooLowRate, "compress-slow"},
            {HintOfImprovement.TooHighRate, "compress-fast"},
            {HintOfImprovement.VentilationVolume, "ventilate-high"},
            {HintOfImprovement.VentilationCycles, "ventilate-low"},
            {HintOfImprovement.CompressionCycles, LiveFeedbackStatusCodes.Idle},
            {HintOfImprovement.VentilationVolumeGood, LiveFeedbackStatusCodes.Idle},
            {HintOfImprovement.PreVentsTooFewScoreReduction, LiveFeedbackStatusCodes.Idle},
            {HintOfImprovement.PreVentsTooManyScoreReduction, LiveFeedbackStatusCodes.Idle},
            {HintOfImprovement.UnKnown, LiveFeedbackStatusCodes.Idle},
        };


        /// <summary>
        /// Uses the dictionary indexer, so a hint with no entry, such as WrongHandPosition or
        /// FlowFraction, throws KeyNotFoundException. That exception propagates out through
        /// ChangeFeedback and ChangeFeedbackOnManikin.
        /// </summary>
        public static string ResolveLiveFeedbackStatusCode(HintOfImprovement manikinFeedback)
        {
            return FeedbackToLiveFeedbackStatusCode[manikinFeedback];
        }
    }
}
