/*
 * Chooses firmware updates for Little-family manikins from a list of candidate packages.
 * NexValidFirmwares repeatedly asks NextValidFirmware for a package, excluding the ones already
 * picked, until none qualifies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zalrevel.PCL.BLE.DFU;
using Zalrevel.PCL.Bluetooth.BLE;
using Zalrevel.PCL.Common.Helpers;
using SELDETO.Helpers;

// ReSharper disable RedundantStringFormatCall

namespace SELDETO.DFU.Firmware.Parsers {
    public class LittleFirmwareParser : ISeldetoFirmwareParser {
        private readonly System.Version _lastNotUpdatableVersion = new System.Version("1.0.50");

        public async Task<ISeldetoFirmware> NextValidFirmware(IDevice device, IEnumerable<ISeldetoFirmware> availableFirmwares) {
            // Takes the first package that supports the device type, so the caller's ordering
            // decides which one counts as newest.
            var newestVersion = availableFirmwares.FirstOrDefault(x => x.DeviceTypes.Any(supportedDeviceType => supportedDeviceType.Equals(device.ManufacturerData.DeviceType)));
            // In DFU mode no version checks run, and the candidate is returned directly, even when
            // it is null.
            if (await DfuStateAsserter.DfuModeActive(device) == DfuOperationMode.DfuTarget) {
                return newestVersion;
            }

            var characteristicsHelper = new SeldetoCharacteristicsHelper(device.Characteristics);
            var currentVersion = new System.Version(await characteristicsHelper.GetFirmwareVersion());
            // Devices at or below 1.0.50 are never offered an update.
            if (currentVersion <= _lastNotUpdatableVersion) {
                Log.Debug("Current version is non-updatable");
                return null;
            }

            if (newestVersion == null) {
                return null;
            }


            // Classroom firmware gets the candidate even when it is not newer. Otherwise only a
            // strictly higher version qualifies.
            if (ClassroomFirmwareVersionHelper.IsClassroomFirmware(currentVersion))
                return newestVersion;

            return newestVersion.Version > currentVersion ? newestVersion : null;            
        }

        public async Task<List<ISeldetoFirmware>> NexValidFirmwares(IDevice device, IEnumerable<ISeldetoFirmware> availableFirmwares) {
            var firmwares = new List<ISeldetoFirmware>();

            ISeldetoFirmware nextValidfirmware;
            do {
                // Each pass reads the device state again and skips packages already chosen.
                nextValidfirmware = await NextValidFirmware(device, availableFirmwares.Except(firmwares));
                if (nextValidfirmware != null) {
                    firmwares.Add(nextValidfirmware);
                }
            } while (nextValidfirmware != null);

            return firmwares;
        }
    }
}
