/*
 * Lists the hints for improving a session. Each member carries a Description attribute whose text
 * names the score reduction behind that hint. The numeric values are explicit, and some numbers
 * are not used. Code that converts between integers and this enum therefore has to use these exact
 * values, not positions.
 */
using System.ComponentModel;

namespace Zalrevel.PCL.Common.JsonEventHub.Enums
{
    public enum ImprovementHint
    {
        /// <summary>
        /// The Description text often differs from the member name, for example CompressDeeper has
        /// "CompressionDepthScoreReduction", so lookups by description and by name give different
        /// strings.
        /// </summary>
        [Description("CompressionReleaseScoreReduction")]
        IncompleteRelease = 1,

        [Description("CompressionDepthScoreReduction")]
        CompressDeeper = 2,

        [Description("CompressionDeepDepthScoreReduction")]
        CompressionTooDeep = 3,

        [Description("FlowFractionScoreReduction")]
        FlowFraction = 4,

        [Description("CompressionHandPositionScoreReduction")]
        WrongHandPosition = 5,

        [Description("CompressionRateLowScoreReduction")]
        LowCompressionRate = 6,

        [Description("CompressionRateHighScoreReduction")]
        CompressionRateHigh = 7,

        [Description("VentilationExcessiveScoreReduction")]
        VentilationVolumeTooMuch = 8,

        [Description("VentilationShallowScoreReduction")]
        VentilationVolumeTooLittle = 9,

        /// <summary>
        /// The values jump from 9 to 12 here; 10, 11, 17 and 19 have no member.
        /// </summary>
        [Description("VentilationRateHighScoreReduction")]
        VentilationRateHigh = 12,

        [Description("VentilationRateLowScoreReduction")]
        VentilationRateLow = 13,

        [Description("VentilationTooFewPreVentsScoreReduction")]
        PreVentsTooFewScoreReduction = 14,

        [Description("VentilationTooManyPreVentsScoreReduction")]
        PreVentsTooManyScoreReduction = 15,

        [Description("CompressionCyclesScoreReduction")]
        CompressionCycles = 16,

        [Description("VentilationCyclesScoreReduction")]
        VentilationCycles = 18,

        [Description("SlowInflationTimeScoreReduction")]
        SlowInflationTime = 20,

        [Description("FastInflationTimeScoreReduction")]
        FastInflationTime = 21,

        /// <summary>
        /// The member is spelled UnKnown while its Description is "Unknown", so matching by name
        /// and matching by description need different strings.
        /// </summary>
        [Description("Unknown")]
        UnKnown = 22
    }
}
