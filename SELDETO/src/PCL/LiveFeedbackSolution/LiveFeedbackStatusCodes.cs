/*
 * Status strings for a manikin's starting state and for a Good hint.
 */
namespace SELDETO.PCL.LiveFeedbackSolution
{
    public class LiveFeedbackStatusCodes
    {
        public const string Idle = "idle";
        public const string Ok = "ok";
    }
}
