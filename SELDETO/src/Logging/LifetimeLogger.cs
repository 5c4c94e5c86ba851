/*
 * Reads a device's serial number, firmware revision, lifetime statistics and generic sensor data,
 * and sends them through Log once per device for the life of the process. A lock guards two shared
 * sets. DevicesLogged records devices that were logged successfully. DevicesInProgress reserves a
 * device while its read runs, so a concurrent call for the same device returns false. The
 * reservation is released in finally on every path. DevicesLogged is updated only after both
 * events are sent, so a failed or service-less device is read again on a later call.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zalrevel.PCL.Bluetooth.BLE;
using Zalrevel.PCL.Common.EventHub.Events;
using Zalrevel.PCL.Common.Helpers;
using SELDETO.GenericSensor;
using SELDETO.LifetimeData;

namespace SELDETO.Logging
{
    public static class LifetimeLogger
    {
        /// <summary>
        /// Created on first use inside the lock, and read or changed only while DevicesLock is
        /// held.
        /// </summary>
        private static List<Guid> DevicesLogged;
        private static readonly object DevicesLock = new object();
        private static readonly HashSet<Guid> DevicesInProgress = new HashSet<Guid>();

        public static async Task<bool> ReadLifetimeDataAndLogToCloud(IDevice device)
        {
            var reserved = false;
            try
            {
                lock (DevicesLock)
                {
                    if (DevicesLogged == null) DevicesLogged = new List<Guid>();
                    // Both checks run under one lock, so two concurrent calls for the same ID
                    // cannot both pass. HashSet.Add returns false when the ID is already reserved.
                    if (DevicesLogged.Contains(device.ID) || !DevicesInProgress.Add(device.ID)) return false;
                    // Set only after the reservation succeeds, so finally never removes an entry
                    // that another call holds.
                    reserved = true;
                }
                Log.Debug("Sending logdata for " + device.Name, nameof(LifetimeLogger.ReadLifetimeDataAndLogToCloud));

                var logData = new Dictionary<string, string>();

                var baseDevice = new SeldetoDevice(device);
                var serialNumber = await baseDevice.ReadSerialNumberAsync();
                var firmwareRevisionString = await baseDevice.Device.GetFirmwareRevisionStringAsync();
                logData.Add("SerialNumber", serialNumber);
                logData.Add("FirmwareVersion", firmwareRevisionString);

                var lifetimeData = await LifetimeDataProvider.GetDeviceLifetimeData(device);

                // Returning false leaves the device out of DevicesLogged, and finally releases the
                // reservation, so a later call tries again.
                if (lifetimeData == null)
                {
                    Log.Debug("lifetimedatat server for " + device.Name + " was not present", nameof(LifetimeLogger.ReadLifetimeDataAndLogToCloud));
                    return false;
                }

                Log.Debug("=====STARTING LOGGING OF LIFETIME DATA======", nameof(LifetimeLogger.ReadLifetimeDataAndLogToCloud));
                foreach (var data in lifetimeData.GetDataToLog())
                {
                    logData.Add(data.Key, data.Value);
                    Log.Debug("Log key: " + data.Key + ". Log value: " + data.Value, nameof(LifetimeLogger.ReadLifetimeDataAndLogToCloud));
                }
                Log.Debug("=====ENDING LOGGING OF LIFETIME DATA======", nameof(LifetimeLogger.ReadLifetimeDataAndLogToCloud));

                var genericSensorData = await GenericSensorProvider.GetGenericSensorData(device);

                Log.Debug("=====STARTING LOGGING OF SENSOR DATA======", nameof(LifetimeLogger.ReadLifetimeDataAndLogToCloud));

                // A sensor key that repeats an earlier key is skipped, keeping the first value. A
                // plain Add would throw on the duplicate.
                foreach (var data in genericSensorData)
                {
                    foreach (var dataToLog in data.GetDataToLog())
                    {
                        if (logData.ContainsKey(dataToLog.Key) == false)
                        {
                            logData.Add(dataToLog.Key, dataToLog.Value);
                        }
                        Log.Debug("Log key: " + dataToLog.Key + ". Log value: " + dataToLog.Value, nameof(LifetimeLogger.ReadLifetimeDataAndLogToCloud));
                    }
                }

                Log.Debug("=====ENDING LOGGING OF SENSOR DATA======", nameof(LifetimeLogger.ReadLifetimeDataAndLogToCloud));
                Log.Info("LifetimeData", logData);

                // The name and manikin-type flags are added only after the LifetimeData event, so
                // they reach the ManikinConnectedEvent built next.
                logData.Add("Name", device.Name);
                logData.Add("IsLittleJunior", device.ManufacturerData.IsJuniorManikin.ToString());
                // True only for a little manikin that is not a junior one. For example,
                // IsLittleManikin true with IsJuniorManikin true gives "False".
                logData.Add("IsLittleAnne",
                    (device.ManufacturerData.IsLittleManikin && !device.ManufacturerData.IsJuniorManikin).ToString());
                logData.Add("IsResusci", device.ManufacturerData.IsResusciManikin.ToString());

                var manikinConnectedEvent = new ManikinConnectedEvent();
                manikinConnectedEvent.LoadDictionaryData(logData);
                Log.Info(manikinConnectedEvent);

                // Marking the device only here makes a device count as logged only after both
                // Log.Info calls succeed.
                lock (DevicesLock) DevicesLogged.Add(device.ID);
                return true;
            }
            catch (Exception e)
            {
                // Any exception, including one from a BLE read, is logged and reported as false,
                // and the device stays out of DevicesLogged.
                Log.Error("Failed to log lifetimedata", e, "LFDL01");
                return false;
            }
            finally
            {
                // Releases only a reservation this call made. The early return for an
                // already-logged or in-progress device leaves reserved false.
                if (reserved)
                {
                    lock (DevicesLock) DevicesInProgress.Remove(device.ID);
                }
            }
        }
    }
}
