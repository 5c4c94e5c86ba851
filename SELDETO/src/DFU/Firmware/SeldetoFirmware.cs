/*
 * Parses a firmware package file name into its version, target device types, module name, readable
 * module label, a relative update time and a CAN flag. The name is split on underscores, and the
 * token positions depend on the second token: little, resusci or can. The constructor runs the
 * parsers in turn. Any failure, such as a missing token or a non-numeric version part, is logged
 * and rethrown as ArgumentOutOfRangeException with the original exception as inner exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalrevel.PCL.Bluetooth.BLE;

namespace SELDETO.DFU.Firmware
{
    public class SeldetoFirmware : ISeldetoFirmware
    {
        protected static readonly System.Version SingaporeFirmwareVersion = new System.Version("6.4.2.177");
        
        public SeldetoFirmware(string fileName)
        {
            try
            {
                // Any name containing .zip loses its last four characters, so the extension is
                // expected at the end.
                if (fileName.Contains(".zip")) fileName = fileName.Substring(0, fileName.Length - 4);
                // Example: x_resusci_anne_ble_1_2_3_4 gives tokens [1]=resusci, [2]=anne and
                // [3]=ble, and version 1.2.3.4.
                var valuesList = fileName.Split('_').ToList();
                Version = ParseVersion(valuesList);
                DeviceTypes = ParseDeviceCompatability(valuesList);
                ModuleName = parseModuleName(valuesList);
                ReadableModuleName = ConvertModuleNameToReadable(ModuleName);
                ModuleUpdatetime = GetModuleFirmwareUpdateTime(ReadableModuleName);
                // CAN modules are those whose second token is can, plus the resusci main package.
                // This flag decides whether the Resusci parser maps the file to a CAN node.
                if (valuesList[1].Equals("can") || (valuesList.Contains("resusci") && valuesList.Contains("main")))
                    IsCanModule = true;
                FileName = fileName;
            }
            catch (Exception ex)
            {
                var message = "Could not find fw-version from:" + fileName;
                Zalrevel.PCL.Common.Helpers.Log.Error(message,ex,"FWV0001");
                throw new ArgumentOutOfRangeException(message, ex);
            }
        }

        public string FileName { get; }

        public System.Version Version { get; set; }

        public IEnumerable<BleConstants.DeviceType> DeviceTypes { get; set; }

        public string ModuleName { get; set; }

        /// <summary>
        /// The constructor leaves this unset. The Resusci parser stamps the target CAN node id here
        /// when it chooses this firmware.
        /// </summary>
        public string ModuleNodeId { get; set; }

        public bool IsCanModule { get; }

        public string ReadableModuleName { get; set; }

        /// <summary>
        /// This comes from the readable name, so a module name outside the known set gives 0.
        /// </summary>
        public int ModuleUpdatetime { get; }

        public override string ToString()
        {
            return FileName;
        }

        private System.Version ParseVersion(List<string> splitValues)
        {
            // A can name carries an extra token before the version, which moves its four parts
            // from tokens 4-7 to 5-8. Example: x_can_y_8_z_1_0_2_5 gives 1.0.2.5.
            return splitValues[1].Equals("can") ? new System.Version(Convert.ToInt32(splitValues[5]), Convert.ToInt32(splitValues[6]), Convert.ToInt32(splitValues[7]), Convert.ToInt32(splitValues[8])) : new System.Version(Convert.ToInt32(splitValues[4]), Convert.ToInt32(splitValues[5]), Convert.ToInt32(splitValues[6]), Convert.ToInt32(splitValues[7]));
        }

        private string parseModuleName(List<string> splitValues)
        {
            // The name is lowercased, so later comparisons against ble, main or a node's
            // application id ignore the casing used in the file name.
            return splitValues[3].ToLower();
        }

        private string ConvertModuleNameToReadable(string moduleName)
        {
            // Labels the known module names; anything else, including unrecognised numeric ids,
            // becomes Unknown.
            switch (moduleName)
            {
                case "ble":
                    return "BLE";
                case "main":
                    return "MAIN";
                case "28":
                    return "POWER";
                case "4":
                    return "AED";
                case "23":
                    return "RA";
                case "8":
                    return "CPR";
                default:
                    return "Unknown";
            }
        }

        private int GetModuleFirmwareUpdateTime(string moduleReadableName)
        {
            switch (moduleReadableName)
            {
                case "BLE":
                    return 2;
                case "MAIN":
                    return 4;
                case "POWER":
                    return 2;
                case "AED":
                    return 1;
                case "RA":
                    return 1;
                case "CPR":
                    return 1;
                default:
                    return 0;
            }
        }

        private IEnumerable<BleConstants.DeviceType> ParseDeviceCompatability(List<string> stringValues)
        {
            // The second token picks the family. An unrecognised token yields an empty list, so no
            // device type will accept this firmware.
            if (stringValues[1].Equals("little"))
                return ParseLittleDeviceCompatability(stringValues);
            if (stringValues[1].Equals("resusci"))
                return ParseResusciDeviceCompatability(stringValues);
            // Every can package is offered to both adult and junior Resusci manikins, whatever its
            // third token is.
            if (stringValues[1].Equals("can"))
                return new List<BleConstants.DeviceType>()
                {
                    BleConstants.DeviceType.AdultManikin,
                    BleConstants.DeviceType.JuniorManikin
                };
            return new List<BleConstants.DeviceType>();
        }

        private IEnumerable<BleConstants.DeviceType> ParseLittleDeviceCompatability(List<string> stringValues)
        {
            // The third token narrows the target: family covers both Little models, and the others
            // cover one model each.
            if (stringValues[2].Equals("family"))
                return new List<BleConstants.DeviceType>()
                {
                    BleConstants.DeviceType.LittleAnne,
                    BleConstants.DeviceType.LittleJunior
                };
            if (stringValues[2].Equals("junior"))
                return new List<BleConstants.DeviceType>()
                {
                    BleConstants.DeviceType.LittleJunior
                };
            if (stringValues[2].Equals("anne"))
                return new List<BleConstants.DeviceType>()
                {
                    BleConstants.DeviceType.LittleAnne
                };
            if (stringValues[2].Equals("baby"))
                return new List<BleConstants.DeviceType>()
                {
                    BleConstants.DeviceType.LittleBaby
                };
            return new List<BleConstants.DeviceType>();
        }

        private IEnumerable<BleConstants.DeviceType> ParseResusciDeviceCompatability(List<string> stringValues)
        {
            // Resusci uses the same scheme: family means adult and junior, and anne means adult
            // only.
            if (stringValues[2].Equals("family"))
                return new List<BleConstants.DeviceType>()
                {
                    BleConstants.DeviceType.AdultManikin,
                    BleConstants.DeviceType.JuniorManikin
                };
            if (stringValues[2].Equals("junior"))
                return new List<BleConstants.DeviceType>()
                {
                    BleConstants.DeviceType.JuniorManikin
                };
            if (stringValues[2].Equals("anne"))
                return new List<BleConstants.DeviceType>()
                {
                    BleConstants.DeviceType.AdultManikin
                };
            return new List<BleConstants.DeviceType>();
        }
    }
}
