/*
 * Shows what is bound to true and hides what is bound to false by its opacity, so the element
 * keeps its place in the layout.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace SELDETO.PCL.Forms.Common.Choking.Header
{
    public class OpacityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool visible && visible ? 1.0 : 0.0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is double opacity && opacity > 0;
        }
    }
}
