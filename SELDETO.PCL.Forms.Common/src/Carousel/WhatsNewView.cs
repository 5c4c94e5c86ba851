/*
 * Builds the fixed "what's new" screen: an embedded header image, a large headline, and an
 * explanation in which the word naming the new setting is shown in colour. Everything is built
 * once in the constructor from localized strings and placed in a three-row grid.
 */
using Xamarin.Forms;
using System;
using SELDETOTranslation.AppResources;

namespace SELDETO.PCL.Forms.Common.Carousel
{
    #pragma warning disable RECS0079
    public class WhatsNewView : Grid
    {
        public Image HeaderImage;
        public Label Heading;
        public Label Explanation;
        public Button FinishButton;

        static readonly double ButtonHeight =
             Device.GetNamedSize(NamedSize.Medium, typeof(Button));

        public WhatsNewView()
        {
            HeaderImage = new Image()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Source = ImageSource.FromResource("SELDETO.PCL.Forms.Common.WhatsNew.images.NewSELDETO.png")
            };
           
            // The font size is read from Application.Current.MainPage when the view is built, so a
            // main page must already be set. Above a height of 700 the size is scaled by 1.3, so a
            // large size of 20 becomes 26.
            Heading = new Label
            {
                FontSize = Application.Current.MainPage.Height > 700 ? Fonts.GetFontSize(NamedSize.Large) * 1.3 : Fonts.GetFontSize(NamedSize.Large),
                TextColor = Color.Black,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(20, 20, 20, 10),
                FontFamily = Fonts.Default,
                Text = Localization.YouCanNowTrainLJ,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The text is split on single spaces and each word is put back with a trailing space.
            // Two spaces in a row give an empty word and an extra space.
            string[] words = Localization.ActivateFiveInitialBreaths.Split(' ');
            FormattedString fs = new FormattedString();
            foreach (var word in words)
            {
                // A word is coloured only on an exact match. "New," with its comma does not match
                // "New", and a setting name of more than one word never matches.
                if (word.Equals(Localization.SettingsNew))
                    fs.Spans.Add(new Span { Text = word + " ", ForegroundColor = Color.FromHex("#00A48B")});
                else
                    fs.Spans.Add(new Span { Text = word + " "});
            }
            Explanation = new Label
            {
                FontSize = Fonts.GetFontSize(NamedSize.Medium),
                TextColor = Color.Black,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(20, 10, 20, 20),
                FontFamily = Fonts.Default,
                FormattedText = fs
            };
       
            // The first and last rows are sized to their content. The middle star row takes the
            // rest, and the heading's EndAndExpand pushes it to the bottom of that row, just above
            // the explanation.
            this.RowDefinitions.Add(new RowDefinition() {Height = new GridLength(4, GridUnitType.Auto)});
            this.RowDefinitions.Add(new RowDefinition() {Height = new GridLength(2, GridUnitType.Star)});
            this.RowDefinitions.Add(new RowDefinition() {Height = new GridLength(1, GridUnitType.Auto)});
            
            this.Children.Add(this.HeaderImage, 0,0);
            this.Children.Add(this.Heading, 0, 1);
            this.Children.Add(this.Explanation, 0,2);
        }
        
        protected override void OnRemoved(View view)
        {
            base.OnRemoved(view);
        }
    }
    #pragma warning restore RECS0079
}
