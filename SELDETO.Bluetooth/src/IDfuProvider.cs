/*
 * Declares firmware update lookups for a device: Nordic DFU handles, the latest and current
 * firmware versions, and a check on whether a device may upgrade from its old version.
 */
using System;
using Zalrevel.PCL.Bluetooth.BLE;
using Zalrevel.PCL.BLE.DFU;

namespace SELDETO.Bluetooth
{
    public interface IDfuProvider
    {
        INordicDfu GetNordicDfu(IDevice device);
        INordicDfu GetOldNordicDfu(IDevice device);
        Version LatestFirmwareVersion();

        bool AllowUpgradeOfDevice(IDevice device, Version oldFirmwareVersion);


        Version GetCurrentFirmwareVersion(IDevice device);
    }
}
