/*
 * Parses a module description read over Bluetooth. The data is UTF-8 text of comma-separated
 * fields: node id, board type, application id, CAN library id, file system type and content, and
 * then the bootloader, application, CAN library and external versions. Each field is normalised
 * before it is stored. The type only reads this data and never writes it.
 */
using System;
using System.Linq;
using System.Text;
using SELDETO.PCL.Common;

namespace SELDETO.DFU.Firmware.BleCharacteristics
{
    public class ModuleDescriptionCharacteristic : BaseCharacteristic
    {
        public static string NoValueMarker = "-";

        public string ModuleNodeId { get; set; }

        public string ModuleBoardType { get; set; }

        public string ModuleApplicationId { get; set; }

        public string ModuleCanLibId { get; set; }

        public string ModuleFilesystemType { get; set; }

        public string ModuleFilesystemContent { get; set; }

        public string BootloadVersion { get; set; }

        public string ApplicationVersion { get; set; }

        public string CanLibVersion { get; set; }

        public string ExternalVersion { get; set; }

        /// <summary>
        /// Every field holds the no-value marker, the same as an uninitialized module.
        /// </summary>
        public static ModuleDescriptionCharacteristic Default = new ModuleDescriptionCharacteristic("-,-,-,-,-,-,-,-,-,-");
        
        public override Guid CharacteristicGuid => SeldetoConstants.Characteristic.ModuleInformationService.ModuleDescription;

        private string ParseValue(string value)
        {
            // Blank fields become the no-value marker. A trailing dot gets a zero, so 2. becomes
            // 2.0, a form System.Version accepts.
            if(string.IsNullOrWhiteSpace(value))
                return NoValueMarker;

            if (value[value.Length - 1].Equals('.')) return value + "0";
            
            return value;
        }
        
        public ModuleDescriptionCharacteristic(byte[] data) : this(Encoding.UTF8.GetString(data, 0, data.Length))
        {
        }

        public ModuleDescriptionCharacteristic(string text)
        {
            // Blank text or a single field leaves every property null.
            if (string.IsNullOrWhiteSpace(text))
                return;
            var values = text.Split(',');
            if (values.Length <= 1)
                return;

            values = values.Select(ParseValue).ToArray();

            // The first eight fields are read without a length check, so the text must hold at
            // least eight of them. The last two default to the marker.
            ModuleNodeId = values[0];
            ModuleBoardType = values[1];
            ModuleApplicationId = values[2];
            ModuleCanLibId = values[3];
            ModuleFilesystemType = values[4];
            ModuleFilesystemContent = values[5];
            BootloadVersion = values[6];
            ApplicationVersion = values[7];
            CanLibVersion = values.Length > 8 ? values[8] : NoValueMarker;
            ExternalVersion = values.Length > 9 ? values[9] : NoValueMarker;
        }

        public override BaseCharacteristic Deserialize(byte[] bytes)
        {
            return new ModuleDescriptionCharacteristic(bytes);
        }

        public override byte[] Serialize()
        {
            throw new NotSupportedException();
        }
    }
}
