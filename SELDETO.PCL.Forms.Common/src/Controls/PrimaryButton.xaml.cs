/*
 * A button built on BaseTransparentButton. The base constructor loads the base markup, then this
 * constructor loads its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELDETO.PCL.Forms.Common.Controls
{
    public partial class PrimaryButton : BaseTransparentButton
    {
        public PrimaryButton() : base()
        {
            InitializeComponent();
        }
    }
}
