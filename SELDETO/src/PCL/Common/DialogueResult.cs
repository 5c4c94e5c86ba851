/*
 * Names the three possible answers to a dialogue; values count from zero.
 */
namespace SELDETO.PCL.Common
{
    public enum DialogueResult
    {
        Yes,
        No,
        Never
    }
}
