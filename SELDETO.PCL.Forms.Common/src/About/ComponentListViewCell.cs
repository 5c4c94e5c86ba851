/*
 * Defines a list cell that shows one component name in italics, indented inside a padded stack.
 * The caller sets NameLabel's text or binding.
 */
using Xamarin.Forms;

namespace SELDETO.PCL.Forms.Common.About
{
    public class ComponentListViewCell : ViewCell
    {

        public Label NameLabel { get; set; }
        public ComponentListViewCell()
        {
            // The left padding of 40, against 20 on the right, indents the names.
            var stackLayout = new StackLayout() { Padding = new Thickness(40, 5, 20, 5) };

            NameLabel = new Label() { FontAttributes = FontAttributes.Italic, VerticalOptions = LayoutOptions.CenterAndExpand };
            stackLayout.Children.Add(NameLabel);

            View = stackLayout;

        }
    }
}
