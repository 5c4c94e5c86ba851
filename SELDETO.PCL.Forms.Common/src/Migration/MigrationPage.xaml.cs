/*
 * Page for the migration hand-over that cannot be left with the hardware back button.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELDETO.PCL.Forms.Common.Migration
{
	public partial class MigrationPage : ContentPage
  {
    public MigrationPage()
    {
      InitializeComponent();
    }
    
    protected override bool OnBackButtonPressed()
    {
      // Returning true marks the back press as handled, so the page is never popped.
      return true;
    }
  }
}
