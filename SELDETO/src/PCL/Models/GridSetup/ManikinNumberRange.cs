/*
 * Two numbering blocks of 42 manikins each: 1 to 42 and 43 to 84.
 */
namespace SELDETO.PCL.Models.GridSetup
{
    public enum ManikinNumberRange
    {
        OneToFortyTwo,
        FortyThreeToEightyFour
    }
}
