/*
 * Starts the app through the host in a fresh data folder and checks the main page, the first-run
 * popups, drawer navigation, the session length bounds and the way into the connect pages. Start
 * points the telemetry handler at a closed local port once per process. It gives both the app and
 * HostScreen the data folder, and it sets MainActivity's private static popup flag. The other host
 * test classes start the app through this method.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Android.App;
using SELDETO.Droid.Multimanikin;
using Xunit;
using Zalrevel.PCL.Common.JsonEventHub;

namespace SELDETO.Tests.Host
{
    [Collection("Android host")]
    public class HostTests
    {
        /// <summary>
        /// Starts the app as the host program does, in a new data folder (or the given one). A new process would show
        /// the popups of MainActivity once; <paramref name="popupsShown"/> says whether this one already has.
        /// </summary>
        internal static AndroidHost.Host Start(bool popupsShown, string dataFolder = null)
        {
            // The app's telemetry goes to an endpoint on this machine where nothing listens, not to the one the app names.
            if (!EventHubHandler.IsEventHubInitialized)
            {
                // Port 0 lets the system pick a free port. Stopping the listener at once leaves
                // nothing listening there.
                var listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                var port = ((IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();
                // The handler is set up only once per process, so whichever test runs first, this
                // one or the settings tests, fixes its setup for all later tests.
                EventHubHandler.Init($"Endpoint=sb://127.0.0.1:{port}/;SharedAccessKeyName=test;SharedAccessKey=dGVzdA==;UseDevelopmentEmulator=true", "events", null, "host-tests", 100);
            }
            // A new temporary folder on each call, unless one is given, so a test can restart the
            // app on the same data.
            dataFolder ??= Directory.CreateTempSubdirectory().FullName;
            Environment.SetEnvironmentVariable("SELDETO_DATA", dataFolder);
            HostScreen.DataFolder = dataFolder;
            // The flag is static, so without this it would keep its value from an earlier start in
            // the same process.
            typeof(MainActivity).GetField("_hasShownPrivacyPolicy", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, popupsShown);
            return new AndroidHost.Host();
        }

        [Fact]
        public void TheAppStartsOnTheMainPageWithItsSessionLength()
        {
            var screen = Start(popupsShown: true).Screen();

            Assert.StartsWith("== MainActivity", screen);
            Assert.Contains("fragments: MainPageFragment", screen);
            // A fresh data folder starts with a session length of one minute.
            Assert.Contains("txtTimeInMinutes (TextView) \"1 minute\"", screen);
        }

        [Fact]
        public void AFirstRunShowsThePrivacyPolicyThenTheTutorialAndALaterRunItsPopup()
        {
            var host = Start(popupsShown: false);
            Assert.Contains("dialog_header (TextView) \"PrivacyPolicy\"", host.Screen());

            var screen = host.Execute("tap Ok");
            // After Ok on the privacy policy, the tutorial may take up to 5 s, in 100 ms waits, to
            // open.
            for (int i = 0; i < 50 && !screen.StartsWith("== TutorialActivity"); i++)
                screen = host.Execute("wait 100");
            Assert.StartsWith("== TutorialActivity", screen);
            Assert.Contains("-- page TutorialPage", screen);

            // Restarted on the same folder with the flag cleared, the app shows the popup page but
            // no privacy policy, so the first run's answer was kept in that folder.
            screen = Start(popupsShown: false, HostScreen.DataFolder).Screen();
            Assert.DoesNotContain("PrivacyPolicy", screen);
            Assert.Contains("-- page AnniewherePopupPage", screen);
        }

        [Fact]
        public void EachDrawerItemOpensItsScreenAndBackReturns()
        {
            var host = Start(popupsShown: true);
            string Open(string item)
            {
                // The drawer is opened again before each item, and the item must be listed in it.
                Assert.Contains("menuText (TextView) \"" + item + "\"", host.Execute("tap Open drawer"));
                return host.Execute("tap " + item);
            }

            var screen = Open("Saved Results");
            Assert.Contains("fragments: SavedResultsFragment", screen);
            Assert.Contains("notUploadedText (TextView) \"NoSavedResults\"", screen);
            Assert.Contains("fragments: MainPageFragment", Open("CPR Performance"));
            // Each of these items opens its own activity, and back returns to the main page
            // fragment.
            foreach (var (item, activity, page) in new[] { ("Tutorial", "TutorialActivity", "TutorialPage"), ("Setting", "SettingsActivity", "SettingsPage"), ("Help", "HelpActivity", "HelpPage"), ("About", "AboutActivity", "AboutPage") })
            {
                screen = Open(item);
                Assert.StartsWith("== " + activity, screen);
                Assert.Contains("-- page " + page, screen);
                Assert.Contains("fragments: MainPageFragment", host.Execute("back"));
            }
        }

        [Fact]
        public void PlusAndMinusChangeTheSessionLengthWithinItsBoundsAndRaceModeFixesIt()
        {
            var host = Start(popupsShown: true);
            // Minus at one minute stays at one minute, the lower bound.
            Assert.Contains("\"1 minute\"", host.Execute("tap btnMinus"));
            // Plus steps from 2 up to 10 minutes and then to ∞, where a further plus changes
            // nothing. Minus from ∞ goes back to 10.
            for (int i = 2; i <= 10; i++)
                Assert.Contains("\"" + i + " Minutes\"", host.Execute("tap btnPlus"));
            Assert.Contains("\"∞ Minutes\"", host.Execute("tap btnPlus"));
            Assert.Contains("\"∞ Minutes\"", host.Execute("tap btnPlus"));
            Assert.Contains("\"10 Minutes\"", host.Execute("tap btnMinus"));

            // Race mode sets the length back to one minute and disables plus.
            var screen = host.Execute("tap raceMode_switch");
            Assert.Contains("\"1 minute\"", screen);
            Assert.Contains("btnPlus (Button) \"+\", disabled", screen);
        }

        [Fact]
        public void ASessionButtonWithNoManikinConnectedLeadsToTheConnectPages()
        {
            var host = Start(popupsShown: true);

            var screen = host.Execute("tap btnVentilationStart");
            // With nothing connected, a session button opens the connect activity with START
            // disabled.
            Assert.StartsWith("== ConnectDetailActivity", screen);
            Assert.Contains("fragments: ConnectFragment", screen);
            Assert.Contains("btnAccept (Button) \"START\", disabled", screen);

            // The mode links switch between the single and several manikin pages.
            screen = host.Execute("tap One manikin connection mode");
            Assert.Contains("fragments: SingleConnectFragment", screen);
            Assert.Contains("manikinName (TextView) \"Searching\"", screen);

            Assert.Contains("fragments: ConnectFragment", host.Execute("tap Connect several manikins"));
        }
    }
}
