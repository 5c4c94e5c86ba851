/*
 * Box view that keeps itself pill-shaped. Each time layout assigns a size, CornerRadius is reset
 * to half the height, so a box 50 units tall gets radius 25, replacing any radius set before
 * layout.
 */
using Xamarin.Forms;

namespace SELDETO.Race
{
    public class RoundBoxView : BoxView
    {
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(double), typeof(RoundBoxView), 0.0);

        public double CornerRadius
        {
            get => (double)GetValue(CornerRadiusProperty);
            set
            {
                SetValue(CornerRadiusProperty, value);
                OnPropertyChanged(nameof(CornerRadius));
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            CornerRadius = height / 2;
            base.OnSizeAllocated(width, height);
        }
    }
}
