/*
 * Contract for firmware-upgrade checks: set a device, optionally with a Country, and ask whether
 * an update exists, as a bool or an UpgradeStatus.
 */
using System.Threading.Tasks;
using Zalrevel.PCL.Bluetooth.BLE;

using SELDETO.PCL.DFU;

namespace SELDETO.Bluetooth.Firmware
{
    public interface IFirmwareUpgradeManager
    {
        void SetDevice(IDevice device);

        void SetDevice(IDevice device,
            Country country);

        Task<bool> IsUpdateAvailable();

        Task<UpgradeStatus> IsUpdateAvailable(Country country);
    }
}
