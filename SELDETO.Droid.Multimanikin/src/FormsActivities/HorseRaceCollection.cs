/*
 * Forms application whose start page is the manikin view for the given Android application,
 * wrapped in a navigation page.
 */
using Xamarin.Forms;

namespace SELDETO.Droid.Multimanikin.FormsActivities
{
    public class HorseRaceCollection : Xamarin.Forms.Application
    {
        AndroidApplication _androidApplication;

        public HorseRaceCollection(AndroidApplication androidApplication)
        {
            _androidApplication = androidApplication;

            var page = new FamiliarManikinView(_androidApplication);
            MainPage = new NavigationPage(page);
        }
    }
}
