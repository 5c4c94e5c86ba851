/*
 * Grid shapes in both orientations, covering 20, 30 and 42 manikins.
 */
namespace SELDETO.PCL.Models.GridSetup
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
