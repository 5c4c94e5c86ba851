/*
 * Three ordered rating levels, Low to High, with implicit values 0 to 2.
 */
namespace SELDETO.PCL.Common
{
    public enum ScoreRating
	{
		Low,
		Medium,
		High
	}
}
