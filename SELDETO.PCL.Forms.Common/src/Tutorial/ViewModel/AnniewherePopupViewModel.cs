/*
 * Popup view model that neither closes nor navigates anything itself. Its two commands only raise
 * events: PageClosed to ask for closing, and GotoUrl carrying a fixed address, so the subscribing
 * view does the actual work.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace SELDETO.PCL.Forms.Common.Tutorial.ViewModel
{
    public class AnniewherePopupViewModel: BindableBase
    {
        public event EventHandler PageClosed;
        public event EventHandler<string> GotoUrl;

        public ICommand ClosePopupCommand
        {
            get
            {
                // Each read of the property builds a new Command instance. Executing it with no
                // PageClosed subscriber does nothing.
                return new Command(() =>
                {
                    PageClosed?.Invoke(this, new EventArgs());
                });
            }
        }
        [Obsolete("Using Obsolute method 'Device.OpenUri'; Will be updated later", false)]
        public ICommand ExploreMoreCommand
        {
            get
            {
                return new Command(() =>
                {
                    const string url =
                 "https://anniewhere.example/?utm_source=SELDETO-Training-App&utm_medium=Banner&utm_campaign=product_launch";

                    // The address travels as the event argument, and the null-conditional call
                    // skips it when nobody listens.
                    GotoUrl?.Invoke(this, url);
                });
            }
        }
    }
}
