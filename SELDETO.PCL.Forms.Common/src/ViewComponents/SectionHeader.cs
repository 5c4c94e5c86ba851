/*
 * A section title; its look comes from the SectionHeaderTemplate control template.
 */
using Xamarin.Forms;

namespace SELDETO.PCL.Forms.Common.ViewComponents
{
    public class SectionHeader : TemplatedView
    {
        public static readonly BindableProperty HeaderTextProperty =
            BindableProperty.Create(nameof(HeaderText), typeof(string), typeof(SectionHeader), null);

        public string HeaderText
        {
            get => (string)GetValue(HeaderTextProperty);
            set => SetValue(HeaderTextProperty, value);
        }
    }
}
