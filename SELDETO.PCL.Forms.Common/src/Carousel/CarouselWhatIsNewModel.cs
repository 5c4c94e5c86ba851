/*
 * Holds one slide's image file name, title and explanation, and turns the file name into an image
 * source.
 */
using Xamarin.Forms;

namespace SELDETO.PCL.Forms.Common.Carousel
{
    public class CarouselWhatIsNewModel
    {
        public string ImageName { get; set; }

        public string Explanation { get; set; }

        public string Title { get; set; }

        public ImageSource ImageResource
        {
            get
            {
                // A missing name yields no source, so the image stays empty. Each read builds a
                // new source.
                if (ImageName == null) return null;

                return ImageSource.FromFile(ImageName);
            }
        }
    }
}
