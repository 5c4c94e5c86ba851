/*
 * Picks which firmware to install next on a Resusci manikin and pins each CAN package to a module
 * node. The order is fixed. The BLE package comes first, either in DFU mode or when it is newer
 * than the BLE revision. The main CPU package follows when no module reports a node id or the main
 * CPU is in limbo. After that comes the lowest-numbered CAN node whose application is older than
 * its package. NexValidFirmwares builds a whole plan by repeating this. TuneFirmwareToManikin maps
 * a given set onto the nodes and forces each install. Chosen packages are changed in place through
 * ModuleNodeId.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zalrevel.PCL.Bluetooth.BLE;
using Zalrevel.PCL.Common.Helpers;
using SELDETO.DFU.Firmware.BleCharacteristics;
using SELDETO.Helpers;
using static SELDETO.PCL.Common.SeldetoConstants;

// ReSharper disable RedundantStringFormatCall

namespace SELDETO.DFU.Firmware.Parsers {
    public class ResusciFirmwareParser : ISeldetoFirmwareParser {
        public async Task<ISeldetoFirmware> NextValidFirmware(IDevice device, IEnumerable<ISeldetoFirmware> availableFirmwares) {
            // Without manufacturer data the device is treated as an adult manikin.
            var deviceType = device.ManufacturerData?.DeviceType ?? BleConstants.DeviceType.AdultManikin;
            var resusciFirmwares = availableFirmwares.Where(x => x.DeviceTypes.Any(supportedDeviceType => supportedDeviceType.Equals(deviceType))).ToList();
            Log.Debug("Resusci firmware on device count: {0}", resusciFirmwares.Count);

            if (!resusciFirmwares.Any()) {
                return null;
            }

            if (await DfuStateAsserter.DfuModeActive(device) == Zalrevel.PCL.BLE.DFU.DfuOperationMode.DfuTarget) {
                // In DFU mode only the BLE package is considered.
                return resusciFirmwares.FirstOrDefault(f => f.ModuleName.Equals("ble"));
            }

            var parsedBleFirmware = await ParseBleFirmware(device, resusciFirmwares);
            if (parsedBleFirmware != null) {
                return parsedBleFirmware;
            }

            var moduleInformationProvider = new ModuleInformationProvider();
            var moduleDescriptionCharacteristics = await moduleInformationProvider.LoadCharacteristics(device);
            // Entries parsed from text with no comma keep a null node id and are dropped here.
            var moduleDescriptions = moduleDescriptionCharacteristics.Where(x => !string.IsNullOrWhiteSpace(x.ModuleNodeId));
            if (!moduleDescriptions.Any()) {
                return HandleMainCpuFwRequirements(resusciFirmwares);
            }

            // The predicate limits the limbo check to the node whose id equals CAN.MainCpu, so
            // only that node's application version decides it.
            if (await ManikinLimboScanner.IsInLimbo(device, x => x.ModuleNodeId.Equals(CAN.MainCpu))) {
                Log.Info("dfu_upgrade.resusci_main_cpu_in_limbo", new Dictionary<string,string>() {
                    {"device_Id", device.ID.ToString() }
                });
                return HandleMainCpuFwRequirements(resusciFirmwares);
            }

            Log.Debug("Found {0} moduleDescriptions", moduleDescriptions.Count());
            // Node ids are compared as integers, so node 8 is handled before node 23, not after it
            // as a text sort would place it.
            foreach (var moduleDescription in moduleDescriptions.OrderBy(x => int.TryParse(x.ModuleNodeId, out var intNodeId) ? intNodeId : int.MaxValue)) {
                var canFirmware = HandleCanFirmwareRequirements(moduleDescription, resusciFirmwares);
                if (canFirmware != null) {
                    return canFirmware;
                }
            }

            return null;
        }

        private ISeldetoFirmware HandleMainCpuFwRequirements(IEnumerable<ISeldetoFirmware> resusciFirmwares) {
            // The first main package wins and is stamped with node 128 before it is returned. The
            // result is null when the set has no main package.
            if (resusciFirmwares.Any(x => "main".Equals(x?.ModuleName))) {
                var mainFw = resusciFirmwares.FirstOrDefault(x => x.ModuleName.Equals("main"));
                mainFw.ModuleNodeId = "128";
                return mainFw;
            }

            return null;
        }

        private static async Task<ISeldetoFirmware> ParseBleFirmware(IDevice device, IEnumerable<ISeldetoFirmware> resusciFirmwares) {
            try {
                var bleUpgrade = resusciFirmwares.FirstOrDefault(x => x.ModuleName.Equals("ble"));
                if (bleUpgrade != null) {
                    // Reads the Firmware Revision String from the standard Device Information
                    // service to learn the BLE firmware version.
                    var bleFirmwareCharacteristic =
                        await (await (await device.GetServiceAsync(BleConstants.Service.DeviceInformation)).GetCharacteristicAsync(
                            BleConstants.Characteristic.DeviceInformation.FirmwareRevisionString))?.StartReadAsync();

                    if (!string.IsNullOrWhiteSpace(bleFirmwareCharacteristic?.Characteristic?.StringValue) &&
                        bleUpgrade.Version > new System.Version(bleFirmwareCharacteristic.Characteristic.StringValue)) {
                        return bleUpgrade;
                    }
                }
            }
            catch (System.Exception ex) {
                // Any read or parse failure is logged and treated as no BLE update, so selection
                // falls through to the modules.
                Log.Error($"There was a problem Parseing Ble Firmware {device?.ToString()}", ex, "PBF701");

            }

            return null;
        }

        public async Task<List<ISeldetoFirmware>> NexValidFirmwares(IDevice device, IEnumerable<ISeldetoFirmware> availableFirmwares) {
            var firmwares = new List<ISeldetoFirmware>();

            ISeldetoFirmware nextValidfirmware;
            do {
                // Each pass excludes packages already chosen, so the loop ends once no remaining
                // package qualifies. Every pass queries the device again.
                nextValidfirmware = await NextValidFirmware(device, availableFirmwares.Except(firmwares));
                if (nextValidfirmware != null) {
                    firmwares.Add(nextValidfirmware);
                }
            } while (nextValidfirmware != null);

            return firmwares;
        }

        public async Task<IEnumerable<ISeldetoFirmware>> TuneFirmwareToManikin(IDevice device, IEnumerable<ISeldetoFirmware> firmwareCollection) {
            var tunedFwCollection = new List<ISeldetoFirmware>();

            var infoProvider = new ModuleInformationProvider();
            var moduleDescriptionCharacteristics = (await infoProvider.LoadCharacteristics(device)).Where(x => !string.IsNullOrWhiteSpace(x.ModuleNodeId));

            foreach (var item in firmwareCollection) {
                // Non-CAN packages, such as BLE, pass through unchanged.
                if (!item.IsCanModule) {
                    tunedFwCollection.Add(item);
                }
                else if (moduleDescriptionCharacteristics != null) {
                    var fwModuleName = item.ModuleName;
                    // The main package always targets node 128. When that node reports a
                    // description, the forced handler still returns the package even if it is not
                    // newer.
                    if ("main".Equals(fwModuleName)) {
                        // Main should always be on 128!
                        var moduleCharacteristic = moduleDescriptionCharacteristics.FirstOrDefault(x => int.TryParse(x.ModuleNodeId, out var intNodeId) && intNodeId == 128);

                        if (moduleCharacteristic == null) {
                            // If uninitialized in manikin memory
                            item.ModuleNodeId = "128";
                            tunedFwCollection.Add(item);
                        }
                        else {
                            // Only the first main package in the set is passed, so any further
                            // main packages are ignored.
                            tunedFwCollection.Add(HandleCanFirmwareRequirements(moduleCharacteristic, new List<ISeldetoFirmware>() { firmwareCollection.FirstOrDefault(u => "main".Equals(u.ModuleName)) }, isForced: true));
                        }

                        continue;
                    }

                    // Other CAN packages go to the first node below 128 whose application id
                    // equals the package's module name. Packages that match no node are left out
                    // of the result.
                    var module =
                        moduleDescriptionCharacteristics.FirstOrDefault(x => int.TryParse(x.ModuleNodeId, out var intNodeId) && intNodeId < 128 &&
                                                                 fwModuleName.Equals(x.ModuleApplicationId));
                    if (module != null) {
                        tunedFwCollection.Add(HandleCanFirmwareRequirements(module, new List<ISeldetoFirmware>() { firmwareCollection.FirstOrDefault(u => u.ModuleName.Equals(module.ModuleApplicationId)) }, isForced: true));
                    }
                }
            }

            return tunedFwCollection;
        }

        /// <summary>
        /// Handles determination of the correct Firmware for a given Node/ModuleDescription (except for main (128) node).
        /// The correct firmware is found as follows:
        /// 1. If the manikin has uninitialized ModuleDescription (-,-,-,...), then the appropriate firmware (If any) is determined using the Firmware filename.
        /// 2. If the manikin has an initialized ModuleDescription, then the fw filename with the same node,type,id is used to determine the necessary Firmware (If any)
        /// </summary>
        /// <param name="moduleDescription">The firmware on the target manikin.</param>
        /// <param name="firmareCollection">The list of available Firmware(s)</param>
        /// <param name="isForced"></param>
        /// <returns>The correct <see cref="ISeldetoFirmware" />, or null if no Firmware should be installed on target node.</returns>
        private ISeldetoFirmware HandleCanFirmwareRequirements(ModuleDescriptionCharacteristic moduleDescription, IEnumerable<ISeldetoFirmware> firmareCollection, bool isForced = false) {
            Log.Debug($"Asserting values for ModuleApplicationId {moduleDescription?.ModuleApplicationId}, ModuleNodeId {moduleDescription?.ModuleNodeId}");
            var nodeId = moduleDescription?.ModuleNodeId;
            if (string.IsNullOrWhiteSpace(nodeId)) {
                Log.Debug("Not implemented module info service.");
                return null;
            }

            // A version counts as installed only when it is longer than two characters, so the
            // single-character marker means nothing is installed. A value with a trailing dot,
            // such as 5., was already padded to 5.0.
            var hasExisitingVersion = !string.IsNullOrEmpty(moduleDescription.ApplicationVersion) && !(moduleDescription.ApplicationVersion?.Length <= 2);
            System.Version foundVersion = null;
            if (hasExisitingVersion) {
                foundVersion = new System.Version(moduleDescription.ApplicationVersion.Equals(ModuleDescriptionCharacteristic.NoValueMarker) ? "0" : moduleDescription.ApplicationVersion);
            }

            if (!nodeId.Equals("128")) {
                // Matching relies on the package's module name token equalling the node's
                // application id text exactly.
                var fw = firmareCollection.FirstOrDefault(x => x.ModuleName.Equals(moduleDescription.ModuleApplicationId));

                // forced is used when flashing after DFU to main node
                if (isForced) {
                    fw.ModuleNodeId = nodeId;
                    return fw;
                }

                // ReSharper disable once UseInversedBooleanExpression (This simplifies reasoning)
                if (fw == null || (hasExisitingVersion && fw?.Version <= foundVersion)) {
                    return null;
                }

                fw.ModuleNodeId = nodeId;
                return fw;
            }

            var mainFw = HandleMainCpuFwRequirements(firmareCollection);
            // Node 128 uses the main package, and the version check is skipped when forced.
            if (mainFw == null || (hasExisitingVersion && mainFw?.Version <= foundVersion && !isForced)) {
                return null;
            }

            return mainFw;
        }
    }
}
