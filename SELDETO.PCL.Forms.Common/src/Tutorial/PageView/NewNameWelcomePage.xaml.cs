/*
 * Shows a two-step welcome screen: the constructor creates its view model, binds to it and
 * re-raises the view model's PageClosed as this page's own event. The first tap on Next slides one
 * view left and fades it out while the second view slides in from the right and fades in, both
 * over 250 ms.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SELDETO.PCL.Forms.Common.Tutorial.ViewModel;
using System.Threading.Tasks;
using Color = Xamarin.Forms.Color;

namespace SELDETO.PCL.Forms.Common.Tutorial.PageView
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewNameWelcomePage : ContentPage
    {
        /// <summary>
        /// Set on the first Next tap and never reset, so any later tap does nothing.
        /// </summary>
        bool _hasBeenClicked;

        public event EventHandler PageClosed;
        public NewNameWelcomePage()
        {
            InitializeComponent();

            var _littleBabyWelcomeViewModel = new NewNameWelcomeViewModel();

            _littleBabyWelcomeViewModel.PageClosed += _littleBabyWelcomeViewModel_Exit;
            BindingContext = _littleBabyWelcomeViewModel;
        }

        private void _littleBabyWelcomeViewModel_Exit(object sender, EventArgs e)
        {
            // Passes on the view model's sender, not this page.
            PageClosed?.Invoke(sender, e);
        }

        private void NextButtonClicked(object sender, EventArgs e)
        {
            if (_hasBeenClicked)
                return;

            _hasBeenClicked = true;
            AnimateOut(NewNameSameFeaturesView);
            AnimateIn(NewNameWhyView);
        }

        private async void AnimateOut(View view)
        {
            await Task.WhenAll(
                view.TranslateTo(-100, 0, 250),
                view.FadeTo(0, 250));
            view.IsVisible = false;
        }

        private async void AnimateIn(View view)
        {

            // Starts transparent and shifted 100 units right, so the slide-in mirrors the
            // slide-out.
            view.Opacity = 0;
            view.TranslationX = 100;
            view.IsVisible = true;
            await Task.WhenAll(
                view.TranslateTo(0, 0, 250),
                view.FadeTo(1, 250));
        }
    }
}
