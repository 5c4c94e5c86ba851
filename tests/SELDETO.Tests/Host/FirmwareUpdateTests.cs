/*
 * Runs the firmware update on simulated manikins that report old firmware or bootloader mode,
 * using the shared connect helpers. It checks the dialogs on screen and the update outcomes the
 * app stored for Event Hub. Pick waits until a manikin is listed, then picks its row.
 * LoggedUpdates drains the stored event queue and keeps the success flag of each event that
 * carries DFU info.
 */
using System.Collections.Generic;
using System.Linq;
using JsonEvents.CPREvents.DataModel;
using SELDETO.Droid.Multimanikin;
using Xunit;
using Zalrevel.PCL.Common.JsonEventHub.EventQueu;

namespace SELDETO.Tests.Host
{
    // The firmware update as a person runs it from the connect pages, on simulated manikins that need one.
    public partial class ConnectTests
    {
        void Pick(string name)
        {
            WaitUntil(() => AvailableRow(host.Screen(), name) >= 0);
            host.Execute("pick lstAvailableManikins " + AvailableRow(host.Screen(), name));
        }

        // The results of the firmware updates the app logged for Event Hub, oldest first, as they wait in its queue (nothing listens here).
        static List<bool> LoggedUpdates()
        {
            var queue = LogStore.Read();
            var updates = new List<bool>();
            // Dequeues every stored event and skips those without DfuInfo, so the list holds only
            // update results, in queue order.
            while (queue.Count > 0)
                if (Event.FromJson(queue.Dequeue(null).Data).Data.DfuInfo is DfuInfo dfu) updates.Add(dfu.IsDfuSuccessful);
            return updates;
        }

        [Fact]
        public void AnOutdatedManikinIsUpdatedFromThePromptAndThenConnectsWithTheNewFirmware()
        {
            Start("Old1 1.4.0.1");
            host.Execute("tap btnVentilationStart");
            Pick("Old1");
            WaitUntil(() => host.Screen().Contains("dialog_header (TextView) \"Update\""));
            Assert.Contains("UpdateAvailableForManikin", host.Screen());

            // Accepting on right_button shows the Updating dialog at once.
            Assert.Contains("dialog_header (TextView) \"Updating\"", host.Execute("tap right_button"));
            WaitUntil(() => host.Screen().Contains("progressBar_progress (TextView) \"100 %\""));
            // After reaching 100 % the manikin has to be picked again before it connects.
            Pick("Old1");
            WaitUntil(() => App.ManikinGuidelinesList.Count == 1 && !host.Screen().Contains("overlay_textview"));

            Assert.DoesNotContain("dialog_header", host.Screen());
            // The info dialog shows the new version, and the last logged update succeeded.
            Assert.Contains("infoManikinVersion (TextView) \"SELDETOSensorSW 1.4.2.165\"", host.Execute("tap btnMultiDeviceInfo"));
            Assert.True(LoggedUpdates().Last());
        }

        [Fact]
        public void AManikinSwitchedOffDuringTheUpdateEndsInTheErrorDialog()
        {
            Start("Gone1 1.4.0.1");
            host.Execute("tap btnVentilationStart");
            Pick("Gone1");
            WaitUntil(() => host.Screen().Contains("right_button (Button) \"Update\""));
            host.Execute("tap right_button");
            // Waiting for 10 % makes sure the transfer is under way before the manikin goes off.
            WaitUntil(() => host.Screen().Contains("progressBar_progress (TextView) \"10 %\""));

            // Switched off mid-transfer, the update must end in error IT1002, with no manikin left
            // connected and a failed update logged.
            host.Execute("manikin off Gone1");
            WaitUntil(() => host.Screen().Contains("content_text (TextView) \"DFU DEVICE DISCONNECTED\""));
            Assert.Contains("dialog_header (TextView) \"Error: IT1002\"", host.Screen());
            Assert.DoesNotContain("Updating", host.Screen());
            Assert.DoesNotContain(App.ConnectedDeviceCollections.Values, d => d.ConnectionState == Theme.ConnectionState.CONNECTED);
            Assert.False(LoggedUpdates().Last());
        }

        [Fact]
        public void TheSingleConnectPageUpdatesAManikinInBootloaderModeWithoutAsking()
        {
            // In bootloader mode the manikin is listed as DfuTarg, and the single connect page
            // updates it without a prompt.
            Start("Boot1 bootloader");
            host.Execute("tap btnCompressionsStart");
            host.Execute("tap One manikin connection mode");
            WaitUntil(() => host.Screen().Contains("dialog_header (TextView) \"Updating\""));
            Assert.Contains("manikinName (TextView) \"DfuTarg\"", host.Screen());

            // After the update the app returns to the main page. Connecting again finds the
            // manikin under its own name, with no update offered.
            WaitUntil(() => host.Screen().StartsWith("== MainActivity"));
            host.Execute("tap connectedMannequin");
            WaitUntil(() => host.Screen().Contains("ok_button (Button)"));
            Assert.Contains("manikinName (TextView) \"Boot1\"", host.Screen());
            Assert.DoesNotContain("updateFirmware", host.Screen());
        }
    }
}
