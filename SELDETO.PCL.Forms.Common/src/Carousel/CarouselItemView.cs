/*
 * Defines a carousel slide that stacks a centred large heading, a centred explanation and then an
 * image, top to bottom. The three parts are public fields, so the code that builds the carousel
 * sets their text and source after construction.
 */
using SELDETOTranslation.AppResources;
using Xamarin.Forms;

namespace SELDETO.PCL.Forms.Common.Carousel
{
#pragma warning disable RECS0079
        
    public class CarouselItemView : StackLayout
    {
        public Image HeaderImage;
        public Label Heading;
        public Label Explanation;
       
        public CarouselItemView()
        {
            this.Heading = new Label
            {
                FontSize = Fonts.GetFontSize(NamedSize.Large),
                TextColor = Color.Black,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(20, 20, 20, 10),
                FontFamily = Fonts.Default
            };
            this.Children.Add(Heading);
            
            this.Explanation = new Label
            {
                FontSize = Fonts.GetFontSize(NamedSize.Medium),
                TextColor = Color.Black,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(20, 10, 20, 20),
                FontFamily = Fonts.Default
            };
            this.Children.Add(Explanation);
            
            // The image is added last and expands to fill whatever height the two labels leave, so
            // it sits below the text.
            this.HeaderImage = new Image()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            this.Children.Add(HeaderImage);
        }

        /// <summary>
        /// This only forwards to the base, so removing a child behaves as in a plain StackLayout.
        /// </summary>
        protected override void OnRemoved(View view)
        {
            base.OnRemoved(view);
        }

    }
#pragma warning restore RECS0079
}
