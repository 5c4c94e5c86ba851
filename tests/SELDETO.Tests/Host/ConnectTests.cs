/*
 * Drives the app's connect pages through the host's text commands, with simulated manikins
 * switched on for each test. It reads back both the screen dump and the application's device
 * collections. Start switches every simulated manikin off, starts a fresh app and adds the named
 * manikins. WaitUntil polls because the manikins answer on their own threads. Dispose waits for
 * the app's log to stop growing. The class is partial, and the firmware update tests share these
 * helpers and fields.
 */
using System;
using System.IO;
using System.Linq;
using Android.App;
using Android.Bluetooth;
using SELDETO.Droid;
using Xunit;

namespace SELDETO.Tests.Host
{
    // The connect pages as a person uses them through the host, with simulated manikins in range.
    [Collection("Android host")]
    public partial class ConnectTests : IDisposable
    {
        /// <summary>
        /// This is the running Android application, cast so the test can read its connected devices
        /// and their guidelines.
        /// </summary>
        static AndroidApplication App => (AndroidApplication)Application.Context;
        AndroidHost.Host host;

        // The manikins answer on their own threads: the host waits until the app is done with them.
        void WaitUntil(Func<bool> done)
        {
            // Polls up to 150 times with 100 ms waits inside the host, about 15 s in all, then
            // fails if the condition still does not hold.
            for (int i = 0; i < 150 && !done(); i++) host.Execute("wait 100");
            Assert.True(done());
        }

        /// <summary>
        /// The screen dump lists connected manikins before the first AvilableManikinLabel, so the
        /// text before it is the connected list.
        /// </summary>
        static string Connected(string screen) => screen.Split("AvilableManikinLabel")[0];

        /// <summary>
        /// Counts only the lines that name a device after the available label, so the index is the
        /// manikin's row in lstAvailableManikins. If Full1 and then Low1 are listed, Low1 is row 1.
        /// The result is -1 while the name is not yet listed.
        /// </summary>
        static int AvailableRow(string screen, string name)
            => screen.Split("AvilableManikinLabel").Skip(1).SelectMany(l => l.Split('\n')).Where(l => l.Contains("deviceName")).ToList().FindIndex(l => l.Contains("\"" + name + "\""));

        // A new start of the app with just the named manikins switched on.
        void Start(params string[] names)
        {
            // Manikins left on by an earlier test would otherwise still be in range.
            foreach (var manikin in SimulatedManikins.All) SimulatedManikins.Off(manikin.Label);
            host = HostTests.Start(popupsShown: true);
            foreach (var name in names) host.Execute("manikin add " + name);
        }

        // Opens the connect page for several manikins by the given button and connects the named ones one by one.
        void Connect(string button, params string[] names)
        {
            // The button must lead to ConnectFragment, the page for several manikins.
            Assert.Contains("fragments: ConnectFragment", host.Execute("tap " + button));
            for (int i = 0; i < names.Length; i++)
            {
                WaitUntil(() => AvailableRow(host.Screen(), names[i]) >= 0);
                host.Execute("pick lstAvailableManikins " + AvailableRow(host.Screen(), names[i]));
                // A pick is done once the guidelines list holds i + 1 entries and no overlay
                // shows, so the second name waits for a count of 2.
                WaitUntil(() => App.ManikinGuidelinesList.Count == i + 1 && !host.Screen().Contains("overlay_textview"));
            }
        }

        // A test ends once the app has logged nothing for a second: no connection or session step is left to run into the next test.
        public void Dispose()
        {
            var log = Path.Combine(HostScreen.DataFolder, "appcenter.log");
            // Compares the log's length once a second, up to 30 times, and stops when a second
            // passes without growth. Starting at -1 makes the first comparison differ. A test that
            // never started the app has a null host and skips the loop.
            for (long length = -1, i = 0; host != null && i < 30 && length != new FileInfo(log).Length; i++)
            {
                length = new FileInfo(log).Length;
                host.Execute("wait 1000");
            }
        }

        [Fact]
        public void TwoManikinsAreListedAsConnectedWithTheirBatteryAndFirmwareAndStartOpensTheSession()
        {
            Start("Full1", "Low1");
            // A battery of 5 on Low1 makes it the only row with the low-battery icon.
            SimulatedManikins.Get("Low1").Battery = 5;
            Connect("btnVentilationStart", "Full1", "Low1");

            var connected = Connected(host.Screen());
            Assert.Contains("deviceName (TextView) \"Full1\"", connected);
            // The icon line directly follows Low1's name, which ties the icon to that row.
            Assert.Contains("deviceName (TextView) \"Low1\"\n  lowBattery (ImageView) image battery_low", connected);
            Assert.Single(connected.Split('\n'), line => line.Contains("lowBattery"));
            var info = host.Execute("tap btnMultiDeviceInfo");
            Assert.Contains("infoManikinName (TextView) \"Full1\"\n  infoManikinVersion (TextView) \"SELDETOSensorSW 1.4.2.165\"", info);
            Assert.Contains("infoManikinName (TextView) \"Low1\"", info);

            // right_button and then btnAccept open the compression session for several manikins.
            host.Execute("tap right_button");
            Assert.StartsWith("== MultimanikinCompressionActivity", host.Execute("tap btnAccept"));
        }

        [Fact]
        public void ASeventhManikinIsRefused()
        {
            // Names Max1 to Max7. The first six are connected and the seventh is picked
            // afterwards.
            var names = Enumerable.Range(1, 7).Select(i => "Max" + i).ToArray();
            Start(names);
            Connect("btnVentilationStart", names.Take(6).ToArray());

            var screen = host.Execute("pick lstAvailableManikins " + AvailableRow(host.Screen(), "Max7"));
            Assert.Contains("dialog_statement (TextView) \"TriedToConnectTooManyManikins\"", screen);
            // After a second the app still holds six devices, and Max7 is not in the connected
            // list.
            host.Execute("wait 1000");
            Assert.Equal(6, App.ConnectedDeviceCollections.Count);
            Assert.DoesNotContain("Max7", Connected(host.Screen()));
        }

        [Fact]
        public void AManikinNamed00IsNumberedAndReconnectsUnderItsNumber()
        {
            Start("00");
            Connect("connectedMannequin", "00");
            Assert.Contains("dialog_header (TextView) \"Congratulations\"", host.Screen());
            // From the congratulations dialog, right_button opens the number picker at 00. Picking
            // 7 and confirming renames the manikin to 07, and the simulation then reports that
            // name.
            Assert.Contains("numbers_pick (NumberPicker) 00", host.Execute("tap right_button"));
            host.Execute("pick numbers_pick 7");
            host.Execute("tap right_button");

            // The wait lasts until a device named 07 is connected and the overlay is gone.
            WaitUntil(() => App.ConnectedDeviceCollections.Values.Any(d => d.Device.Name == "07") && !host.Screen().Contains("overlay_textview"));
            Assert.Equal("07", SimulatedManikins.Get("00").Name);
            Assert.Contains("deviceName (TextView) \"07\"", Connected(host.Screen()));
        }

        [Fact]
        public void RemovingAManikinDisconnectsItAndLeavesTheOtherCountedOnTheToolbar()
        {
            Start("Stay1", "Go1");
            Connect("connectedMannequin", "Stay1", "Go1");

            host.Execute("tap removeManikin");
            // After the removal the app holds exactly one device, and it is Stay1.
            WaitUntil(() => App.ConnectedDeviceCollections.Count == 1 && !host.Screen().Contains("overlay_textview"));
            Assert.Equal("Stay1", App.ConnectedDeviceCollections.Values.Single().DeviceName);
            Assert.DoesNotContain("Go1", Connected(host.Screen()));

            // btnAccept returns to the main page, whose toolbar count shows the one manikin left.
            var screen = host.Execute("tap btnAccept");
            Assert.StartsWith("== MainActivity", screen);
            Assert.Contains("connectedNumber (TextView) \"1\"", screen);
        }

        [Fact]
        public void TheSingleConnectPageConnectsTheNearerOfTwoManikins()
        {
            // The number after each name sets how near it reads, and -45 counts as nearer than
            // -75, so the single connect page should take Near1.
            Start("Far1 -75", "Near1 -45");
            host.Execute("tap btnCompressionsStart");
            Assert.Contains("fragments: SingleConnectFragment", host.Execute("tap One manikin connection mode"));

            // START appears once the single connect page has connected a manikin.
            WaitUntil(() => host.Screen().Contains("ok_button (Button) \"START\""));
            Assert.Contains("manikinName (TextView) \"Near1\"", host.Screen());
            Assert.Equal("Near1", App.ConnectedDeviceCollections.Values.Single().DeviceName);
            // Switching to the page for several lists Near1 among the connected.
            Assert.Contains("deviceName (TextView) \"Near1\"", Connected(host.Execute("tap connectSeveralDevices")));
        }
    }
}
