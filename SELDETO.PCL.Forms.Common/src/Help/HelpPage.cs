/*
 * Builds a scrolling help screen in code: a toolbar whose back press raises the exit event,
 * troubleshooting and supported-manikin sections, and a button that opens the online help address
 * with the system launcher. Two helpers pick label font sizes by device idiom and platform, and
 * both share the static margin and padding. The supported-manikins text is a static property that
 * is read once during construction, so it must be set before the page is created.
 */
using System;
using Zalrevel.PCL.Common.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Urls = SELDETO.PCL.Forms.Common.Resources.Urls;

namespace SELDETO.PCL.Forms.Common.Help
{
    public class HelpPage : ContentPage
    {
        /// <summary>
        /// Initialised with an empty handler, so raising it never finds a null delegate even when
        /// nobody has subscribed.
        /// </summary>
        public event EventHandler ExitHelpPage = new EventHandler((b, d) => { });

        /// <summary>
        /// Read only in the constructor; assigning it later does not change pages that are already
        /// built.
        /// </summary>
        public static string SupportedManikinsText { get; set; } = string.Empty;

        /// <summary>
        /// Computed once, from the zoom multiplier at the moment the type is first used; with a
        /// multiplier of 1.2 the margin is 18 and the padding is 6.
        /// </summary>
        private static double _margin = 15 * Fonts.FontZoomMultiplier;
        private static double _paragraphPadding = 5 * Fonts.FontZoomMultiplier;

        public HelpPage()
        {
            Log.Info("Page: Help");

            var layout = new StackLayout();
            var toolbar = new FakeToolbar(SELDETOTranslation.AppResources.Localization.Help, false);
            toolbar.BackClick += (sender, args) => { ExitHelpPage?.Invoke(sender, args); };
            layout.Children.Add(toolbar);

            var sl = new StackLayout();

            sl.Children.Add(GetHeaderLabel(SELDETOTranslation.AppResources.Localization.CantConnectToManikin));
            // Localized fragments are joined with no separator, so any spacing between them has to
            // be inside the resource strings.
            sl.Children.Add(GetParagraphLabel(SELDETOTranslation.AppResources.Localization.ACoupleOfCompressions + SELDETOTranslation.AppResources.Localization.ActivationByShortBuzzingSound));
            sl.Children.Add(GetParagraphLabel(SELDETOTranslation.AppResources.Localization.LightThroughManikinsRightShoulder + SELDETOTranslation.AppResources.Localization.BlueFlashingLightConnected + SELDETOTranslation.AppResources.Localization.BlueSteadyLightConnectedDevice));
            sl.Children.Add(GetParagraphLabel(SELDETOTranslation.AppResources.Localization.ChangingBatteries));

            sl.Children.Add(GetHeaderLabel(SELDETOTranslation.AppResources.Localization.SupportedManikins + ":"));
            sl.Children.Add(GetParagraphLabel(SupportedManikinsText));

            sl.Children.Add(GetHeaderLabel(SELDETOTranslation.AppResources.Localization.NeedHelp));
            var seldetoButton = new Button
            {
                TextColor = SeldetoColors.Blue,
                Text = SELDETOTranslation.AppResources.Localization.OnlineHelpPages,
                FontSize = Fonts.GetFontSize(NamedSize.Medium),
                HorizontalOptions = LayoutOptions.Start
            };
            seldetoButton.Clicked += (sender, args) =>
            {
                Log.Info("Page: Knowledgebase");

                Launcher.OpenAsync(new Uri(Urls.OnlineHelpUrl));
            };

            // The button sits in its own padded layout so it lines up with the labels' horizontal
            // margin instead of touching the screen edge.
            var sl2 = new StackLayout
            {
                Padding = new Thickness(_margin, _paragraphPadding, _margin, _paragraphPadding),
                Children = { seldetoButton }
            };
            sl.Children.Add(sl2);

            sl.Children.Add(GetParagraphLabel(SELDETOTranslation.AppResources.Localization.VisitHelpPages));

            // Only the content below the toolbar scrolls; the toolbar stays fixed at the top of
            // the outer layout.
            var scrollView = new ScrollView
            {
                Content = sl
            };
            layout.Children.Add(scrollView);

            Content = layout;
        }

        /// <summary>
        /// Header size: phones use Subtitle on Android and Medium elsewhere; other devices use
        /// Default on Android and Medium elsewhere. The top margin is twice the paragraph padding,
        /// 12 with a multiplier of 1.2, to set each section apart from the one above.
        /// </summary>
        private Label GetHeaderLabel(string header)
        {
            double labelFontSize;
            if (Device.Idiom == TargetIdiom.Phone)
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    labelFontSize = Fonts.GetFontSize(NamedSize.Subtitle);
                }
                else 
                {
                    labelFontSize = Fonts.GetFontSize(NamedSize.Medium);
                }
            }
            else
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    labelFontSize = Fonts.GetFontSize(NamedSize.Default);
                }
                else
                {
                    labelFontSize = Fonts.GetFontSize(NamedSize.Medium);
                }
            }

            return new Label
            {
                FontSize = labelFontSize,
                TextColor = Color.Black,
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(_margin, 2 * _paragraphPadding, _margin, _paragraphPadding),
                FontFamily = Fonts.Default,
                Text = header
            };
        }

        /// <summary>
        /// Paragraph size: phones use Caption on Android and Micro elsewhere; other devices swap
        /// these, with Micro on Android and Caption elsewhere. The vertical margin is the plain
        /// paragraph padding above and below.
        /// </summary>
        private Label GetParagraphLabel(string text)
        {
            double labelFontSize;
            if (Device.Idiom == TargetIdiom.Phone)
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    labelFontSize = Fonts.GetFontSize(NamedSize.Caption);
                }
                else
                {
                    labelFontSize = Fonts.GetFontSize(NamedSize.Micro);
                }
            }
            else
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    labelFontSize = Fonts.GetFontSize(NamedSize.Micro);
                }
                else
                {
                    labelFontSize = Fonts.GetFontSize(NamedSize.Caption);
                }
            }

            return new Label
            {
                FontSize = labelFontSize,
                TextColor = Color.Black,
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(_margin, _paragraphPadding, _margin, _paragraphPadding),
                FontFamily = Fonts.Default,
                Text = text
            };
        }

        /// <summary>
        /// Turns on the navigation bar and its back button each time the page is shown, for when
        /// the page is pushed inside a NavigationPage.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            NavigationPage.SetHasBackButton(this, true);
            NavigationPage.SetHasNavigationBar(this, true);
        }
    }
}
