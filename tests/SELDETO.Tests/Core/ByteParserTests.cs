/*
 * Checks the byte parsers on hand-built characteristic values: multi-byte fields read
 * little-endian, the position of the wave depth, the two units for ventilation volume, and how one
 * manikin type's battery level maps to High or Low.
 */
using System.Threading.Tasks;
using SELDETO.PCL.Common;
using Xunit;
using Zalrevel.PCL.Bluetooth.BLE;

namespace SELDETO.Tests.Core
{
    public class ByteParserTests
    {
        [Fact]
        public void CompressionCompleteEventFieldsAreReadLittleEndian()
        {
            // Read little-endian, 0x10 0x27 is 0x2710 = 10000 for the start time, 0xC8 0x00 is 200
            // for time to peak, and 0x58 0x02 is 0x0258 = 600 for time to stop. The single bytes
            // 0x37 = 55 and 0x6E = 110 are the depth and the rate, 0x01 gives incomplete release
            // true, and the last 0 is the hand position.
            byte[] value = { 0x10, 0x27, 0x00, 0x00, 0xC8, 0x00, 0x37, 0x58, 0x02, 0x6E, 0x01, 0x00 };

            Assert.Equal(10000, ByteParser.CompressionCompletedEvent.GetStartTime(value));
            Assert.Equal(200, ByteParser.CompressionCompletedEvent.GetTimeToPeakField(value));
            Assert.Equal(55, ByteParser.CompressionCompletedEvent.GetMaxDepth(value));
            Assert.Equal(600, ByteParser.CompressionCompletedEvent.GetTimeToStopField(value));
            Assert.Equal(110, ByteParser.CompressionCompletedEvent.GetRate(value));
            Assert.True(ByteParser.CompressionCompletedEvent.GetIncompleteRelease(value));
            Assert.Equal(0, ByteParser.CompressionCompletedEvent.GetHandPosition(value));
        }

        [Fact]
        public void CompressionWaveDepthIsTheFifthByte()
        {
            Assert.Equal(42, ByteParser.CompressionWave.GetWaveDepth(new byte[] { 1, 2, 3, 4, 42 }));
        }

        [Fact]
        public void VentilationVolumeIsInFiveMlUnitsUnlessTheOneMlCharacteristicSentIt()
        {
            // Read little-endian, bytes 6 and 7 (0xF4 0x01) are 0x01F4 = 500, which is the 1 ml
            // reading. The five-ml readings take only 0xF4 = 244, giving 1220, and that is also
            // what comes back when no characteristic is named.
            byte[] value = { 0, 0, 0, 0, 0, 0, 0xF4, 0x01 };

            Assert.Equal(0xF4 * 5, ByteParser.VentilationCompletedEvent.GetVolume(value));
            Assert.Equal(0xF4 * 5, ByteParser.VentilationCompletedEvent.GetVolume(value, SeldetoConstants.Characteristic.VentilationService.VentilationCompleteEvent));
            Assert.Equal(500, ByteParser.VentilationCompletedEvent.GetVolume(value, SeldetoConstants.Characteristic.VentilationService.VentilationCompleteEvent1Ml));
        }

        [Fact]
        public async Task ABatteryReportedInLevelsFromZeroToFifteenIsLowOnlyNearEmpty()
        {
            var device = await new Droid.TestManikin().ConnectAsync();
            device.ManufacturerData = new ManufacturerData { DeviceType = BleConstants.DeviceType.KWcpr };

            // For a KWcpr device, a full level of 15 reads as High and a level of 1 reads as Low.
            Assert.Equal(BleConstants.BatteryLevel.High, ByteParser.BatteryService.GetBatteryStatus(device, new byte[] { 15 }));
            Assert.Equal(BleConstants.BatteryLevel.Low, ByteParser.BatteryService.GetBatteryStatus(device, new byte[] { 1 }));
        }
    }
}
