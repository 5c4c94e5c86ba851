/*
 * Builds the page from its compiled XAML and overrides the hardware back-button handler.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELDETO.PCL.Forms.Common.Choking
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChokingInfantPage : ContentPage
    {
        public ChokingInfantPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true tells Xamarin.Forms the press is handled, so no pop navigation
            // occurs.
            return true;
        }
    }
}
