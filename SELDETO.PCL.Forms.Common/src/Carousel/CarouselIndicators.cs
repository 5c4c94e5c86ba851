/*
 * A row of dots, one per item of ItemsSource: the dot at Position shows the selected image, the
 * others the unselected one.
 */
using System.Collections;
using Xamarin.Forms;

namespace SELDETO.PCL.Forms.Common.Carousel
{
    public class CarouselIndicators : StackLayout
    {
        /// <summary>
        /// All four properties share Update, so changing any one of them rebuilds every dot from
        /// scratch.
        /// </summary>
        public static readonly BindableProperty SelectedIndicatorProperty =
            BindableProperty.Create(nameof(SelectedIndicator), typeof(string), typeof(CarouselIndicators), null, propertyChanged: Update);

        public static readonly BindableProperty UnselectedIndicatorProperty =
            BindableProperty.Create(nameof(UnselectedIndicator), typeof(string), typeof(CarouselIndicators), null, propertyChanged: Update);

        public static readonly BindableProperty PositionProperty =
            BindableProperty.Create(nameof(Position), typeof(int), typeof(CarouselIndicators), 0, propertyChanged: Update);

        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(CarouselIndicators), null, propertyChanged: Update);

        public CarouselIndicators()
        {
            Orientation = StackOrientation.Horizontal;
        }

        public string SelectedIndicator
        {
            get => (string)GetValue(SelectedIndicatorProperty);
            set => SetValue(SelectedIndicatorProperty, value);
        }

        public string UnselectedIndicator
        {
            get => (string)GetValue(UnselectedIndicatorProperty);
            set => SetValue(UnselectedIndicatorProperty, value);
        }

        public int Position
        {
            get => (int)GetValue(PositionProperty);
            set => SetValue(PositionProperty, value);
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        /// <summary>
        /// Clears the row and adds one Image per item, and a null ItemsSource leaves it empty.
        /// Items are only counted, never read. Example: three items with Position 1 give
        /// unselected, selected, unselected. A Position outside 0 to count-1 marks no dot as
        /// selected. A change inside the collection itself doesn't call this, because only the
        /// property value is watched.
        /// </summary>
        private static void Update(BindableObject bindable, object oldValue, object newValue)
        {
            var indicators = (CarouselIndicators)bindable;
            indicators.Children.Clear();
            if (indicators.ItemsSource == null)
                return;

            var index = 0;
            foreach (var item in indicators.ItemsSource)
            {
                // The post-increment compares the current index before advancing it, so the first
                // item counts as 0.
                indicators.Children.Add(new Image { Source = index++ == indicators.Position ? indicators.SelectedIndicator : indicators.UnselectedIndicator });
            }
        }
    }
}
