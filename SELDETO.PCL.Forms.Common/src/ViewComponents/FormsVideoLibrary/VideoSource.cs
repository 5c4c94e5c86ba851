/*
 * Where a video comes from: an address, a file, or a resource of the app.
 */
namespace SELDETO.PCL.Forms.Common.ViewComponents.FormsVideoLibrary
{
    public abstract class VideoSource
    {
    }

    public class UriVideoSource : VideoSource
    {
        public string Uri { get; set; }
    }

    public class FileVideoSource : VideoSource
    {
        public string File { get; set; }
    }

    public class ResourceVideoSource : VideoSource
    {
        public string Path { get; set; }
    }
}
