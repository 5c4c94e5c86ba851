using System.Linq;

namespace Zalrevel.PCL.Bluetooth.BLE
{
    /// <summary>
    /// What a Zalrevel device tells about itself in its advertisement (read by ManufacturerDataHelper).
    /// </summary>
    public class ManufacturerData
    {
        /// <summary>
        /// Bits of the flags byte.
        /// </summary>
        public const byte SeldetoSensorFlag = 0x01;
        public const byte OperationalFlag = 0x02;

        /// <summary>
        /// Operating mode of a device that waits for a firmware update.
        /// </summary>
        public const int DfuTargetOperatingMode = 2;

        public string DeviceName { get; set; }
        public BleConstants.DeviceType DeviceType { get; set; }
        public int OperatingMode { get; set; }
        public byte Flags { get; set; }
        public int ManufacturerId { get; set; }

        public bool IsZalrevelDevice => ManufacturerId == ZalrevelManufacturerId;
        public bool HasSeldetoSensor => (Flags & SeldetoSensorFlag) != 0;
        public bool IsOperational => (Flags & OperationalFlag) != 0;

        public bool IsLittleManikin => DeviceIsLittleManikin(DeviceType);
        public bool IsJuniorManikin => DeviceIsJuniorManikin(DeviceType);
        public bool IsResusciManikin => DeviceIsResusciManikin(DeviceType);
        public bool IsLittleBaby => DeviceType == BleConstants.DeviceType.LittleBaby;
        public bool IsResusciBaby => DeviceType == BleConstants.DeviceType.ResusciBaby;

        /// <summary>
        /// The company identifier of Zalrevel in advertisements.
        /// </summary>
        public const int ZalrevelManufacturerId = 458;

        /// <summary>
        /// True for the CPR manikins this app trains on, when they have a name (the advertised one, or the
        /// given one).
        /// </summary>
        public bool IsSeldetoCompatibleDevice(string deviceName = null)
        {
            return !string.IsNullOrEmpty(deviceName ?? DeviceName)
                && (IsLittleManikin || DeviceIsBabyManikin(DeviceType) || IsResusciManikin);
        }

        public static bool DeviceIsLittleManikin(BleConstants.DeviceType deviceType)
        {
            return deviceType == BleConstants.DeviceType.LittleAnne || deviceType == BleConstants.DeviceType.LittleJunior;
        }

        public static bool DeviceIsJuniorManikin(BleConstants.DeviceType deviceType)
        {
            return deviceType == BleConstants.DeviceType.LittleJunior || deviceType == BleConstants.DeviceType.JuniorManikin;
        }

        public static bool DeviceIsResusciManikin(BleConstants.DeviceType deviceType)
        {
            return new[] { BleConstants.DeviceType.AdultManikin, BleConstants.DeviceType.JuniorManikin, BleConstants.DeviceType.ResusciBaby }.Contains(deviceType);
        }

        public static bool DeviceIsBabyManikin(BleConstants.DeviceType deviceType)
        {
            return deviceType == BleConstants.DeviceType.LittleBaby || deviceType == BleConstants.DeviceType.ResusciBaby;
        }
    }
}
