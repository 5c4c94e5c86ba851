/*
 * The title bar of a Forms page shown without a navigation bar: a back button and the title.
 */
using System;
using Xamarin.Forms;

namespace SELDETO.PCL.Forms.Common
{
    /// <summary>
    /// Lays out left to right: the back button, then the title label.
    /// </summary>
    public class FakeToolbar : StackLayout
    {
        /// <summary>
        /// The toolbar navigates nowhere itself; the page must subscribe.
        /// </summary>
        public event EventHandler BackClick;

        public FakeToolbar(string title, bool hideBackButton)
        {
            Orientation = StackOrientation.Horizontal;
            BackgroundColor = SeldetoColors.Blue;
            Padding = new Thickness(10);

            var backButton = new Button
            {
                Text = "\u2190",
                TextColor = Color.White,
                BackgroundColor = Color.Transparent,
                IsVisible = !hideBackButton
            };
            // Raised with the toolbar as sender, not the button.
            backButton.Clicked += (sender, args) => BackClick?.Invoke(this, args);
            Children.Add(backButton);

            Children.Add(new Label
            {
                Text = title,
                TextColor = Color.White,
                FontSize = Fonts.GetFontSize(NamedSize.Large),
                FontFamily = Fonts.Default,
                VerticalTextAlignment = TextAlignment.Center
            });
        }
    }
}
