/*
 * Hosts a new help page as the app's main page and re-raises that page's exit event as its own, so
 * callers subscribe on the app rather than the page.
 */
using System;
using Xamarin.Forms;

namespace SELDETO.PCL.Forms.Common.Help
{
    public class HelpApp : Application
    {
        public event EventHandler ExitHelpPage = new EventHandler((b, d) => { });

        public HelpApp()
        {
            var page = GetHelpPage();
            page.ExitHelpPage += (sender, args) => { ExitHelpPage?.Invoke(sender, args); };

            MainPage = page;
        }

        public static HelpPage GetHelpPage()
        {
            return new HelpPage();
        }
    }
}
