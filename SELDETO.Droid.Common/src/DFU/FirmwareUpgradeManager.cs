/*
 * Selects, installs and checks for newer firmware on a connected BLE device. SetDevice must run
 * before the update and availability methods, because it stores the device and country and builds
 * the FirmwareProvider that they all read. StartFirmwareUpdateAsync picks one of three paths: a
 * bootloader-mode device gets the BLE image, an invalid main CPU gets only the main-module image,
 * and otherwise the ManufacturerData flags choose the image set. Each install runs a new
 * NordicFirmwareUpdate controller whose returned device replaces _device and is then rediscovered
 * and re-authenticated, so every later step talks to the reconnected device. The availability
 * checks parse the installed revision string as a Version and compare it with the provider's
 * bundled versions.
 */
using Android.OS;
using Zalrevel.Droid.Common.DFU;
using Zalrevel.PCL.BLE;
using Zalrevel.PCL.BLE.DFU;
using Zalrevel.PCL.Bluetooth.BLE;
using Zalrevel.PCL.Common.Helpers;
using Plugin.CurrentActivity;
using SELDETO.DFU.Firmware.BleCharacteristics;
using SELDETO.PCL.DFU;
using SELDETO.PCL.Helpers;
using AppResources = SELDETOTranslation.AppResources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace SELDETO.Droid.Common.DFU
{
    public class FirmwareUpgradeManager : IDisposable, SELDETO.Bluetooth.Firmware.IFirmwareUpgradeManager
    {
        /// <summary>
        /// Replaced after every DFU run with the device returned by the controller, so it can
        /// differ from the instance given to SetDevice and can become null.
        /// </summary>
        private IDevice _device;
        /// <summary>
        /// Created in SetDevice from the device and FirmwareCountry, and used as the source of
        /// every firmware image and target version.
        /// </summary>
        private FirmwareProvider _firmwareProvider;

        public Guid DfuId { get; } = Guid.NewGuid();
        public string LatestFirmwareVersion { get; set; }
        public string ModuleName { get; set; }

        /// <summary>
        /// Holds only the most recently created controller, so Dispose releases that one alone.
        /// </summary>
        NordicFirmwareUpdate _nordicDfuController;
        Country _country;
        public Country FirmwareCountry
        {
            // Maps Country.None to Country.Other, so SetDevice(device, Country.None) builds the
            // provider for Country.Other, while Singapore passes through unchanged.
            get
            {
                if (_country != Country.None)
                    return _country;
                return Country.Other;
            }
        }
        public void SetDevice(IDevice device)
        {
            SetDevice(device, Country.Other);
        }
        public void SetDevice(IDevice device, Country country)
        {
            _device = device;
            _country = country;
            // The provider captures the country at this point, so calling SetDevice again is the
            // only way to change it.
            _firmwareProvider = new FirmwareProvider(device, FirmwareCountry);
        }

        /// <summary>
        /// Starts firmware upgrade on device
        /// </summary>
        /// <param name="progress">Progress of the process</param>
        public async Task<IDevice> StartFirmwareUpdateAsync(IProgress<Tuple<DfuState, DfuProgress>> progress)
        {
            // In bootloader mode only the BLE image is flashed, with isBootloaderMode true, and
            // progress is reported as step 0 of 1.
            if (_device.isBootloaderMode)
            {
                var firmware = _firmwareProvider.GetBleFirmware();
                StartedNewFirmwareUpdate?.Invoke(this, new UpdateInfo(1, 0, firmware.ReadableModuleName));
                await StartBleFirmwareUpdateAsync(progress, firmware, true);

                return _device;
            }

            // When the main CPU state is invalid, only the main module is reflashed over the CAN
            // path with isMainModuleCorrupt set, and all other modules are skipped.
            var isMainCpuCorrupt = await _device.isResusciMainCpuStateInvalid;
            if (isMainCpuCorrupt)
            {
                var mainCpu = _firmwareProvider.GetResusciMainCpufirmware();
                StartedNewFirmwareUpdate?.Invoke(this, new UpdateInfo(1, 0, mainCpu.ReadableModuleName));
                await StartCanFirmwareUpdateAsync(progress, mainCpu, true);

                return _device;
            }
            else
                await UpdateAllOldFirmwares(progress);

            // Returns the device as left by the last DFU step, which may be a new instance or
            // null.
            return _device;
        }

        async Task UpdateAllOldFirmwares(IProgress<Tuple<DfuState, DfuProgress>> progress)
        {
            // IsLittleManikin is checked before IsLittleBaby, and any device with neither flag is
            // treated as the multi-module family with several firmwares.
            if (_device.ManufacturerData.IsLittleManikin)
                await StartLittleAnneFirmwareUpdate(progress);
            else if (_device.ManufacturerData.IsLittleBaby)
                await StartLittleBabyFirmwareUpdate(progress);
            else
            {
                var firmwarestoupdate = await _firmwareProvider.GetResusciFirmwareUpdates();
                await StartResusciFirmwareUpdate(progress, firmwarestoupdate);
            }
        }
        Task DowngradeFirmwares(IProgress<Tuple<DfuState, DfuProgress>> progress)
        {
            // Reuses the sequential install path, but with the provider's downgrade list instead
            // of the update list.
            var firmwaresToDowngrade = _firmwareProvider.GetResusciAnneFirmwaresToDowngrade();
            return StartResusciFirmwareUpdate(progress, firmwaresToDowngrade);
        }
        /// <summary>
        /// Flashes modules strictly one after another in collection order, and UpdateInfo carries
        /// the total count and a zero-based index: three firmwares report 0, 1 and 2 of 3. Each
        /// step targets the device returned by the previous step.
        /// </summary>
        async Task StartResusciFirmwareUpdate(IProgress<Tuple<DfuState, DfuProgress>> progress, ICollection<DroidSeldetoFirmware> firmwares)
        {
            int index = 0;
            foreach (var firmware in firmwares)
            {
                StartedNewFirmwareUpdate?.Invoke(this, new UpdateInfo(firmwares.Count, index, firmware.ReadableModuleName));
                // Only a module named exactly "BLE" goes through BLE DFU; every other name takes
                // the CAN path, which first writes a supplemental control value.
                if (firmware.ReadableModuleName == "BLE")
                {
                    // LatestFirmwareVersion and ModuleName describe the module being flashed, so
                    // after the loop they hold the last one.
                    LatestFirmwareVersion = firmware.Version.ToString();
                    ModuleName = firmware.ReadableModuleName;
                    await StartBleFirmwareUpdateAsync(progress, firmware);
                }
                else
                {
                    LatestFirmwareVersion = firmware.Version.ToString();
                    ModuleName = firmware.ReadableModuleName;
                    await StartCanFirmwareUpdateAsync(progress, firmware);
                }
                index++;
            }
        }
        async Task StartLittleAnneFirmwareUpdate(IProgress<Tuple<DfuState, DfuProgress>> progress)
        {
            // Within the IsLittleManikin branch, the junior flag picks the junior image instead of
            // the default image.
            var firmware = _device.ManufacturerData.IsJuniorManikin ? _firmwareProvider.GetLittleJuniorFirmware() :
                        _firmwareProvider.GetLittleAnneFirmware();
            StartedNewFirmwareUpdate?.Invoke(this, new UpdateInfo(1, 0, firmware.ReadableModuleName));
            LatestFirmwareVersion = firmware.Version.ToString();
            ModuleName = firmware.ReadableModuleName;
            await StartBleFirmwareUpdateAsync(progress, firmware);
        }
        async Task StartLittleBabyFirmwareUpdate(IProgress<Tuple<DfuState, DfuProgress>> progress)
        {
            var firmware = _firmwareProvider.GetLittleBabyFirmware();
            StartedNewFirmwareUpdate?.Invoke(this, new UpdateInfo(1, 0, firmware.ReadableModuleName));
            LatestFirmwareVersion = firmware.Version.ToString();
            ModuleName = firmware.ReadableModuleName;
            await StartBleFirmwareUpdateAsync(progress, firmware);
        }

        /// <summary>
        /// Reads the serial number from the current device before the DFU starts. If the controller
        /// returns a device, its services are rediscovered and it is authenticated again before any
        /// further module is written.
        /// </summary>
        async Task StartBleFirmwareUpdateAsync(IProgress<Tuple<DfuState, DfuProgress>> progress, DroidSeldetoFirmware firmwareFile, bool isBootloaderMode = false)
        {
            _nordicDfuController = null;
            var serialNumber = await _device.GetSerialNumberAsync();
            _nordicDfuController = new NordicFirmwareUpdate(firmwareFile.ZipFile, _device, firmwareFile.ReadableModuleName, false, isBootloaderMode, false, serialNumber);
            Log.Info("Updating BLE Firmware ....");
            _device = await _nordicDfuController.StartNordicFirmwareUpdate(progress);
            if (_device != null)
            {
                await new SeldetoServiceHelper().FindAndAddServicesAndCharacteristicsAsync(_device);
                await new SeldetoDevice(_device).AuthenticateAsync();
            }
        }
        /// <summary>
        /// The CAN path first writes the module's selector to the DfuControl characteristic of the
        /// DfuSupplemental service, then runs DFU with the second flag set to true. First throws
        /// InvalidOperationException if the device lacks that service or characteristic.
        /// </summary>
        async Task<bool> StartCanFirmwareUpdateAsync(IProgress<Tuple<DfuState, DfuProgress>> progress, DroidSeldetoFirmware firmwareFile, bool isMainModuleCorrupt = false)
        {
            var notificationTask = new TaskCompletionSource<bool>();
            var supplementalService = _device.Services.First(service => service.ID.Equals(PCL.Common.SeldetoConstants.Service.DfuSupplemental));
            var dfuSupplementalControlCharacteritsic = supplementalService.Characteristics.First(characteristic => characteristic.ID.Equals(PCL.Common.SeldetoConstants.Characteristic.DfuSupplementalService.DfuControl));
            // Null for any ReadableModuleName other than AED, CPR, MAIN, POWER or RA.
            var supplementalControlData = GetModuleSupplementalServiceData(firmwareFile.ReadableModuleName);
            await dfuSupplementalControlCharacteritsic.WriteAsync(supplementalControlData);
            // Logs the first four bytes separated by spaces, matching the four-byte arrays in
            // ManikinModuleSupplementalServiceData.
            Log.Info("Writting_to_dfuSupplementalControlCharacteritsic", new Dictionary<string, string>() { { "Bytes", supplementalControlData[0] + " " + supplementalControlData[1] + " " + supplementalControlData[2] + " " + supplementalControlData[3] } });
            // Waits a fixed 3000 ms between the control write and the start of DFU.
            await Task.Delay(3000);
            _nordicDfuController = null;
            var serialNumber = await _device.GetSerialNumberAsync();
            _nordicDfuController = new NordicFirmwareUpdate(firmwareFile.ZipFile, _device, firmwareFile.ReadableModuleName, true, false, isMainModuleCorrupt, serialNumber);
            Log.Info("Updating Firmware ....");
            // Any exception from DFU, rediscovery or authentication is stored in the completion
            // source and rethrown by the await below. Otherwise the result is true, even when the
            // controller returns a null device.
            try
            {
                _device = await _nordicDfuController.StartNordicFirmwareUpdate(progress);
                if (_device != null)
                {
                    await new SeldetoServiceHelper().FindAndAddServicesAndCharacteristicsAsync(_device);
                    await new SeldetoDevice(_device).AuthenticateAsync();
                }
                notificationTask.SetResult(true);
            }
            catch (Exception exception)
            {
                notificationTask.TrySetException(exception);
            }
            var uploadsuccessfull = await notificationTask.Task;
            return uploadsuccessfull;
        }

        /// <summary>
        /// Uses a case-sensitive exact match and returns the shared static arrays themselves, so
        /// callers must not modify them.
        /// </summary>
        byte[] GetModuleSupplementalServiceData(string module)
        {
            switch (module)
            {
                case "AED":
                    return ManikinModuleSupplementalServiceData.AED;
                case "CPR":
                    return ManikinModuleSupplementalServiceData.CPR;
                case "MAIN":
                    return ManikinModuleSupplementalServiceData.Main;
                case "POWER":
                    return ManikinModuleSupplementalServiceData.Power;
                case "RA":
                    return ManikinModuleSupplementalServiceData.RA;

            }
            return null;
        }

        /// <summary>
        /// Throws if the revision string is not a valid Version. Returns true only when the bundled
        /// version is strictly newer: installed 1.2.0 against bundled 1.3.0 gives true, equal
        /// versions give false.
        /// </summary>
        async Task<bool> IsLittleBabyUpdateAvailable()
        {
            var version = await _device.GetFirmwareRevisionStringAsync();
            var currentversion = new Version(version);
            Log.Debug("Installed BLE firmware version: " + currentversion, nameof(IsLittleBabyUpdateAvailable));
            var littleBabyFirmware = _firmwareProvider.GetLittleBabyFirmware();
            Log.Debug("LittleBaby latest available firmware version: " + littleBabyFirmware, nameof(IsLittleBabyUpdateAvailable));
            if (littleBabyFirmware.Version > currentversion)
                return true;
            return false;
        }
        /// <summary>
        /// The first matching flag wins, in the order IsLittleBaby, IsResusciManikin,
        /// IsLittleManikin; a device with none of them gets false. Exceptions from the checks
        /// propagate to the caller.
        /// </summary>
        public async Task<bool> IsUpdateAvailable()
        {
            if (_device.ManufacturerData.IsLittleBaby)
            {
                var isLittleBabyUpdateAvailable = await IsLittleBabyUpdateAvailable();
                return isLittleBabyUpdateAvailable;
            }

            if (_device.ManufacturerData.IsResusciManikin)
            {
                var isResusciUpdateAvailable = await IsResusciUpdateAvailableAsync();
                return isResusciUpdateAvailable;
            }

            if (_device.ManufacturerData.IsLittleManikin)
            {
                var isLittleAnneUpdateAvailable = await IsLittleAnneUpdateAvailable();
                return isLittleAnneUpdateAvailable;
            }

            return false;
        }
        /// <summary>
        /// Exceptions are caught and logged, so a failed read yields the status as built so far,
        /// normally UpgradeAvailable false. The country is used only for non-junior devices flagged
        /// IsLittleManikin.
        /// </summary>
        public async Task<UpgradeStatus> IsUpdateAvailable(Country country)
        {
            UpgradeStatus status = new UpgradeStatus()
            {
                UpgradeAvailable = false
            };

            try
            {
                if (_device.ManufacturerData.IsLittleBaby)
                {
                    var isLittleBabyUpdateAvailable = await IsLittleBabyUpdateAvailable();
                    // This branch does not return, so the checks for the next flags still run.
                    if (isLittleBabyUpdateAvailable)
                    {
                        status.UpgradeAvailable = true;
                        status.UpgradeMessage = AppResources.Localization.UpdateAvailableForManikin;
                    }
                }

                if (_device.ManufacturerData.IsResusciManikin)
                {
                    var isResusciUpdateAvailable = await IsResusciUpdateAvailableAsync();
                    // Returns only when an update exists; otherwise it falls through to the
                    // IsLittleManikin check.
                    if (isResusciUpdateAvailable)
                    {
                        status.UpgradeAvailable = true;
                        status.UpgradeMessage = AppResources.Localization.UpdateAvailableForManikin;
                        return status;
                    }
                }

                if (_device.ManufacturerData.IsLittleManikin)
                {
                    if (_device.ManufacturerData.IsJuniorManikin)
                    {
                        var littlejuniorStatus = await IsLittleJuniorUpdateAvailable();
                        return littlejuniorStatus;
                    }
                    else
                    {
                        var isLittleAnneUpdateAvailable = await IsLittleAnneUpdateAvailable(country);
                        return isLittleAnneUpdateAvailable;
                    }
                }
            }
            catch (Zalrevel.PCL.BLE.Exceptions.BleReadException exc)
            {
                status.UpgradeAvailable = false;
                Log.Error("Error to check firmware update avialable", exc, "MAN00013", null);
            }
            catch (Exception exc)
            {
                Log.Error("Error to check firmware update avialable", exc, "MAN0001", null);
            }

            return status;
        }

        /// <summary>
        /// Only IsLittleBaby devices can require a forced update, and never while in bootloader
        /// mode. The installed version must be strictly below the minimum: 1.0.0 against a minimum
        /// of 1.1.0 gives true, equal gives false.
        /// </summary>
        public async Task<bool> IsForceUpdateRequired()
        {
            if(_device.isBootloaderMode)
            {
                return false;
            }
            switch(_device.ManufacturerData.DeviceType)
            {
                case BleConstants.DeviceType.LittleBaby:
                    var version = await _device.GetFirmwareRevisionStringAsync();
                    var currentversion = new Version(version);
                    var minForceUpdateFirmware = _firmwareProvider.GetLittleBabyMinForceUpdateFirmwareVersion();
                    if (currentversion < minForceUpdateFirmware)
                    {
                        // need to force update to min force update firmware
                        return true;
                    }
                    break;
                default:
                    break;
            }
            return false;
        }
        /// <summary>
        /// Boolean variant used by IsUpdateAvailable(); junior devices are compared with the junior
        /// image, all others with the default image.
        /// </summary>
        async Task<bool> IsLittleAnneUpdateAvailable()
        {
            var version = await _device.GetFirmwareRevisionStringAsync();
            var currentversion = new Version(version);
            Log.Info("Installed_BLE_firmware_version", new Dictionary<string, string>() { { "Version", currentversion.ToString() } });
            if (_device.ManufacturerData.IsJuniorManikin)
            {
                if (_firmwareProvider.GetLittleJuniorFirmware().Version > currentversion)
                    return true;
            }
            else if (_firmwareProvider.GetLittleAnneFirmware().Version > currentversion)
                return true;
            return false;
        }
        async Task<UpgradeStatus> IsLittleAnneUpdateAvailable(Country country)
        {
            var version = await _device.GetFirmwareRevisionStringAsync();
            var currentversion = new Version(version);
            var status = new UpgradeStatus()
            {
                UpgradeAvailable = false,
                InstalledVersion = currentversion
            };

            Log.Info("Installed_BLE_firmware_version", new Dictionary<string, string>() { { "Version", currentversion.ToString() } });

            // Always the default image's version, even when a Singapore-specific firmware is
            // installed.
            var latestFirmwareVersion = _firmwareProvider.GetLittleAnneFirmware().Version;

            var isSgSpecificFirmware = DroidSeldetoFirmware.IsSingaporeSpecificFirmware(currentversion, Zalrevel.PCL.Bluetooth.BLE.BleConstants.DeviceType.LittleAnne);
            {
                status.CountrySpecificFirmware = isSgSpecificFirmware;
                Log.Debug($"IS Update available:Version|Singapore Firmware: {currentversion}{isSgSpecificFirmware}" , nameof(IsLittleAnneUpdateAvailable));
            }

            // None compares versions only. Singapore offers the country firmware whenever the
            // installed one is not Singapore-specific, regardless of version, and offers nothing
            // when it already is. Other switches Singapore-specific firmware back to default, and
            // otherwise compares versions.
            switch (country)
            {
                case Country.None:
                    if (latestFirmwareVersion > currentversion)
                    {
                        status.UpgradeAvailable = true;
                        status.UpgradeMessage = AppResources.Localization.UpdateAvailableForManikin;
                    }
                    break;
                case Country.Singapore:
                    if (!isSgSpecificFirmware)
                    {
                        status.UpgradeAvailable = true;
                        status.UpgradeToCountryFirmware = true;
                        status.UpgradeMessage = AppResources.Localization.UprgradeFirmwareToSingapore;
                    }
                    break;
                case Country.Other:
                    if (isSgSpecificFirmware)
                    {
                        status.UpgradeAvailable = true;
                        status.UpgradeFromSpecificToDefaultFirmware = true;
                        status.UpgradeMessage = AppResources.Localization.UprgradeFirmwareToDefault;
                    }
                    else
                    {
                        if (latestFirmwareVersion > currentversion)
                        {
                            status.UpgradeAvailable = true;
                            status.UpgradeMessage = AppResources.Localization.UpdateAvailableForManikin;
                        }
                    }
                    break;
            }

            return status;
        }

        /// <summary>
        /// Compares versions only, with no country handling, and also records InstalledVersion.
        /// </summary>
        async Task<UpgradeStatus> IsLittleJuniorUpdateAvailable()
        {
            var version = await _device.GetFirmwareRevisionStringAsync();
            var currentversion = new Version(version);
            var status = new UpgradeStatus()
            {
                UpgradeAvailable = false,
                InstalledVersion = currentversion
            };
            if (_firmwareProvider.GetLittleJuniorFirmware().Version > currentversion)
            {
                status.UpgradeAvailable = true;
                status.UpgradeMessage = AppResources.Localization.UpdateAvailableForManikin;
            }
            return status;
        }

        /// <summary>
        /// Returns true at the first outdated item, checking the BLE firmware first and then each
        /// module's characteristics.
        /// </summary>
        async Task<bool> IsResusciUpdateAvailableAsync()
        {
            var firmwares = _firmwareProvider.GetFirmwares().ToList();
            var version = await _device.GetFirmwareRevisionStringAsync();
            var currentversion = new Version(version);

            Log.Info("Installed_BLE_firmware_version", new Dictionary<string, string>() { { "Version", currentversion.ToString() } });

            var blefirmware = _firmwareProvider.GetResusciBleFirmware();
            if (blefirmware.Version > currentversion)
                return true;

            var characteristics = await new ModuleInformationProvider().LoadCharacteristics(_device);

            foreach (var character in characteristics)
            {
                currentversion = character.ApplicationVersion == "-" ? new Version("0.0.0.0") : new Version(character.ApplicationVersion);
                Log.Info("Installed_CAN_module", new Dictionary<string, string>() { { "ModuleNodeId", character.ModuleNodeId }, { "Firmware_Version", character.ApplicationVersion } });
                foreach (var firmware in firmwares)
                {
                    if (character.ModuleNodeId == "128")
                    {
                        if (firmware.ModuleName == "main")
                        {
                            if (firmware.DeviceTypes.Any(supportedDeviceType => supportedDeviceType.Equals(BleConstants.DeviceType.AdultManikin)))
                            {
                                if (firmware.Version > currentversion)
                                    return true;
                            }
                        }
                    }
                    else if (firmware.ModuleName == character.ModuleApplicationId)
                    {
                        if (firmware.Version > currentversion)
                            return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Initialized with an empty handler, so raising the event works even with no subscribers.
        /// </summary>
        public event EventHandler<UpdateInfo> StartedNewFirmwareUpdate = delegate { };
        public void Dispose()
        {
            _nordicDfuController?.Dispose();
        }
    }
}
