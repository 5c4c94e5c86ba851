/*
 * Training protocol codes from 1 to 6, plus Automatic at 255, which is the largest single-byte
 * value.
 */
namespace Zalrevel.PCL.Common.JsonEventHub.Enums
{
    public enum TrainingProtocol
    {
        SingleRescuerCpr = 1,
        TwoRescuerCpr = 2,
        CompressionsOnly = 3,
        VentilationsOnly = 4,
        HighPerformanceCpr = 5,
        ForeignObjectTraining = 6,
        Automatic = 255
    }
}
