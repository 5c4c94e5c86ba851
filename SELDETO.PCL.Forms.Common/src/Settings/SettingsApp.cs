/*
 * Runs an application whose only page is the settings page and passes the page's exit event on as
 * its own, so the host reacts when the user leaves the page.
 */
using System;
using Xamarin.Forms;

namespace SELDETO.PCL.Forms.Common.Settings
{
    public class SettingsApp : Application
    {
        public event EventHandler ExitPage = delegate { };

        public SettingsApp()
        {
            var page = new SettingsPage();
            page.ExitPage += (sender, args) => ExitPage?.Invoke(sender, args);
            MainPage = page;
        }
    }
}
