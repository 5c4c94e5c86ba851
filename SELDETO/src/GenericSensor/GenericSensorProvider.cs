/*
 * Builds one GenericSensor for each instance of the generic sensor service found on a device. Each
 * service's Identification and CurrentRawRestingValue characteristics are read in order, using the
 * Default instances as parsing templates.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zalrevel.PCL.Bluetooth.BLE;
using Zalrevel.PCL.Common.Helpers;
using SELDETO.GenericSensor;
using SELDETO.PCL.Common;

namespace SELDETO.GenericSensor
{
    public class GenericSensorProvider : BaseCharacteristicsProvider
    {
        public static async Task<IEnumerable<GenericSensor>> GetGenericSensorData(IDevice device)
        {
            var ret = new List<GenericSensor>();
            {
                // An exception ends the loop. It is logged rather than rethrown, so sensors read
                // before the failure stay in the list and the rest are dropped.
                try {
                    foreach (var service in await device.GetServicesAsync(SeldetoConstants.Service.ZalrevelGenericSensor)) {
                        var identification = await GetCharacteristicData(service, Identification.Default);
                        var currentRawRestingValue = await GetCharacteristicData(service, CurrentRawRestingValue.Default);
                        ret.Add(new GenericSensor(identification, currentRawRestingValue));
                    }
                }
                catch (Exception ex) {
                    Log.Error("There was a problem getting the Generic Sensor Data ", ex, "LPB703");
                }
            }
            // The list is empty when the device has no such service or the first read fails.
            return ret;
        }
    }
}
