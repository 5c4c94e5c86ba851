/*
 * Shows a tutorial one slide at a time: the video first when one is given, then each page model
 * as a heading, an explanation and an image. Next moves on; on the last slide it reads finishText
 * and raises ExitTutorial, as the skip (or, from the menu, exit) button does at any time. The
 * settings button raises OnGoToSettings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using SELDETO.PCL.Forms.Common.Carousel;
using SELDETO.PCL.Forms.Common.ViewComponents.FormsVideoLibrary;
using SELDETOTranslation.AppResources;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace SELDETO.PCL.Forms.Common.Tutorial
{
    public class TutorialPage : ContentPage
    {
        public event EventHandler ExitTutorial = delegate { };
        public event EventHandler OnGoToSettings = delegate { };

        /// <summary>
        /// Holds CarouselWhatIsNewModel items plus an optional VideoSource at index 0; ShowPage
        /// casts every non-video item to CarouselWhatIsNewModel, so any other type throws.
        /// </summary>
        private readonly IList<object> _pages;
        private readonly string _finishText;
        private readonly ContentView _slide = new ContentView { VerticalOptions = LayoutOptions.FillAndExpand };
        private readonly Button _nextButton = new Button { HorizontalOptions = LayoutOptions.EndAndExpand };
        /// <summary>
        /// Index of the slide on screen; only ShowPage sets it.
        /// </summary>
        private int _index;

        public TutorialPage(ObservableCollection<object> pages, bool comingFromMenu, string videoUri, bool isIos, string finishText)
        {
            if (isIos)
            {
                On<iOS>().SetUseSafeArea(true);
            }

            // Copies the caller's collection, so inserting the video below leaves it unchanged.
            _pages = pages.ToList();
            if (!string.IsNullOrEmpty(videoUri))
            {
                // The video shifts every model back one. Example: three models plus a video make
                // four slides, indexes 0 to 3.
                _pages.Insert(0, new UriVideoSource { Uri = videoUri });
            }
            _finishText = finishText;

            // Both texts lead to the same ExitTutorial event.
            var leaveButton = new Button { Text = comingFromMenu ? Localization.ExitTutorial : Localization.SkipTour };
            leaveButton.Clicked += (sender, args) => ExitTutorial?.Invoke(this, args);
            var settingsButton = new Button { Text = Localization.Settings };
            settingsButton.Clicked += (sender, args) => OnGoToSettings?.Invoke(this, args);
            _nextButton.Clicked += NextButtonClicked;

            Content = new StackLayout
            {
                Children =
                {
                    _slide,
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Padding = new Thickness(20),
                        Children = { leaveButton, settingsButton, _nextButton }
                    }
                }
            };

            // Fills the first slide and the button text before the page appears.
            ShowPage(0);
        }

        private void NextButtonClicked(object sender, EventArgs e)
        {
            // On the last slide Next exits instead of advancing; with no slides Count-1 is -1, so
            // the first click exits.
            if (_index >= _pages.Count - 1)
            {
                ExitTutorial?.Invoke(this, e);
                return;
            }

            ShowPage(_index + 1);
        }

        private void ShowPage(int index)
        {
            _index = index;
            // Set before the empty check, so with no slides the button still reads finishText.
            // Example: four slides show Next on 0 to 2 and finishText on 3.
            _nextButton.Text = index >= _pages.Count - 1 ? _finishText : Localization.Next;

            // Leaves the slide empty instead of indexing an empty list.
            if (_pages.Count == 0)
                return;

            if (_pages[index] is VideoSource video)
            {
                // A fresh player per visit; replacing _slide.Content drops the previous view.
                _slide.Content = new VideoPlayer { Source = video };
                return;
            }

            var model = (CarouselWhatIsNewModel)_pages[index];
            var view = new CarouselItemView();
            view.Heading.Text = model.Title;
            view.Explanation.Text = model.Explanation;
            view.HeaderImage.Source = model.ImageResource;
            _slide.Content = view;
        }
    }
}
