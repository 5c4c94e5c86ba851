/*
 * Tells image from video media: Image is explicitly zero, Video one.
 */
namespace SELDETO.PCL.Forms.Common.Tutorial
{
    public enum MediaType
    {
        Image = 0,
        Video
    }
}
