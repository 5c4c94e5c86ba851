/*
 * Welcome popup view model whose only command raises PageClosed, leaving the subscribing view to
 * dismiss the popup.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace SELDETO.PCL.Forms.Common.Tutorial.ViewModel
{
    public class NewNameWelcomeViewModel: BindableBase
    {
        public event EventHandler PageClosed;

        public ICommand ClosePopupCommand
        {
            get
            {
                return new Command(() =>
                {
                    // Silently skipped when nothing is subscribed.
                    PageClosed?.Invoke(this, new EventArgs());
                });
            }
        }
    }
}
