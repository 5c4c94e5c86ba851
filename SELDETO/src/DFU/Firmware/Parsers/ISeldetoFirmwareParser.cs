using SELDETO.DFU.Firmware;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zalrevel.PCL.Bluetooth.BLE;

namespace SELDETO.DFU.Firmware.Parsers
{
    public interface ISeldetoFirmwareParser
    {
        /// <summary>
        /// Looks for the next valid firmware that a device could be updated to. Will attempt to read modules if needed.
        /// </summary>
        /// <param name="device">Device</param>
        /// <param name="availableFirmwares">The available firmware files</param>
        /// <returns>Next valid firmware or null if none could be found</returns>
        Task<ISeldetoFirmware> NextValidFirmware(IDevice device, IEnumerable<ISeldetoFirmware> availableFirmwares);

        /// <summary>
        /// Gets the next valid firmware(s) given a device.
        /// </summary>
        /// <param name="device">Device to update</param>
        /// <param name="availableFirmwares">The firmware files all available to the parser</param>
        /// <returns>All next available updates</returns>
        Task<List<ISeldetoFirmware>> NexValidFirmwares(IDevice device, IEnumerable<ISeldetoFirmware> availableFirmwares);
    }
}
