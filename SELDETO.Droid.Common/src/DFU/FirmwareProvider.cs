/*
 * Selects firmware images bundled as Android raw resources for a connected manikin, and finds
 * which ones are newer than what a Resusci manikin currently runs. The constructor fills a table
 * of firmware entries once, and every lookup goes through GetFirmwares over that fixed set.
 * Single-image lookups use First, so a missing match throws instead of returning null.
 * GetResusciFirmwareUpdates reads the installed BLE revision and each module's description from
 * the device, then compares versions through GetAvailableResusciCanFirmwares.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zalrevel.PCL.Bluetooth.BLE;
using Zalrevel.PCL.Common.Helpers;
using SELDETO.DFU.Firmware;
using SELDETO.PCL.DFU;
using BleCharacteristics = SELDETO.DFU.Firmware.BleCharacteristics;

namespace SELDETO.Droid.Common.DFU
{
    public class FirmwareProvider
    {
        /// <summary>
        /// Each value pairs a raw resource id with the firmware built from that same id, and the
        /// lookups read only Item2.
        /// </summary>
        private readonly Dictionary<string, Tuple<int, DroidSeldetoFirmware>> _firmwares;
        private readonly IDevice _device;
        private readonly Country _country;

        /// <summary>
        /// Sets Country.Other before filling the table, so a provider built without a country
        /// matches only Little Anne entries whose Country is Other.
        /// </summary>
        public FirmwareProvider(IDevice device)
        {
            _country = Country.Other;
            _firmwares = new Dictionary<string, Tuple<int, DroidSeldetoFirmware>>();
            _device = device;
            AddFirmwares();
        }

        public FirmwareProvider(IDevice device, Country country) :
            this(device)
        {
            _country = country;
        }

        /// <summary>
        /// This projection is re-enumerated on every call, and Dictionary does not promise an
        /// enumeration order, so the lookups depend on their filters and not on insertion order.
        /// </summary>
        public IEnumerable<DroidSeldetoFirmware> GetFirmwares()
        {
            return _firmwares.Select(x => x.Value.Item2);
        }

        public DroidSeldetoFirmware GetLittleBabyFirmware()
        {
            var firmwares = GetFirmwares();

            // Throws InvalidOperationException if no main-module entry lists LittleBaby among its
            // device types.
            var firmware = firmwares.First(firmware =>
                firmware.ModuleName.Equals(ManikinFirmwareFileModuleName.MAIN)
                && firmware.DeviceTypes.Any(supportedDeviceType => supportedDeviceType.Equals(BleConstants.DeviceType.LittleBaby)));

            return firmware;
        }

        /// <summary>
        /// new Version throws if the resource text is not a dotted version of two to four numeric
        /// parts, such as "1.2.3".
        /// </summary>
        public Version GetLittleBabyMinForceUpdateFirmwareVersion()
        {
            var minForceUpdateFirmwareVersion =
                new Version(Android.App.Application.Context.Resources.GetString(Resource.String.LittleBabyMinForceUpdateFirmwareVersion));

            return minForceUpdateFirmwareVersion;
        }

        public DroidSeldetoFirmware GetLittleAnneFirmware()
        {
            var firmwares = GetFirmwares();

            // Unlike the Little Baby and Little Junior getters, this also requires the entry's
            // Country to equal _country; if no entry exists for that country, First throws.
            var firmware = firmwares.First(firmware =>
                firmware.ModuleName.Equals(ManikinFirmwareFileModuleName.MAIN) &&
                firmware.DeviceTypes.Any(supportedDeviceType => supportedDeviceType.Equals(BleConstants.DeviceType.LittleAnne)) &&
                firmware.Country == _country);

            return firmware;
        }

        public DroidSeldetoFirmware GetLittleJuniorFirmware()
        {
            var firmwares = GetFirmwares();

            var firmware = firmwares.First(firmware =>
                firmware.ModuleName.Equals(ManikinFirmwareFileModuleName.MAIN)
                && firmware.DeviceTypes.Any(supportedDeviceType => supportedDeviceType.Equals(BleConstants.DeviceType.LittleJunior)));

            return firmware;
        }

        /// <summary>
        /// Uses the advertised manufacturer data to choose. Little manikins get Anne main firmware,
        /// or Junior firmware when the data marks a Junior. Little Baby gets its own main image.
        /// Anything else, including a device with no manufacturer data, gets the BLE module image.
        /// </summary>
        public DroidSeldetoFirmware GetBleFirmware()
        {
            if (_device.ManufacturerData != null && _device.ManufacturerData.IsLittleManikin)
            {
                if (!_device.ManufacturerData.IsJuniorManikin)
                    return GetLittleAnneFirmware();
                
                return GetLittleJuniorFirmware();
            }

            // This check runs only after the IsLittleManikin branch, so a device flagging both
            // gets Anne or Junior firmware.
            if (_device.ManufacturerData != null && _device.ManufacturerData.IsLittleBaby)
                return GetLittleBabyFirmware();
                
            var firmwares = GetFirmwares();

            var firmware = firmwares.First(firmware =>
                firmware.ModuleName.Equals(ManikinFirmwareFileModuleName.BLE));

            return firmware;
        }

        public DroidSeldetoFirmware GetResusciBleFirmware()
        {
            var firmwares = GetFirmwares();
            var firmware = firmwares.First(firmware => firmware.ModuleName.Equals(ManikinFirmwareFileModuleName.BLE));
            return firmware;
        }

        public DroidSeldetoFirmware GetResusciMainCpufirmware()
        {
            var firmwares = GetFirmwares();
            var firmware = firmwares.First(firmware =>
                firmware.ModuleName.Equals(ManikinFirmwareFileModuleName.MAIN) &&
                firmware.DeviceTypes.Any(
                    supportedDeviceType =>
                        supportedDeviceType.Equals(BleConstants.DeviceType.AdultManikin)));
            return firmware;
        }
        
        /// <summary>
        /// Builds a new list on each call, holding the five ResusciAnneFirmware members in the
        /// order BLE, AED, RA, Power, Main; neither the table nor the device is consulted.
        /// </summary>
        public List<DroidSeldetoFirmware> GetResusciAnneFirmwaresToDowngrade()
        {
            var downgradableFirmwares = new List<DroidSeldetoFirmware>();

            downgradableFirmwares.AddRange(new []
            {
                ResusciAnneFirmware.BLE,
                ResusciAnneFirmware.AED,
                ResusciAnneFirmware.RA,
                ResusciAnneFirmware.Power,
                ResusciAnneFirmware.Main
            });

            return downgradableFirmwares;
        }

        /// <summary>
        /// Returns an empty list unless the device has manufacturer data marking a Resusci manikin.
        /// Otherwise a newer BLE image comes first, then at most one image per reported module.
        /// </summary>
        public async Task<List<DroidSeldetoFirmware>> GetResusciFirmwareUpdates()
        {
            var newFirmwares = new List<DroidSeldetoFirmware>();

            if (_device.ManufacturerData != null && _device.ManufacturerData.IsResusciManikin)
            {
                var currentBleFirmware = await _device.GetFirmwareRevisionStringAsync();
                // new Version throws if the revision string is not dotted numeric text, which ends
                // the whole check.
                var currentBleVersion = new Version(currentBleFirmware);

                var firmwares = GetFirmwares().ToList();
                var newBleFirmware =
                    firmwares.FirstOrDefault(firmware => firmware.ModuleName.Equals(ManikinFirmwareFileModuleName.BLE));

                // Without a BLE entry, the comparison against null is false and nothing is added;
                // equal versions are skipped as well.
                if (newBleFirmware?.Version > currentBleVersion)
                    newFirmwares.Add(newBleFirmware);

                // ToList gives a mutable copy, so the main module can be moved to the end below.
                var modulesDescriptionCharacteristics = (await new BleCharacteristics.ModuleInformationProvider().LoadCharacteristics(_device)).ToList();

                // move the main firmware to end of the list, so the system don't update it until all can firmwares are updated to prevent the manikin main processor reboot
                var mainFirmware = modulesDescriptionCharacteristics.FirstOrDefault(x => x.ModuleNodeId.Equals(ManikinModuleServiceNodeId.MAIN));
                // When no main module is reported, the device's order is kept.
                if (mainFirmware != null)
                {
                    modulesDescriptionCharacteristics.Remove(mainFirmware);
                    modulesDescriptionCharacteristics.Add(mainFirmware);
                }

                Log.Debug("Total modules found: " + modulesDescriptionCharacteristics.Count());

                foreach (var resusciModule in modulesDescriptionCharacteristics)
                {
                    var newResusciModuleFirmware = GetAvailableResusciCanFirmwares(resusciModule, firmwares);

                    if (newResusciModuleFirmware != null)
                        newFirmwares.Add(newResusciModuleFirmware);
                }
            }

            return newFirmwares;
        }

        /// <summary>
        /// Dictionary.Add throws on a repeated key; the lookups ignore the keys and filter on each
        /// firmware's own properties.
        /// </summary>
        private void AddFirmwares()
        {
            _firmwares.Add("little_baby",
                GetTuple("fw_little_baby_main_0_65_1_103", Resource.Raw.fw_little_baby_main_0_65_1_103));

            _firmwares.Add("ble",
                GetTuple("fw_resusci_family_ble_1_9_3_110", Resource.Raw.fw_resusci_family_ble_1_9_3_110));

            _firmwares.Add("main",
                GetTuple("fw_resusci_family_main_1_12_0_151", Resource.Raw.fw_resusci_family_main_1_12_0_151));

            _firmwares.Add("4",
                GetTuple("fw_can_app_4_aedlink_1_2_1_24", Resource.Raw.fw_can_app_4_aedlink_1_2_1_24));

            _firmwares.Add("8",
                GetTuple("fw_can_app_8_cpr_1_0_0_14", Resource.Raw.fw_can_app_8_cpr_1_0_0_14));

            _firmwares.Add("23",
                GetTuple("fw_can_app_23_cprrainterface_1_2_0_21", Resource.Raw.fw_can_app_23_cprrainterface_1_2_0_21));

            _firmwares.Add("28",
                GetTuple("fw_can_app_28_resuscipower_1_2_0_27", Resource.Raw.fw_can_app_28_resuscipower_1_2_0_27));

            _firmwares.Add("little_junior",
                GetTuple("fw_little_junior_main_1_4_2_159", Resource.Raw.fw_little_junior_main_1_4_2_159));

            _firmwares.Add("little_anne",
                GetTuple("fw_little_anne_main_1_4_2_165", Resource.Raw.fw_little_anne_main_1_4_2_165));

            _firmwares.Add("little_anne_Singapore",
                GetTuple("fw_little_anne_main_6_4_2_177_DFU_singapore", Resource.Raw.fw_little_anne_main_6_4_2_177_DFU_singapore));
        }

        /// <summary>
        /// The raw id is stored as Item1 and also passed with the resource name to the firmware.
        /// </summary>
        private Tuple<int, DroidSeldetoFirmware> GetTuple(string name, int rawId)
        {
            return new Tuple<int, DroidSeldetoFirmware>(
                rawId,
                new DroidSeldetoFirmware(rawId, name));
        }

        /// <summary>
        /// Returns the first entry, in enumeration order, that matches the module and is strictly
        /// newer than its reported version, or null when none is.
        /// </summary>
        private DroidSeldetoFirmware GetAvailableResusciCanFirmwares(
            BleCharacteristics.ModuleDescriptionCharacteristic resusciModule,
            IEnumerable<ISeldetoFirmware> firmwares)
        {
            Log.Debug(
                $"Installed Module Node Id: {resusciModule.ModuleNodeId} firmware version: {resusciModule.ApplicationVersion}");

            var currentVersion = resusciModule.ApplicationVersion == "-"
                ? new Version("0.0.0.0")
                : new Version(resusciModule.ApplicationVersion);


            foreach (var seldetoFirmware in firmwares)
            {
                var firmware = (DroidSeldetoFirmware) seldetoFirmware;

                // Main cpu firmware has different appId for each device type, so it is matched by node id and supported device type.

                if (resusciModule.ModuleNodeId == ManikinModuleServiceNodeId.MAIN && seldetoFirmware.ModuleName == ManikinFirmwareFileModuleName.MAIN)
                    if (seldetoFirmware.DeviceTypes.Any(supportedDeviceType => supportedDeviceType.Equals(BleConstants.DeviceType.AdultManikin)) && seldetoFirmware.Version > currentVersion)
                        return firmware;

                // Any module, including a main module whose image did not qualify above, also
                // matches when its application id equals the firmware's module name, such as "28"
                // for POWER.
                if (resusciModule.ModuleApplicationId == seldetoFirmware.ModuleName)
                    if (seldetoFirmware.Version > currentVersion)
                        return firmware;
            }

            return null;
        }

    }
}
