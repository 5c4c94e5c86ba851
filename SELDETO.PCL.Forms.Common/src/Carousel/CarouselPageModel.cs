/*
 * Describes one guidelines slide as an image file name, a title and an explanation. ImageResource
 * turns the file name into a source, or gives null when no name is set.
 */
using Xamarin.Forms;

namespace SELDETO.PCL.Forms.Common.Carousel
{
    public class CarouselPageModel
    {
        public string ImageName { get; set; }

        public string Explanation { get; set; }

        public string Title { get; set; }

        public ImageSource ImageResource
        {
            get
            {
                if (ImageName == null) return null;

                return ImageSource.FromFile(ImageName);
            }
        }
    }
}
