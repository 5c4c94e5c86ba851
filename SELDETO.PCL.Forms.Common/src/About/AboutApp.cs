/*
 * Runs an application whose only page is an AboutPage and passes that page's exit event on through
 * its own ExitAboutPage event. This lets the host react when the user leaves the page.
 */
using System;
using Xamarin.Forms;

namespace SELDETO.PCL.Forms.Common.About
{
    public class AboutApp : Application
    {
        public event EventHandler ExitAboutPage = delegate { };
        public AboutApp()
        {
            var aboutpage = GetAboutPage();
            aboutpage.ExitAboutPage += (sender, args) =>
            {
                // The sender passed on is the page, not this application.
                ExitAboutPage?.Invoke(sender, args);
            };
            MainPage = aboutpage;
        }

        /// <summary>
        /// Each call returns a new page instance.
        /// </summary>
        public static AboutPage GetAboutPage()
        {
            return new AboutPage();
        }

    }
}
