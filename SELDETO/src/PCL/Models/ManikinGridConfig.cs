/*
 * Grid shapes, implicitly numbered 0 to 5 in declared order.
 */
namespace SELDETO.PCL.Models
{
    public enum ManikinGridConfig
    {
        FiveByFour,
        FourByFive,
        SixByFive,
        FiveBySix,
        SixBySeven,
        SevenBySix
    }
}
