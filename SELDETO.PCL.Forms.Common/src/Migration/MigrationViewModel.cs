/*
 * Exposes a command that opens another app through the IOpenExternalApp implementation registered
 * with the dependency service.
 */
using Xamarin.Forms;

namespace SELDETO.PCL.Forms.Common.Migration
{
  public class MigrationViewModel
  {
    #region fields
    IOpenExternalApp openAppService;
    #endregion

    #region commands
    public Command OpenTrainingAppCommand { get; }
    #endregion

    public MigrationViewModel()
    {
      OpenTrainingAppCommand = new Command(OpenTrainingApp);
      // This is resolved once at construction, and every run of the command reuses this stored
      // reference.
      openAppService = DependencyService.Get<IOpenExternalApp>();
    }

    #region functions
    void OpenTrainingApp()
    {
      openAppService.OpenExternalApp();
    }
    #endregion

  }
}
