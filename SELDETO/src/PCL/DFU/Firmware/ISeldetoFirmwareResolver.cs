using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zalrevel.PCL.Bluetooth.BLE;
using SELDETO.DFU.Firmware;

namespace SELDETO.PCL.DFU.Firmware
{
    /// <summary>
    /// Resolves firmwares from embedded resources(or others in the future)
    /// </summary>
    public interface ISeldetoFirmwareResolver
    {
        /// <summary>
        /// Gets firmwares for a single device(can contain multiple mainboards, such as Resuci Baby)
        /// </summary>
        /// <param name="device">Device to get firmwares for</param>
        /// <returns>Firmwares</returns>
        Task<IEnumerable<ISeldetoFirmware>> GetFirmwares(IDevice device);

        /// <summary>
        /// Gets firmware via linq.expression, linq query on ISeldetoFirmware
        /// </summary>
        /// <param name="filter">Linq query on ISeldetoFirmware</param>
        /// <returns>Filtered list of firmwares</returns>
        IEnumerable<ISeldetoFirmware> GetFirmwares(Func<ISeldetoFirmware, bool> filter);

        /// <summary>
        /// Gets all available firmwares
        /// </summary>
        /// <returns>All firmwares</returns>
        IEnumerable<ISeldetoFirmware> GetFirmwares();

        /// <summary>
        /// Gets required firmwares(s) to downgrade manikin to previous minor side (1.1.x to 1.0.x)
        /// </summary>
        /// <param name="release">Type of relase to downgrade to</param>
        /// <returns>Firmware(s) required to downgrade device</returns>
        IEnumerable<ISeldetoFirmware> GetDowngradeFirmwares(VersionRelease release);
    }
}
