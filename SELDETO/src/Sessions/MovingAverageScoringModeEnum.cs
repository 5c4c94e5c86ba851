/*
 * Byte-backed scoring modes; Disabled is 0, RaceMode 1, ClassroomMode 2.
 */
namespace SELDETO.Sessions
{
    public enum MovingAverageScoringModeEnum : byte
    {
        Disabled,
        RaceMode,
        ClassroomMode
    }
}
