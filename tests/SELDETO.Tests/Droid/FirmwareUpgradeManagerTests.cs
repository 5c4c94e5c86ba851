/*
 * Checks whether the upgrade manager offers an update by comparing the firmware revision a test
 * manikin reports with the bundled version for its device type. Each case connects a TestManikin
 * that carries only the firmware revision characteristic. It then sets the device type and
 * characteristics on the device by hand and asks the manager.
 */
using System.Text;
using System.Threading.Tasks;
using SELDETO.Droid.Common.DFU;
using SELDETO.PCL.DFU;
using Zalrevel.PCL.Bluetooth.BLE;
using Xunit;

namespace SELDETO.Tests.Droid
{
    public class FirmwareUpgradeManagerTests
    {
        // The bundled firmware is Little Anne 1.4.2.165 and Resusci BLE 1.9.3.110; this Resusci has no CAN modules.
        [Theory]
        [InlineData(BleConstants.DeviceType.LittleAnne, "1.4.2.100", true)]
        [InlineData(BleConstants.DeviceType.LittleAnne, "1.4.2.165", false)]
        [InlineData(BleConstants.DeviceType.AdultManikin, "1.4.0.86", true)]
        [InlineData(BleConstants.DeviceType.AdultManikin, "1.9.3.110", false)]
        public async Task UpdateIsOfferedOnlyWhenTheBundledFirmwareIsNewer(BleConstants.DeviceType type, string installed, bool expected)
        {
            var manikin = new TestManikin().With(BleConstants.Service.DeviceInformation, BleConstants.Characteristic.DeviceInformation.FirmwareRevisionString, Encoding.ASCII.GetBytes(installed));
            var device = await manikin.ConnectAsync();
            // The device type is set before SetDevice, and each case pairs it with an installed
            // version to compare against the firmware bundled for that type.
            device.ManufacturerData = new ManufacturerData { DeviceType = type };
            // The characteristics are copied from the discovered service by hand, since no
            // discovery helper runs in this test.
            device.Characteristics = (await device.GetServiceAsync(BleConstants.Service.DeviceInformation)).Characteristics;
            var manager = new FirmwareUpgradeManager();
            manager.SetDevice(device, Country.Other);

            var status = await manager.IsUpdateAvailable(Country.Other);

            Assert.Equal(expected, status.UpgradeAvailable);
        }
    }
}
