/*
 * Names improvement hints on compressions, ventilations and pre-ventilations, with explicit values
 * 0 to 14; UnKnown sits at 13, before WrongHandPosition at 14.
 */
namespace SELDETO.PCL.Common
{
    public enum HintOfImprovement
	{
		CompressDeeper = 0,
		CompressionCycles = 1,
		IncompleteRelease = 2,
		FlowFraction = 3,
		CompressionTooDeep = 4,
		TooHighRate = 5,
		TooLowRate = 6,
		Good = 7,
		VentilationCycles = 8,
		VentilationVolume = 9,
		VentilationVolumeGood = 10,
		PreVentsTooFewScoreReduction = 11,
		PreVentsTooManyScoreReduction = 12,
		UnKnown = 13,
		WrongHandPosition = 14,
	}
}
