/*
 * Collects a connected manikin's identity, firmware, lifetime counters and two calibration resting
 * values into a ManikinConnected event. It reads lifetime data and then generic sensor data from
 * the device over two awaited calls, and maps both into the event. Counters or resting values that
 * hold their type's all-ones maximum are reported as null rather than as numbers. Any exception
 * along the way is logged and turned into a null result.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Zalrevel.PCL.Bluetooth.BLE;
using Zalrevel.PCL.Common.Helpers;
using Zalrevel.PCL.Common.JsonEventHub;
using JsonEvents.CPREvents.DataModel;
using JsonEvents.CPREvents.Enums;
using SELDETO.GenericSensor;
using SELDETO.LifetimeData;
using SELDETO.PCL.JsonEventHub.JsonEventModels;

namespace SELDETO.PCL.JsonEventHub
{
    public static class ManikinConnectEvent
    {
        /// <summary>
        /// Returns null instead of throwing on any failure, including a failed device read or a
        /// null result from either provider, so callers must check for null before using the event.
        /// </summary>
        public static async Task<Event> GetManikinConnectedInfo(IDevice device, ManikinData manikinData)
        {
            try
            {
                int? lifetimeCurrentRawRestingValue2 = null;
                int? lifetimeCurrentRawRestingValue8 = null;

                // The two reads run one after the other, lifetime data first; the sensor read
                // starts only after the lifetime read completes.
                var lifeTimeData = await LifetimeDataProvider.GetDeviceLifetimeData(device);
                var genericSensorData = await GenericSensorProvider.GetGenericSensorData(device);

                // Sensors are picked by identification Id 2 and Id 8. If no sensor has that Id,
                // FirstOrDefault gives null, the ?. chain yields null, and the helper passes that
                // null through.
                lifetimeCurrentRawRestingValue2 = GetCurrentRawRestingValue(genericSensorData.FirstOrDefault(item => item.Identification.Id == Convert.ToUInt32(2))?.CurrentRawRestingValue.CurrentValue);
                lifetimeCurrentRawRestingValue8 = GetCurrentRawRestingValue(genericSensorData.FirstOrDefault(item => item.Identification.Id == Convert.ToUInt32(8))?.CurrentRawRestingValue.CurrentValue);

                var eventData = new Event(EventHubHandler.EventCommonProperties, EventType.ManikinConnected)
                {
                    Data =
                {
                    ManikinConnection = new ManikinConnection
                    {
                        ManikinConnectId = device.ConnectId.ToString(),
                        TimeToConnectInMs = manikinData.TimeToConnect
                    },
                    ManikinInfo = new ManikinInfo
                    {
                        ManikinName = device.DisplayName,
                        ManikinType = BleConstants.GetNameFromType(device.ManufacturerData.DeviceType),
                        ManikinMacAddress = device.Address,
                        ManikinSerialNumber = manikinData.DeviceSerialNumber,
                        Is15To2CompressionsModeSupported = manikinData.Supports15to2Compression,
                        BleFirmwareVersion = manikinData.FirmwareVersion
                    },
                    ManikinLifeTimeData = new ManikinLifeTimeData
                    {
                        TotalNumberOfCompressions = lifeTimeData.CprStatistics.CompressionsCounter != uint.MaxValue ? (int?)lifeTimeData.CprStatistics.CompressionsCounter : null,
                        TotalNumberOfVentilations = lifeTimeData.CprStatistics.VentilationsCounter != uint.MaxValue ? (int?)lifeTimeData.CprStatistics.VentilationsCounter : null,
                        NumberOfBatteryChanges = lifeTimeData.DisposableBatteryStatistics.BatteryChangeCounter != ushort.MaxValue ? (int?)lifeTimeData.DisposableBatteryStatistics.BatteryChangeCounter : null,
                        RunTimeBatteryMinutes = lifeTimeData.RunTimeStatistics.RuntimeBatteriesMinutes != uint.MaxValue ? (int?)lifeTimeData.RunTimeStatistics.RuntimeBatteriesMinutes : null,
                        NumberOfPowerOnEvents = lifeTimeData.RunTimeStatistics.PowerOnCounter != uint.MaxValue ? (int?)lifeTimeData.RunTimeStatistics.PowerOnCounter : null,
                        LifetimeCriticalBatteryCounter = lifeTimeData.DisposableBatteryStatistics.CriticalBatteryLevelCounter != ushort.MaxValue ? (int?)lifeTimeData.DisposableBatteryStatistics.CriticalBatteryLevelCounter : null,
                        RunTimePowerMinutes = lifeTimeData.RunTimeStatistics.RuntimeAdapterMinutes != uint.MaxValue ? (int?)lifeTimeData.RunTimeStatistics.RuntimeAdapterMinutes : null,
                        SkillguideButtonPressCount = lifeTimeData.SkillguideStatistics.ButtonPressCounter != uint.MaxValue ? (int?)lifeTimeData.SkillguideStatistics.ButtonPressCounter : null,
                        SkillguideRunTimeMinutes = lifeTimeData.SkillguideStatistics.RuntimeMinutes != uint.MaxValue ? (int?)lifeTimeData.SkillguideStatistics.RuntimeMinutes : null,
                    },
                    ManikinCalibrationData = new ManikinCalibrationData
                    {
                        LifetimeCurrentRawRestingValue2 = lifetimeCurrentRawRestingValue2,
                        LifetimeCurrentRawRestingValue8 = lifetimeCurrentRawRestingValue8
                    }
                }
                };
                return eventData;
            }
            catch (Exception e)
            {
                // The exception is logged and not rethrown, so the null return is the only signal
                // the caller gets.
                Log.Error("Error in GetManikinConnectedInfo", e, "UNEXP00108", null);
                return null;
            }
        }

        /// <summary>
        /// Maps a raw resting value to int?: null stays null, uint.MaxValue becomes null, and
        /// anything else goes through Convert.ToInt32, so 1500 gives 1500 while 4294967295 gives
        /// null. A value above int.MaxValue but below uint.MaxValue makes Convert.ToInt32 throw
        /// OverflowException, and the caller's catch turns that into a null event.
        /// </summary>
        private static int? GetCurrentRawRestingValue(uint? value)
        {
            int? currentRawRestingValue = null;
            if (value != null)
            {
                //None calibrated manikin will have 0xFFFFFFFF as default value. We need to make sure we convert it to null for eventhub logs
                if (value == uint.MaxValue)
                {
                    currentRawRestingValue = null;
                }
                else
                {
                    currentRawRestingValue = Convert.ToInt32(value);
                } 
            }
            return currentRawRestingValue;
        }
    }
}
