/*
 * Exposes a video player's playback status and duration, both settable.
 */
using System;
namespace SELDETO.PCL.Forms.Common.ViewComponents.FormsVideoLibrary
{
    public interface IVideoPlayerController
    {
        VideoStatus Status { get; set; }

        TimeSpan Duration { get; set; }
    }
}
