/*
 * Checks how a characteristic retries GATT requests that the test manikin refuses: a refused write
 * is retried and completes once it is accepted, and a read that is refused every time ends in
 * cancellation. CharacteristicOf connects a fresh TestManikin through a new adapter and returns
 * the characteristic for its one test value.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using Zalrevel.PCL.Bluetooth.BLE;
using Xunit;

namespace SELDETO.Tests.Droid
{
    public class CharacteristicTests
    {
        static async Task<ICharacteristic> CharacteristicOf(TestManikin manikin)
        {
            var service = await (await manikin.ConnectAsync()).GetServiceAsync(TestManikin.Service);
            return await service.GetCharacteristicAsync(TestManikin.Value);
        }

        [Fact]
        public async Task RefusedWriteIsRetriedAfterACacheRefreshAndCompletesWhenTheManikinConfirms()
        {
            var manikin = new TestManikin().With(TestManikin.Service, TestManikin.Value, new byte[] { 0 });
            var characteristic = await CharacteristicOf(manikin);
            // The first two write attempts are refused and the third is accepted; across those
            // retries exactly one cache refresh is expected.
            manikin.RefuseWrites = 2;

            var result = await characteristic.WriteAsync(new byte[] { 7, 8 });

            Assert.Equal(BleConstants.GattCallbackStatus.Success, result.Status);
            Assert.Equal(3, manikin.WriteAttempts);
            Assert.Equal(1, manikin.CacheRefreshes);
            Assert.Equal(new byte[] { 7, 8 }, manikin.Values[TestManikin.Value]);
        }

        [Fact]
        public async Task ReadCompletesWithTheManikinsValueAndIsCancelledWhenEveryAttemptIsRefused()
        {
            var manikin = new TestManikin().With(TestManikin.Service, TestManikin.Value, Encoding.ASCII.GetBytes("1.4.2.165"));
            var characteristic = await CharacteristicOf(manikin);

            Assert.Equal("1.4.2.165", (await characteristic.StartReadAsync()).Characteristic.StringValue);

            // The successful read above already counted one attempt. Resetting the count to 0 with
            // 4 refusals makes attempts 1 to 4 all refused, and the read must give up after
            // exactly those four.
            manikin.ReadAttempts = 0;
            manikin.RefuseReads = 4;
            await Assert.ThrowsAnyAsync<OperationCanceledException>(() => characteristic.StartReadAsync());
            Assert.Equal(4, manikin.ReadAttempts);
        }
    }
}
