/*
 * Looks up a named element under each direct child of a layout, in child order, and returns the
 * first match of type T. Returns null when no child yields one, because T is constrained to
 * Element.
 */
using Xamarin.Forms;

namespace SELDETO.PCL.Forms.Common
{
    public static class XamarinExtensions
    {
        public static T FindTemplateElementByName<T>(this ILayoutController control, string name) where T : Element
        {
            foreach (Element child in control.Children)
            {
                var element = child.FindByName<T>(name);
                if (element != null)
                    return element;
            }

            return default(T);
        }
    }
}
