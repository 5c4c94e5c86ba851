/*
 * Defines a guidelines carousel slide with the image on top, then a heading and an explanation,
 * both left-aligned and in medium size. As with the other slides, the public fields are filled in
 * after construction by the code that builds the carousel.
 */
using Xamarin.Forms;

// ReSharper disable RedundantEmptyDefaultSwitchBranch
namespace SELDETO.PCL.Forms.Common.Carousel
{
    #pragma warning disable RECS0079
    public class CarouselGuidelinesItemView : StackLayout
    {
        public Image HeaderImage;
        public Label Heading;
        public Label Explanation;
        public CarouselPageModel CarouselPageModel;

        public CarouselGuidelinesItemView()
        {
            // The image comes first and expands to take the height the labels don't need, so the
            // text sits below it.
            this.HeaderImage = new Image()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            this.Children.Add(HeaderImage);

            // The heading uses the same size as the body. Its small bottom margin of 5 keeps it
            // close to the explanation.
            this.Heading = new Label
            {
                FontSize = Fonts.GetFontSize(NamedSize.Medium),
                TextColor = Color.Black,
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(20, 20, 20, 5),
                FontFamily = Fonts.Default

            };

            this.Children.Add(this.Heading);

            this.Explanation = new Label
            {
                FontSize = Fonts.GetFontSize(NamedSize.Medium),
                TextColor = Color.Black,
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(20, 10, 20, 20),
                FontFamily = Fonts.Default
            };
            this.Children.Add(Explanation);

        }

        /// <summary>
        /// This only forwards to the base, with no extra work on removal.
        /// </summary>
        protected override void OnRemoved(View view)
        {
            base.OnRemoved(view);
        }

    }
    #pragma warning restore RECS0079
}
