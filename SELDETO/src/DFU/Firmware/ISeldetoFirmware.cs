using Zalrevel.PCL.Bluetooth.BLE;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace SELDETO.DFU.Firmware
{
    public interface ISeldetoFirmware
    {
        /// <summary>
        /// Version of firmware
        /// </summary>
        Version Version { get; set; }

        /// <summary>
        /// What device types this firmware is for
        /// </summary>
        IEnumerable<BleConstants.DeviceType> DeviceTypes { get; set; }

        /// <summary>
        /// Module name
        /// </summary>
        string ModuleName { get; set; }

        /// <summary>
        /// Module Node Id
        /// </summary>
        string ModuleNodeId { get; set; }

        /// <summary>
        /// Module name in human readable form
        /// </summary>
        string ReadableModuleName { get; set; }

        /// <summary>
        /// If the module uses CAN to update or is updated via <see cref="INordicDfuProvider"/>
        /// </summary>
        bool IsCanModule { get; }

        string FileName { get; }
    }
}
