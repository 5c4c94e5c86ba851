/*
 * Hosts a one-slide tutorial page as the application's main page and re-raises that page's exit
 * and go-to-settings events as its own, so the host subscribes to this application instead of to
 * the page. GetTutorialPage is static, so it can also be called without an instance.
 */
using System;
using System.Collections.ObjectModel;
using SELDETO.PCL.Forms.Common.Carousel;
using SELDETO.PCL.Forms.Common.Tutorial;
using AppResources = SELDETOTranslation.AppResources;
using Xamarin.Forms;

namespace SELDETO.PCL.Forms.Common.WhatsNew {

    public class WhatsNewApp : Application {
        /// <summary>
        /// Starting with an empty delegate means raising the event never fails when no handler is
        /// attached.
        /// </summary>
        public event EventHandler ExitTutorial = delegate { };

        public event EventHandler OnGoToSettings = delegate { };
        public WhatsNewApp(bool isIos) {
            var tutorialPage = GetTutorialPage();
            tutorialPage.ExitTutorial += TutorialPageOnExitTutorial;
            tutorialPage.OnGoToSettings += GoToSettings;

            MainPage = tutorialPage;
        }

        public static TutorialPage GetTutorialPage() {
            var page1 = new CarouselWhatIsNewModel {
                Title = "You can now train with Little Junior SELDETO",
                Explanation = "Activate five initial breaths in settings.",
                ImageName = "LearnerTutorial.png"
            };
            // The collection holds a single model, so the tutorial shows exactly one slide; the
            // last argument passes the localized Ok string.
            return new TutorialPage(
                new ObservableCollection<object>
                {
                    page1
                },
                false,
                string.Empty,
                false,
                AppResources.Localization.Ok);
        }

        private void GoToSettings(object sender, EventArgs eventArgs) {
            // The original sender is passed through, so handlers receive the tutorial page rather
            // than this application.
            OnGoToSettings?.Invoke(sender, eventArgs);
        }

        private void TutorialPageOnExitTutorial(object sender, EventArgs eventArgs) {
            ExitTutorial?.Invoke(sender, eventArgs);
        }

    }

}
