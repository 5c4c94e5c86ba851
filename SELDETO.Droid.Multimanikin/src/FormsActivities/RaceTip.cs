/*
 * Shows a tip screen before a race: a localized header, a trophy and one randomly chosen CPR tip
 * over a full-size background image. The page then opens the race by itself. The constructor
 * builds the layout and creates the race helper for the processed players. It then starts a
 * four-second wait that is not awaited. Pressing back sets a flag that the wait checks, so the
 * race does not open after the user has left. The tips on offer depend on whether a LittleBaby
 * manikin is connected and on the current session type.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Graphics.Drawables;
using static JsonEvents.CPREvents.Constants;
using JsonEvents.CPREvents.Enums;
using Zalrevel.PCL.Common;
using Zalrevel.PCL.Common.JsonEventHub;
using SELDETO.PCL.Models;
using SELDETO.Race;
using AppResources = SELDETOTranslation.AppResources;
using Xamarin.Forms;

namespace SELDETO.Droid.Multimanikin.FormsActivities
{
    public class RaceTip : ContentPage
    {
        private readonly AndroidApplication _androidApplication;

        private readonly RaceNativeFormsHelper _raceNativeFormsHelper;

        private readonly IList<RacePlayer> _processedPlayers;

        private ScrollView scrollView;

        /// <summary>
        /// Set only by the back button and read once after the delay; it is never reset.
        /// </summary>
        private bool _navigationCancelled;

        public RaceTip(AndroidApplication androidApplication,
            IList<RacePlayer> processedPlayers)
        {
            _androidApplication = androidApplication;
            _processedPlayers = processedPlayers;

            // GetContentLayout reads _androidApplication, so that field must be assigned first. It
            // also sets scrollView, which OnAppearing uses.
            Content = GetContentLayout();

            _raceNativeFormsHelper = new RaceNativeFormsHelper(_androidApplication, Application.Current, _processedPlayers);

            // The task is discarded, so the constructor returns at once while the delay runs in
            // the background.
            GoToRaceAsync();
        }

        private async Task GoToRaceAsync()
        {
            // The helper is cleaned up before the wait. The back button also calls CleanUp, so it
            // can run twice for one page.
            _raceNativeFormsHelper.CleanUp();
            await Task.Delay(TimeSpan.FromSeconds(4));
            // A back press during the four seconds sets the flag, which stops the race opening
            // from a page that has already been popped.
            if (_navigationCancelled) return;
            _raceNativeFormsHelper.NavigateToRace();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Scrolls back to the top each time the page shows; the scroll is not awaited.
            scrollView.ScrollToAsync(0, 0, true);
        }

        protected override bool OnBackButtonPressed()
        {
            _navigationCancelled = true;
            if (_raceNativeFormsHelper != null) _raceNativeFormsHelper.CleanUp();
            Navigation.PopAsync();
            // Returning true marks the back press as handled, so the page is removed only by the
            // PopAsync call above.
            return true;
        }

        private bool IsLittleBabyConnected()
        {
            // Returns true as soon as any connected device reports IsLittleBaby in its
            // manufacturer data, and false when none are connected.
            foreach (var deviceCollection in _androidApplication.ConnectedDeviceCollections)
                if (deviceCollection.Value.Device.ManufacturerData.IsLittleBaby)
                    return true;

            return false;
        }

        private AbsoluteLayout GetContentLayout()
        {
            var contentMainLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Vertical
            };

            var contentLayout = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#364254")
            };

            var backgroundImage = new Image
            {
                Source = "HypnotizeBackground.png",
                Aspect = Aspect.AspectFill,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            scrollView = new ScrollView
            {
                Content = contentMainLayout
            };

            // Proportional bounds (0, 0, 1, 1) with AbsoluteLayoutFlags.All stretch the image over
            // the whole layout.
            AbsoluteLayout.SetLayoutBounds(backgroundImage, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(backgroundImage, AbsoluteLayoutFlags.All);
            contentLayout.Children.Add(backgroundImage);

            // The scroll view gets the same full-size bounds. It is added after the image, so it
            // is drawn on top of it.
            AbsoluteLayout.SetLayoutBounds(scrollView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(scrollView, AbsoluteLayoutFlags.All);

            var trophy = new Image
            {
                Source = "trophy.png",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFit,
                Margin = new Thickness(0, 80, 0, 50)
            };
            // On phones the trophy is capped at 70 by 70; other idioms set no size request.
            if (Device.Idiom == TargetIdiom.Phone)
            {
                trophy.HeightRequest = 70;
                trophy.WidthRequest = 70;
            }

            var headerLabel = GetLabelView(AppResources.Localization.GameTip);

            headerLabel.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
            headerLabel.FontAttributes = FontAttributes.Bold;

            contentMainLayout.Children.Add(headerLabel);

            contentMainLayout.Children.Add(trophy);

            var bodyLabel = GetTipsToDisplay();
            bodyLabel.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
            // The label and its frame both have 100-unit side margins, which narrows the tip text
            // on each side.
            bodyLabel.Margin = new Thickness(100, 0, 100, 0);

            var frame = new Frame()
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                CornerRadius = 30,
                Padding = new Thickness(30, 20, 30, 20),
                Margin = new Thickness(100, 0, 100, 0),
                Content = bodyLabel,
                BackgroundColor = Color.FromHex("#55606F")
            };


            contentMainLayout.Children.Add(frame);

            contentLayout.Children.Add(scrollView);

            return contentLayout;
        }

        private Label GetTipsToDisplay()
        {
            // These three tips can be chosen in every session.
            var tipsToDisplay = new List<string>
            {
                AppResources.Localization.AimForACompression, AppResources.Localization.EnsureReleaseCompletely,
                AppResources.Localization.MinimizeInterruptions
            };
            var rand = new Random();

            // The compression-depth tip is offered only when no LittleBaby manikin is connected.
            if (!IsLittleBabyConnected())
                tipsToDisplay.Add(AppResources.Localization.Compressatleast50mm);

            if (_androidApplication.SessionEvent.SessionType == SessionType.CompressionsOnly)
            {
                // Next(0, Count) excludes its upper bound, so with four tips it returns an index
                // from 0 to 3.
                return GetLabelView(tipsToDisplay[rand.Next(0, tipsToDisplay.Count)]);
            }

            // Sessions other than compressions-only add the two ventilation tips, giving five or
            // six choices instead of three or four.
            tipsToDisplay.Add(AppResources.Localization.VentilationLimit);
            tipsToDisplay.Add(AppResources.Localization.GiveTwoRescueBreaths);

            return GetLabelView(tipsToDisplay[rand.Next(0, tipsToDisplay.Count)]);
        }

        private Label GetLabelView(string text)
        {
            return new Label
            {
                Text = text,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center
            };
        }
    }
}
