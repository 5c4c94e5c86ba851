/*
 * A pill-shaped progress bar that draws its text and icon twice. The grey layer sits underneath,
 * and a coloured frame on top slides in from the left as Progress grows. Setting Progress, Text or
 * ManikinColor calls the matching private updater. Changes to Progress animate, while layout
 * passes jump straight to the final position. Each size change also places the small colour dot
 * over the user icon and sets both frames' corner radii to half the height.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELDETO.PCL.Forms.Common.Controls
{
   [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProgressBar : Frame
    {
        /// <summary>
        /// Progress is a fraction of the full width. Values above 1 are clamped to a full bar, but
        /// values below 0 are not clamped.
        /// </summary>
        public static readonly BindableProperty ProgressProperty =
            BindableProperty.Create(nameof(Progress),
                                    typeof(double),
                                    typeof(ProgressBar),
                                    default(double),
                                    propertyChanged: (bindable, oldValue, newValue) => (bindable as ProgressBar)?.UpdateProgress());

        public double Progress
        {
            get => (double)GetValue(ProgressProperty); 
            set => SetValue(ProgressProperty, value);
        }

        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text),
                                    typeof(string),
                                    typeof(ProgressBar),
                                    string.Empty,
                                    propertyChanged: (bindable, oldValue, newValue) =>
                                    {
                                        var bar = (ProgressBar)bindable;
                                        var val = (string)newValue;
                                        bar.SetText(val);
                                    });

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set { SetValue(TextProperty, value); }
        }

        public static readonly BindableProperty ManikinColorProperty =
            BindableProperty.Create(nameof(ManikinColor),
                                    typeof(Color),
                                    typeof(ProgressBar),
                                    Color.Transparent,
                                    propertyChanged: (bindable, oldValue, newValue) =>
                                    {
                                        var bar = (ProgressBar)bindable;
                                        var val = (Color)newValue;
                                        bar.SetManikinColor(val);
                                    });

        public Color ManikinColor
        {
            get => (Color)GetValue(ManikinColorProperty);
            set { SetValue(ManikinColorProperty, value); }
        }


        public ProgressBar()
            => InitializeComponent();

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // A pass with zero height would give a zero corner radius and place the dot using
            // children that have not been measured yet.
            if (height <= 0)
                return;

            // Jumps with no animation, so a resize does not make the fill visibly slide.
            UpdateProgress(false);
            ManikinColorFrame.TranslationY = UserImage.Height / 2;
            // Puts the dot half an icon down, overlapping the icon's right edge. With a margin of
            // 20, an icon width of 24 and a dot width of 12, X = 20 + 24 - 8 = 36.
            ManikinColorFrame.TranslationX = ForegroundStack.Margin.Left + UserImage.Width - (ManikinColorFrame.Width / 1.5);

            // The height is truncated before it is halved, so a height of 41.7 gives a radius of
            // 20.5.
            CornerRadius = (int)height / 2f;
            ProgressFrame.CornerRadius = (int)height / 2f;
        }

        void UpdateProgress(bool animate = true)
        {
            var progressWidth = ProgressFrame.Width;
            // Before layout the width is not positive. OnSizeAllocated applies the current value
            // once layout has happened.
            if (progressWidth <= 0)
                return;

            // With a width of 200 and Progress 0.25 this gives 150. The frame moves left 150 and
            // shows 50 px, while the stack moves right 150, so the foreground text lines up with
            // the background text.
            var translationWidth = progressWidth - (progressWidth * Progress);

            if (translationWidth < 0)
                translationWidth = 0;

            if (animate)
            {
                // Neither animation is awaited, so both run together over 250 ms and the two
                // layers stay aligned.
                ProgressFrame.TranslateTo(-translationWidth, 0, 250);
                ForegroundStack.TranslateTo(translationWidth, 0, 250);
            }
            else
            {
                ProgressFrame.TranslationX = -translationWidth;
                ForegroundStack.TranslationX = translationWidth;
            }
        }

        void SetText(string text)
        {
            // Both labels get the same text, so it reads as one line where the fill edge crosses
            // it.
            BackgroundLabel.Text = text;
            ForegroundLabel.Text = text;
        }

        void SetManikinColor(Color color)
        {
            ManikinColorFrame.BackgroundColor = color;
            // Transparent, the default, hides the dot.
            ManikinColorFrame.IsVisible = color != Color.Transparent;
        }
    }
}
