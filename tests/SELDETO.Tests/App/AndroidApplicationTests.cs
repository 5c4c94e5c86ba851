/*
 * Checks that the Android application finds, lists and removes connected manikins by device ID
 * when three are connected, and that removing one also drops that device's guidelines entry.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using SELDETO.Droid;
using SELDETO.Droid.Multimanikin;
using SELDETO.Tests.Droid;
using Xunit;

namespace SELDETO.Tests.App
{
    /// <summary>
    /// Tests in the same xUnit collection run one after another, never in parallel, so the shared
    /// Android host is not used by two of them at once.
    /// </summary>
    [Collection("Android host")]
    public class AndroidApplicationTests
    {
        [Fact]
        public async Task FindsListsAndRemovesEachManikinByItsDeviceAmongSeveral()
        {
            var app = (AndroidApplication)HostScreen.CreateApplication(typeof(AndroidApplication));
            var devices = new[] { await new TestManikin("AA:00:00:00:00:01").ConnectAsync(), await new TestManikin("AA:00:00:00:00:02").ConnectAsync(), await new TestManikin("AA:00:00:00:00:03").ConnectAsync() };
            // A fresh dictionary replaces whatever the application held, so the list checked below
            // holds just these three devices.
            app.ConnectedDeviceCollections = new ConcurrentDictionary<Guid, DeviceCollection>();
            foreach (var device in devices)
                app.ConnectedDeviceCollections[device.ID] = new DeviceCollection { Device = device };
            // Only the second device gets a guidelines entry, so its removal is the one that must
            // take the entry out.
            app.ManikinGuidelinesList[devices[1].ID] = null;

            Assert.Same(devices[1], app.ConnectedDeviceFromID(devices[1].ID).Device);
            Assert.Null(app.ConnectedDeviceFromID(Guid.NewGuid()));

            app.RemoveDisconnectedManikin(devices[1].ID);

            // Both sides are ordered by ID, so the order in which DeviceCollectionList returns the
            // collections does not matter.
            Assert.Equal(new[] { devices[0].ID, devices[2].ID }.OrderBy(id => id), app.DeviceCollectionList().Select(c => c.Device.ID).OrderBy(id => id));
            Assert.Null(app.ConnectedDeviceFromID(devices[1].ID));
            Assert.False(app.ManikinGuidelinesList.ContainsKey(devices[1].ID));
        }
    }
}
