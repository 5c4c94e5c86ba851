/*
 * Allowed manikin counts; each member's integer value is the count itself.
 */
namespace SELDETO.PCL.Models
{
    public enum AmountOfManikins
    {
       Twenty = 20,
       TwentyFive = 25,
       Thirty = 30,
       FortyTwo = 42
    }
}
