/*
 * Reads firmware versions out of DFU file names and decides whether a device's firmware may be
 * upgraded. Only the Little Anne and Little Junior types can upgrade, and only from a version
 * above a fixed limit to a newer one.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Zalrevel.PCL.Bluetooth.BLE;
using Zalrevel.PCL.Common.Helpers;

namespace SELDETO.PCL.Firmware
{
    public static class FirmwareVersionHelper
    {
        static Version _lastNotUpdatableVersion = new Version("1.0.50");

        public static Version GetVersionFromDfuFileName(string fileName)
        {
            try
            {
                var fwv = Regex
                       .Replace(fileName, @"[^0-9]", " ")
                       .Split(' ')
                       .Where(n => !string.IsNullOrWhiteSpace(n))
                       .Select(n => int.Parse(n))
                       .ToArray();

                return new Version(fwv[0], fwv[1], fwv[2], fwv[3]);
            }
            catch (Exception e)
            {
                // A null name, fewer than four digit groups or a digit run too large for int all
                // end up here, are logged and are rethrown as ArgumentOutOfRangeException.
                var message = "Could not find fw-version from:" + fileName;
                Log.Error(message, e, "FWV0001", null);
                throw new ArgumentOutOfRangeException(message, e);
            }
        }

        public static bool UpdateIsPossible(BleConstants.DeviceType deviceType, Version currentFirmware, Version newFirmware)
        {
            if (currentFirmware == null)
            {
                return false;
            }

            switch (deviceType)
            {
                case BleConstants.DeviceType.LittleAnne:
                case BleConstants.DeviceType.LittleJunior:
                    if (currentFirmware <= _lastNotUpdatableVersion)
                    {
                        return false;
                    }

                    return currentFirmware < newFirmware;

                default:
                    return false;
            }
        }

    }
}
