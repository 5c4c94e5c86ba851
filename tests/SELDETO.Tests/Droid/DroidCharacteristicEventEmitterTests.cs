/*
 * Connects two test manikins with different addresses on one shared adapter and subscribes an
 * emitter for the first only. A notification from each manikin then shows that the emitter passes
 * on only its own device's notifications, so 22 from the second never lands in the list.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SELDETO.Droid.Bluetooth.LE;
using Zalrevel.Droid.BLE;
using Zalrevel.PCL.Bluetooth.BLE;
using Xunit;

namespace SELDETO.Tests.Droid
{
    public class DroidCharacteristicEventEmitterTests
    {
        [Fact]
        public async Task OnlyTheGivenManikinsNotificationsReachItsEmitter()
        {
            var adapter = new Adapter();
            var first = new TestManikin("AA:BB:CC:DD:EE:01").With(TestManikin.Service, TestManikin.Value, new byte[] { 0 });
            var second = new TestManikin("AA:BB:CC:DD:EE:02").With(TestManikin.Service, TestManikin.Value, new byte[] { 0 });
            var firstDevice = await first.ConnectAsync(adapter);
            // The second device object is not kept; it is connected so that both notifications go
            // through the same adapter.
            await second.ConnectAsync(adapter);
            var received = new List<byte>();
            new DroidCharacteristicEventEmitter(firstDevice, adapter).CharacteristicChanged += (s, e) => received.Add(e.Characteristic.Value[0]);

            first.Notify(TestManikin.Value, new byte[] { 11 });
            second.Notify(TestManikin.Value, new byte[] { 22 });

            Assert.Equal(new byte[] { 11 }, received);
        }
    }
}
