/*
 * A button whose look comes from its XAML markup, which InitializeComponent loads in the
 * constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELDETO.PCL.Forms.Common.Controls
{
    public partial class BaseTransparentButton : Xamarin.Forms.Button
    {
        public BaseTransparentButton()
        {
            InitializeComponent();
        }
    }
}
