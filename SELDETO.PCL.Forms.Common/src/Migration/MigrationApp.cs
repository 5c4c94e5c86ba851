/*
 * Application whose only page is the migration page, bound to one view model.
 */
using Xamarin.Forms;

namespace SELDETO.PCL.Forms.Common.Migration
{
  public class MigrationApp : Application
  {
    readonly MigrationViewModel _migrationViewModel;

    public MigrationApp()
    {
      _migrationViewModel = new MigrationViewModel();
      // The binding context lets the page's XAML reach OpenTrainingAppCommand.
      MainPage = new MigrationPage() { BindingContext = _migrationViewModel };
    }
  }
}
