/*
 * Shows a square countdown cell whose size, background color and text color are bindable, with
 * each change copied onto the XAML-named grid definitions, circle and label. Start runs a
 * three-second animation that shows 3, 2 and 1 while the audio player plays its countdown. When
 * that ends it invokes CountdownCompleteAction and then Go. Go shows the go label with a
 * one-second font growth and finally invokes FinishedAction.
 */
using Xamarin.Forms;

namespace SELDETO.Race.Race
{
    public partial class RaceCountdownView : ContentView
    {
        public double Size
        {
            set => SetValue(SizeProperty, value);
            get => (double) GetValue(SizeProperty);
        }

        public Color Color
        {
            set => SetValue(ColorProperty, value);
            get => (Color) GetValue(ColorProperty);
        }

        public Color TextColor
        {
            set => SetValue(TextColorProperty, value);
            get => (Color) GetValue(TextColorProperty);
        }

        public System.Action FinishedAction
        {
            set => SetValue(FinishedActionProperty, value);
            get => (System.Action) GetValue(FinishedActionProperty);
        }

        public System.Action CountdownCompleteAction
        {
            set => SetValue(CountdownCompleteActionProperty, value);
            get => (System.Action) GetValue(CountdownCompleteActionProperty);
        }

        /// <summary>
        /// Width and height both take the size, so the cell stays square, and the font is half of
        /// it: a size of 100 gives a 100 by 100 cell with 50-point digits.
        /// </summary>
        public readonly BindableProperty SizeProperty = BindableProperty.Create(
            nameof(Size), typeof(double), typeof(RaceCountdownView), 100.0, BindingMode.TwoWay,
            propertyChanged: (bindable, value, newValue) =>
            {
                var ctrl = (RaceCountdownView) bindable;
                var size = (double) newValue;
                ctrl.ColumnDefinition.Width = new GridLength(size);
                ctrl.RowDefinition.Height = new GridLength(size);
                ctrl.CountdownLabel.FontSize = size / 2.0;
            });

        public readonly BindableProperty ColorProperty = BindableProperty.Create(
            nameof(Color), typeof(Color), typeof(RaceCountdownView), RaceStyles.CountdownBackgroundColor,
            BindingMode.TwoWay, propertyChanged: (bindable, value, newValue) =>
            {
                var ctrl = (RaceCountdownView) bindable;
                var color = (Color) newValue;
                ctrl.BackgroundCircle.BackgroundColor = color;
            });

        public readonly BindableProperty TextColorProperty = BindableProperty.Create(
            nameof(TextColor), typeof(Color), typeof(RaceCountdownView), Color.White,
            BindingMode.TwoWay, propertyChanged: (bindable, value, newValue) =>
            {
                var ctrl = (RaceCountdownView) bindable;
                var color = (Color) newValue;
                ctrl.CountdownLabel.TextColor = color;
            });

        public readonly BindableProperty FinishedActionProperty = BindableProperty.Create(
            nameof(FinishedAction), typeof(System.Action), typeof(RaceCountdownView), null,
            BindingMode.TwoWay);

        public readonly BindableProperty CountdownCompleteActionProperty = BindableProperty.Create(
            nameof(CountdownCompleteAction), typeof(System.Action), typeof(RaceCountdownView), null,
            BindingMode.TwoWay);

        public RaceCountdownView()
        {
            InitializeComponent();
            // Gives the previewer the race background so the control is visible there.
            if (DesignMode.IsDesignModeEnabled)
                BackgroundColor = RaceStyles.BackgroundColor;
        }

        public void Start()
        {
            // The value runs from 3.99 down to 1 and the int cast truncates it, so over 3000 ms
            // "3" shows for about 993 ms, then "2" and "1" for about 1003 ms each.
            var countdownAnimation = new Animation(x => CountdownLabel.Text = $"{(int) x}", 3.99, 1);

            // The player may be unregistered; the null-conditional call below then skips the
            // sound.
            var player = DependencyService.Get<IAudioPlayer>();
            // Uses 16 ms frames over 3000 ms; the completion callback notifies listeners before Go
            // starts the next animation.
            countdownAnimation.Commit(this, "countdown", 16, 3000, null, (d, b) =>
                {
                    CountdownCompleteAction?.Invoke();
                    Go();
                }
            );

            player?.PlayCountdown();
        }

        private void Go()
        {
            CountdownLabel.Text = RaceStyles.GoLabel;

            // A label longer than four characters is cut to a third of the font size so it fits a
            // cell sized for one digit.
            if (CountdownLabel.Text.Length > 4)
                CountdownLabel.FontSize = CountdownLabel.FontSize / 3;

            // Both animations capture the current font size as their start, so each grows by 10
            // points from that same base.
            var fontSize = new Animation(x => CountdownLabel.FontSize = x, CountdownLabel.FontSize, CountdownLabel.FontSize + 10,
                easing: Easing.CubicOut);
            var fontSizeLinear = new Animation(x => CountdownLabel.FontSize = x, CountdownLabel.FontSize, CountdownLabel.FontSize + 10,
                easing: Easing.Linear);
            // The cubic segment fills the first 800 ms of the 1000 ms run, the linear one starts
            // again from the base for the next 100 ms, and the last 100 ms has no child animation.
            var sequence = new Animation();
            sequence.Add(0, 0.8, fontSize);
            sequence.Add(0.8, 0.9, fontSizeLinear);

            sequence.Commit(this, "go", 16, 1000, null, (d, b) => FinishedAction?.Invoke());
        }
    }
}
