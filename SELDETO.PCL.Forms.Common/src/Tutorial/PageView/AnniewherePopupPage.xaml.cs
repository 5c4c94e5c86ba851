/*
 * Creates its own view model, binds the page to it, and re-raises the view model's close and link
 * events as page events, so the host subscribes to the page alone.
 */
using System;
using SELDETO.PCL.Forms.Common.Tutorial.ViewModel;
using Xamarin.Forms;

namespace SELDETO.PCL.Forms.Common.Tutorial.PageView
{
    public partial class AnniewherePopupPage : ContentPage
    {
        public event EventHandler PageClosed;
        public event EventHandler<string> GotoUrl;

        public AnniewherePopupPage()
        {
            InitializeComponent();
            var viewModel = new AnniewherePopupViewModel();
            viewModel.PageClosed += AnniewherePopupExit;
            viewModel.GotoUrl += AnniewherePopupGoToURL;
            BindingContext = viewModel;
        }
        private void AnniewherePopupGoToURL(object sender, string e)
        {
            // Passes the view model as sender and the link unchanged; does nothing when no handler
            // is attached.
            GotoUrl?.Invoke(sender, e);
        }
        private void AnniewherePopupExit(object sender, System.EventArgs e)
        {
            // Sender stays the view model, not this page.
            PageClosed?.Invoke(sender, e);
        }
    }
}
