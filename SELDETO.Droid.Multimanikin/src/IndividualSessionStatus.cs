/*
 * States of one manikin's session, including disconnection.
 */
namespace SELDETO.Droid.Multimanikin
{
    public enum IndividualSessionStatus
    {
        WaitingToStart,
        Running,
        Ended,
        Disconnected
    }
}
