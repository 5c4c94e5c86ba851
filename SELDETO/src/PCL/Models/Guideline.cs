/*
 * Selects the AHA or ERC guideline set; Aha is 0, Erc 1.
 */
namespace SELDETO.PCL.Models
{
    public enum Guideline
    {
        Aha,
        Erc
    }
}
