/*
 * Byte-backed scoring modes where Cpr is 0 and Scenario is 1.
 */
namespace SELDETO.Sessions
{
    public enum ScoringModeEnum: byte
    {
        Cpr, // 0x00
        Scenario
    };
}
