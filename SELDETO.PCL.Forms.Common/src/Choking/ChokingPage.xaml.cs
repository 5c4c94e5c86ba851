/*
 * Fades the active element out and back in over and over while the page is shown. The loop starts
 * on appearing and stops on disappearing through a shared flag.
 */
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELDETO.PCL.Forms.Common.Choking
{
  public partial class ChokingPage : ContentPage
  {
    #region fields
    private bool isAnimating;
    private int animationRun;
    #endregion fields

    #region constructors
    public ChokingPage()
    {
      InitializeComponent();
    }
    #endregion constructors

    #region event handlers
    protected override void OnAppearing()
    {
      base.OnAppearing();

      // This is set before the loop starts so its first check passes.
      isAnimating = true;
      var run = ++animationRun;
      Task.Run(async () =>
      {
        // The flag is checked only between full two-second cycles, so a cycle in progress finishes
        // before the loop exits.
        while (isAnimating && run == animationRun)
        {
          await active.FadeTo(0, 1000, Easing.Linear);
          await active.FadeTo(1, 1000, Easing.Linear);
        }
      });
    }

    protected override void OnDisappearing()
    {
      base.OnDisappearing();
      isAnimating = false;
    }
    #endregion event handlers
  }
}
