/*
 * Holds the outcome of a firmware upgrade check: the installed version, flags for which kind of
 * upgrade applies, and a message.
 */
using System;

namespace SELDETO.PCL.DFU
{
    public class UpgradeStatus
    {
        public Version InstalledVersion { get; set; }
        public bool CountrySpecificFirmware { get; set; }

        public bool UpgradeAvailable { get; set; }
        public bool UpgradeToCountryFirmware { get; set; }

        public bool UpgradeFromSpecificToDefaultFirmware { get; set; }
        /// <summary>
        /// True only for a plain upgrade. For example, UpgradeAvailable true with
        /// UpgradeToCountryFirmware true gives false.
        /// </summary>
        public bool UpgradeDefaultFirmware => UpgradeAvailable && !UpgradeFromSpecificToDefaultFirmware && !UpgradeToCountryFirmware;

        public string UpgradeMessage { get; set; }
    }
}
