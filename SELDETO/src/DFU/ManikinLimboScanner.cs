/*
 * Reports whether a Resusci manikin has a module left without working application firmware, using
 * module description characteristics read over Bluetooth. Other device types, a failed load and an
 * empty selection all count as not in limbo.
 */
using System;
using Zalrevel.PCL.Bluetooth.BLE;
using Zalrevel.PCL.Common.Helpers;
using SELDETO.DFU.Firmware.BleCharacteristics;
using System.Linq;
using System.Threading.Tasks;

namespace SELDETO.DFU {

    public static class ManikinLimboScanner {
        public static Task<bool> IsInLimbo(IDevice device) => IsInLimbo(device, null);

        /// <summary>
        /// The optional predicate narrows which modules are examined, so a caller can ask about one
        /// node only. A null entry, a blank application version or the no-value marker makes the
        /// result true.
        /// </summary>
        public static async Task<bool> IsInLimbo(IDevice device, Func<ModuleDescriptionCharacteristic,bool> predicate) {
            if (!device.ManufacturerData.IsResusciManikin) { return false; }

            var moduleDescriptions = await (new ModuleInformationProvider().LoadCharacteristics(device));
            if (moduleDescriptions == null) {
                Log.Debug($"{nameof(moduleDescriptions)} is null");
                return false;
            }

            var filteredModuleDescriptions = predicate == null ? moduleDescriptions : moduleDescriptions.Where(predicate);

            if (!filteredModuleDescriptions.Any()) {
                Log.Debug($"{nameof(filteredModuleDescriptions)} is empty");
                return false;
            }

            return filteredModuleDescriptions.Any(moduleDescriptionCharacteristic => moduleDescriptionCharacteristic == null || string.IsNullOrWhiteSpace(moduleDescriptionCharacteristic?.ApplicationVersion) || ModuleDescriptionCharacteristic.NoValueMarker.Equals(moduleDescriptionCharacteristic.ApplicationVersion));
        }
    }
}
