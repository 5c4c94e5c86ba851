/*
 * Three playback states; NotReady is first, so it is the default.
 */
namespace SELDETO.PCL.Forms.Common.ViewComponents.FormsVideoLibrary
{
    public enum VideoStatus
    {
        NotReady,
        Playing,
        Paused
    }
}
