/*
 * Grid sizes whose values are the manikin counts themselves, 20 to 42.
 */
namespace SELDETO.PCL.Models.GridSetup
{
    public enum AmountOfManikins
    {
        Twenty = 20,
        TwentyFive = 25,
        Thirty = 30,
        FortyTwo = 42,
    }
}
