/*
 * Makes a rounded, shadowless Frame holding one centred white label; the label's text comes from
 * the Text property. Both frame and label are left out of the accessibility tree, and the label
 * starts at a default font size of 16.
 */
using Zalrevel.Accessibility;
using Xamarin.Forms;

namespace SELDETO.Race.Results.Podium
{
    public class RacePodiumPill : Frame
    {
        private readonly Label _label;

        private string _text;

        public string Text
        {
            get { return _text; }
            // The setter writes straight through to the label, so the label always shows the last
            // assigned value.
            set
            {
                _text = value;
                _label.Text = _text;
            }
        }

        public RacePodiumPill()
        {
            Padding = new Thickness(10, 5);
            HasShadow = false;
            CornerRadius = 15;

            _label = new Label
            {
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };

            AutomationProperties.SetIsInAccessibleTree(this, false);
            AutomationProperties.SetIsInAccessibleTree(_label, false);

            Zalrevel.Accessibility.Text.SetDefaultFontSize(_label, 16);

            Content = _label;
        }
    }
}
