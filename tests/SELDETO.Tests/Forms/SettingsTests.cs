/*
 * Opens the settings page of a new SettingsApp and works its switches, segmented control, title
 * taps and leave button as a person would. It then checks the static Settings values that each
 * change writes. Open starts Forms and sets up the event hub handler only if no earlier test has
 * done so. Because each Open builds a fresh app, a second Open shows what the first page saved.
 */
using System;
using System.Linq;
using SELDETO.PCL.Forms.Common;
using SELDETO.PCL.Forms.Common.Settings;
using Xamarin.Forms;
using Xunit;
using Zalrevel.PCL.Common.JsonEventHub;

namespace SELDETO.Tests.Forms
{
    [Collection("Android host")]
    public class SettingsTests
    {
        static SettingsPage Open()
        {
            FormsHost.Start();
            if (!EventHubHandler.IsEventHubInitialized)
                EventHubHandler.Init("Endpoint=sb://localhost/;SharedAccessKeyName=test;SharedAccessKey=dGVzdA==", "events", "test", Guid.NewGuid().ToString(), 100);
            return (SettingsPage)new SettingsApp().MainPage;
        }

        [Fact]
        public void SwitchesChangeTheSettingsAndTheyAreShownWhenSettingsOpenAgain()
        {
            // Known starting values mean that each assertion below shows a change the page made.
            Settings.Use5PreVents = false;
            Settings.Use15Compressions = false;
            Settings.EnableAudio = true;
            var page = Open();
            var switches = FormsHost.Descendants(page).OfType<Switch>().ToList();

            // As the assertions show, the first switch sets pre-ventilations, the second sets
            // audio, and segment 0 turns on 15 compressions.
            switches[0].IsToggled = true;
            FormsHost.Descendants(page).OfType<CustomSegmentedControl>().Single().SelectedIndex = 0;
            switches[1].IsToggled = false;

            Assert.True(Settings.Use5PreVents);
            Assert.True(Settings.Use5PreVentsHasBeenSet);
            Assert.True(Settings.Use15Compressions);
            Assert.False(Settings.EnableAudio);
            var reopened = Open();
            // The reopened page reads the saved values back: pre-ventilations on, audio off,
            // segment 0.
            Assert.Equal(new[] { true, false }, FormsHost.Descendants(reopened).OfType<Switch>().Select(s => s.IsToggled));
            Assert.Equal(0, FormsHost.Descendants(reopened).OfType<CustomSegmentedControl>().Single().SelectedIndex);
        }

        [Fact]
        public void SeventhTapOnTheTitleOpensDebugModeWhoseManikinFilterIsKeptOnLeaving()
        {
            Settings.DebugMode = false;
            var page = Open();
            // The title is found by its localised text, so the test follows the language strings.
            var title = FormsHost.Descendants(page).OfType<Label>().First(l => l.Text == Language.SettingsPage.PreVentsTitle);
            var tap = (TapGestureRecognizer)title.GestureRecognizers.Single();
            var filter = FormsHost.Descendants(page).OfType<Entry>().Single(e => e.Placeholder == "Manikin Filter");
            var left = false;
            page.ExitPage += (s, e) => left = true;

            // Six taps leave debug mode off. Only the seventh turns it on.
            for (var i = 0; i < 6; i++)
                tap.Command.Execute(null);
            Assert.False(Settings.DebugMode);
            tap.Command.Execute(null);
            Assert.True(Settings.DebugMode);
            // The filter entry sits two levels inside a section that becomes visible with debug
            // mode.
            Assert.True(((VisualElement)filter.Parent.Parent).IsVisible);

            filter.Text = "7";
            // The first button on the page raises ExitPage, and the typed filter is then found in
            // Settings.
            FormsHost.Descendants(page).OfType<Button>().First().SendClicked();
            Assert.True(left);
            Assert.Contains("7", Settings.ManikinConnectionFilter);
        }
    }
}
