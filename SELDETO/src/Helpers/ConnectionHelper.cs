/*
 * Decides whether a scanned BLE device may be connected to. The first overload accepts a device
 * named exactly "DfuTarg" outright. Otherwise it needs manufacturer data marked Seldeto-compatible
 * and a negative RSSI, and in the first 10 seconds the RSSI must also be strictly above the
 * decibel constraint. The second overload only needs manufacturer data and then leaves the
 * decision to the caller's predicate.
 */
using System;
using Zalrevel.PCL.Bluetooth.BLE;
using SELDETO.PCL.Common;

namespace SELDETO.Helpers
{
    public static class ConnectionHelper
    {
        /// <summary>
        /// Scan-time cutoff in seconds. Up to and including this value the decibel filter applies;
        /// after it, devices anywhere in range pass.
        /// </summary>
        private static int SCAN_WHOLE_ROOM_THRESHOLD_TIMEOUT = 10;

        public static bool AssertConnectionCriteriaForDevice(IDevice device, int secondsSinceStart, int decibelConstraint = SeldetoConstants.Connection.LowestDecibelBeforeConnectOnChest)
        {
            if ("DfuTarg".Equals(device.Name))
            {
                return true;
            }
            if (device.ManufacturerData == null)
            {
                return false;
            }
            if (device.ManufacturerData.IsSeldetoCompatibleDevice() == false)
            {
                return false;
            }
            // Example with a constraint of -60: at 5 seconds an RSSI of -70 is rejected, while at
            // 11 seconds the same device passes, because only the negative-RSSI check remains.
            if (secondsSinceStart <= SCAN_WHOLE_ROOM_THRESHOLD_TIMEOUT)
            {
                if (device.Rssi <= decibelConstraint)
                {
                    return false;
                }
            }

            // Zero or positive readings are rejected at any time, so only real negative dBm values
            // pass.
            if (device.Rssi >= 0)
            {
                return false;
            }

            return true;
        }

        public static bool AssertConnectionCriteriaForDevice(IDevice device, Func<IDevice,bool> predicate)
        {
            if (device.ManufacturerData == null)
            {
                return false;
            }

            return predicate.Invoke(device);
        }
    }
}
