/*
 * Runs the instructor's tutorial: the feedback video, then how to organise the class, connect the
 * manikins and tell them apart. Passes the tutorial page's exit and go-to-settings events on as
 * its own.
 */
using System;
using System.Collections.ObjectModel;
using SELDETO.PCL.Forms.Common.Carousel;
using SELDETOTranslation.AppResources;
using Xamarin.Forms;

namespace SELDETO.PCL.Forms.Common.Tutorial
{
    public class InstructorTutorialApp : Application
    {
        public event EventHandler ExitTutorial = delegate { };
        public event EventHandler OnGoToSettings = delegate { };

        public InstructorTutorialApp(string videoUri, bool comingFromMenu, bool isIos)
        {
            var page = new TutorialPage(
                new ObservableCollection<object>
                {
                    new CarouselWhatIsNewModel { Title = Localization.InstructorOrganize, Explanation = Localization.InstructorOrganize2 },
                    new CarouselWhatIsNewModel { Title = Localization.InstructorConnect },
                    new CarouselWhatIsNewModel { Title = Localization.InstructorDifferantiate }
                },
                comingFromMenu,
                videoUri,
                isIos,
                Localization.GotIt);
            page.ExitTutorial += (sender, args) => ExitTutorial?.Invoke(sender, args);
            page.OnGoToSettings += (sender, args) => OnGoToSettings?.Invoke(sender, args);

            MainPage = page;
        }
    }
}
