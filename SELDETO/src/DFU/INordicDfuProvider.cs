using Zalrevel.PCL.Bluetooth.BLE;
using System.Threading.Tasks;
using SELDETO.DFU.Firmware;

namespace SELDETO.DFU
{
    /// <summary>
    /// Provides Nordic Dfu Operation objects
    /// </summary>
    public interface INordicDfuProvider
    {
        /// <summary>
        /// Gets an operation object that is setup to see if the provided device needs repair
        /// </summary>
        /// <param name="device">The device to update</param>
        /// <param name="forcedSeldetoFirmware">Firmware to use instead of the default firmware file</param>
        /// <returns>An operation object that is ready to start via <see cref="Operation.RunDfu"/></returns>
        /// <exception cref="System.ArgumentException">If upgrade is not applicable</exception>
        Task<Operation> GetNordicDfu(IDevice device, ISeldetoFirmware forcedSeldetoFirmware = null);

        /// <summary>
        /// Determines if an upgrade of the device is allowed
        /// </summary>
        /// <param name="device">The device</param>
        /// <returns>True if upgrade is alowed</returns>
        Task<bool> AllowUpgradeOfDevice(IDevice device);

    }
}
