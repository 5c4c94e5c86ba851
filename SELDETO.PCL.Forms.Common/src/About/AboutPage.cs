/*
 * Lists the third-party components the app uses; tapping one opens its licence. The toolbar's back
 * button raises ExitAboutPage.
 */
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using SELDETOTranslation.AppResources;

namespace SELDETO.PCL.Forms.Common.About
{
    public class AboutPage : ContentPage
    {
        public event EventHandler ExitAboutPage = delegate { };

        public AboutPage()
        {
            var toolbar = new FakeToolbar(Localization.About, false);
            // The back click is forwarded with this page as sender. ExitAboutPage starts with an
            // empty delegate, so raising it needs no subscriber.
            toolbar.BackClick += (sender, args) => ExitAboutPage?.Invoke(this, args);

            var list = new ListView
            {
                Header = Localization.ListOfComponentsUsed,
                ItemsSource = Components.UsedComponents.SelectMany(x => x.Value).ToList(),
                ItemTemplate = new DataTemplate(() =>
                {
                    var cell = new ComponentListViewCell();
                    cell.NameLabel.SetBinding(Label.TextProperty, nameof(Component.Name));
                    return cell;
                })
            };
            // Opens the tapped component's LicenseUrl with the system launcher.
            list.ItemTapped += (sender, args) => Launcher.OpenAsync(new Uri(((Component)args.Item).LicenseUrl));

            // The toolbar sits above the list in one vertical stack.
            Content = new StackLayout { Children = { toolbar, list } };
        }
    }
}
