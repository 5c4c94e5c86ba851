/*
 * The babies of the choking page, one tile each: the baby's name, how often it has cried, a
 * battery warning when its battery is low, and the cry button that makes it cry.
 */
using SELDETOTranslation.AppResources;
using Xamarin.Forms;

namespace SELDETO.PCL.Forms.Common.Choking.Grid
{
    /// <summary>
    /// Expects its BindingContext to expose Babies and MakeBabyCryCommand; the binding paths are
    /// only names, so any other context leaves the grid empty and the buttons inert.
    /// </summary>
    public class ChokingInfantGridView : ContentView
    {
        public ChokingInfantGridView()
        {
            var tiles = new FlexLayout { Wrap = FlexWrap.Wrap, JustifyContent = FlexJustify.Center };
            // The path resolves against this view's BindingContext, so no tiles appear until that
            // context is set.
            tiles.SetBinding(BindableLayout.ItemsSourceProperty, nameof(ChokingInfantPageViewModel.Babies));
            // CreateTile runs once per item, and BindableLayout gives each tile its item as
            // BindingContext, which is why the tile bindings use ChokingBaby paths.
            BindableLayout.SetItemTemplate(tiles, new DataTemplate(CreateTile));
            Content = new ScrollView { Content = tiles };
        }

        private View CreateTile()
        {
            var name = new Label { TextColor = Color.White, FontSize = Fonts.GetFontSize(NamedSize.Large) };
            name.SetBinding(Label.TextProperty, nameof(ChokingBaby.Name));

            var cries = new Label { TextColor = Color.White };
            cries.SetBinding(Label.TextProperty, nameof(ChokingBaby.CryCount));

            var battery = new Label { TextColor = Color.White, Text = Localization.BatteryLevelLow };
            battery.SetBinding(IsVisibleProperty, nameof(ChokingBaby.IsBatteryLow));

            var cryButton = new Button { Text = "Cry", TextColor = Color.White, BorderColor = Color.White, BorderWidth = 1, BackgroundColor = Color.Transparent };
            // The tile's context is the baby, so the command is looked up through this grid view,
            // whose context is the page view model.
            cryButton.SetBinding(Button.CommandProperty, new Binding("BindingContext." + nameof(ChokingInfantPageViewModel.MakeBabyCryCommand), source: this));
            // The binding path "." passes the tile's own baby as the parameter, telling the
            // command which baby should cry.
            cryButton.SetBinding(Button.CommandParameterProperty, ".");

            return new Frame
            {
                Margin = 10,
                WidthRequest = 150,
                CornerRadius = 25,
                BackgroundColor = Color.FromHex("#313A46"),
                Content = new StackLayout { Children = { name, cries, battery, cryButton } }
            };
        }
    }
}
