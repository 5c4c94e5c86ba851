/*
 * Reads a Zalrevel device's manufacturer-specific data from a raw advertisement (scan record).
 *
 * The scan record is a run of AD structures: [length][AD type][length - 1 bytes of data]; a length of 0
 * ends the record. The manufacturer-specific structure (AD type 0xFF) starts with the company
 * identifier, little-endian; Zalrevel's is 458 (0xCA 0x01). Its payload after the identifier is:
 *   [0]   device type (BleConstants.DeviceType)
 *   [1]   operating mode (ManufacturerData.DfuTargetOperatingMode = 2 means waiting for a firmware update)
 *   [2]   flags: bit 0 = has a SELDETO sensor, bit 1 = operational
 *   [3..] device name, UTF-8 (may be empty)
 * Example: 0D FF CA 01 01 00 03 4C 41 20 30 30 30 31 (length 13) is an operational Little Anne with a
 * sensor, named "LA 0001".
 */
using System.Text;
using Zalrevel.PCL.Bluetooth.BLE;

namespace Zalrevel.PCL.BLE
{
    public class ManufacturerDataHelper
    {
        private const byte ManufacturerSpecificDataType = 0xFF;
        private const int HeaderLength = 5;

        /// <summary>
        /// The manufacturer data of a Zalrevel device, or null when the record holds none.
        /// </summary>
        public ManufacturerData GetManufacturerData(byte[] scanRecord)
        {
            var index = 0;
            while (scanRecord != null && index < scanRecord.Length && scanRecord[index] > 0)
            {
                var length = scanRecord[index];
                var end = index + 1 + length;
                if (end > scanRecord.Length)
                {
                    return null;
                }
                if (length >= 1 + HeaderLength && scanRecord[index + 1] == ManufacturerSpecificDataType
                    && (scanRecord[index + 2] | scanRecord[index + 3] << 8) == ManufacturerData.ZalrevelManufacturerId)
                {
                    return new ManufacturerData
                    {
                        ManufacturerId = ManufacturerData.ZalrevelManufacturerId,
                        DeviceType = (BleConstants.DeviceType)scanRecord[index + 4],
                        OperatingMode = scanRecord[index + 5],
                        Flags = scanRecord[index + 6],
                        DeviceName = Encoding.UTF8.GetString(scanRecord, index + 7, end - index - 7)
                    };
                }
                index = end;
            }
            return null;
        }
    }
}
