/*
 * Reads a module description characteristic from each module information service a BLE device
 * exposes. LoadCharacteristics keeps the device services whose ID matches the module information
 * service. It then awaits the inherited GetCharacteristicData on each one in turn, passing
 * ModuleDescriptionCharacteristic.Default, and appends each result to an instance list that it
 * returns. The method does not clear that list, so a second call on the same instance returns the
 * earlier entries plus the new ones.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zalrevel.PCL.Bluetooth.BLE;
using Zalrevel.PCL.Common.Helpers;
using SELDETO.Guidelines;
using SELDETO.PCL.Common;

namespace SELDETO.DFU.Firmware.BleCharacteristics
{
    public class ModuleInformationProvider
        : BaseCharacteristicsProvider, ICharacteristicsProvider<IEnumerable<ModuleDescriptionCharacteristic>>
    {
        private readonly IList<ModuleDescriptionCharacteristic> _moduleInformationBaseCharacteristics =
            new List<ModuleDescriptionCharacteristic>();

        public async Task<IEnumerable<ModuleDescriptionCharacteristic>> LoadCharacteristics(IDevice device)
        {
            // Null when the device's Services is null; the Where is lazy, so the Count in the log
            // and the loop each run the filter.
            var moduleInformationServices =
                device.Services?.Where(x => x.ID.Equals(SeldetoConstants.Service.ModuleInformation));

            Log.Debug("ModuleInformationServices count: {0}", moduleInformationServices?.Count());

            if (moduleInformationServices == null)
            {
                return _moduleInformationBaseCharacteristics;
            }

            foreach (var moduleInformationService in moduleInformationServices)
            {
                Log.Debug("moduleInformationService.{0} starting read", moduleInformationService.ID);

                var moduleInformationBaseCharacteristic =
                    await GetCharacteristicData(
                        moduleInformationService,
                        ModuleDescriptionCharacteristic.Default);

                Log.Debug("moduleInformationService.{0} finished read", moduleInformationService.ID);

                _moduleInformationBaseCharacteristics.Add(moduleInformationBaseCharacteristic);
            }

            return _moduleInformationBaseCharacteristics;
        }
    }
}
