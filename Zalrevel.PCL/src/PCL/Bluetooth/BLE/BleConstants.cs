/*
 * Collects the constants of the BLE layer: standard Bluetooth SIG service and characteristic
 * UUIDs, the device type byte from manufacturer data, battery levels, GATT statuses and value
 * formats, and notification kinds. It also declares the device and adapter states and the
 * characteristic property flags. Each standard UUID places a 16-bit ID inside the base UUID
 * 0000xxxx-0000-1000-8000-00805F9B34FB. GetNameFromType turns a device type into a display base
 * name.
 */
using System;
using SELDETO.PCL.Common;

namespace Zalrevel.PCL.Bluetooth.BLE
{
    public static class BleConstants
    {
        public static class Service
        {
            /// <summary>
            /// Standard 16-bit IDs 0x180F (Battery Service) and 0x180A (Device Information) in the
            /// SIG base UUID.
            /// </summary>
            public static readonly Guid Battery = new Guid("0000180F-0000-1000-8000-00805F9B34FB");
            public static readonly Guid DeviceInformation = new Guid("0000180A-0000-1000-8000-00805F9B34FB");
        }

        public static class Characteristic
        {
            public static class BatteryService
            {
                public static readonly Guid BatteryLevel = new Guid("00002A19-0000-1000-8000-00805F9B34FB");
            }

            public static class DeviceInformation
            {
                /// <summary>
                /// These Device Information characteristics hold UTF-8 text, which
                /// CharacteristicBase.StringValue decodes.
                /// </summary>
                public static readonly Guid SerialNumberString = new Guid("00002A25-0000-1000-8000-00805F9B34FB");
                public static readonly Guid FirmwareRevisionString = new Guid("00002A26-0000-1000-8000-00805F9B34FB");
                public static readonly Guid SoftwareRevisionString = new Guid("00002A28-0000-1000-8000-00805F9B34FB");
            }
        }

        /// <summary>
        /// Device type byte of the manufacturer data (see ManufacturerDataHelper).
        /// </summary>
        public enum DeviceType : byte
        {
            LittleAnne = 1,
            LittleJunior = 2,
            LittleBaby = 3,
            AdultManikin = 4,
            JuniorManikin = 5,
            ResusciBaby = 6,
            SimPad = 7,
            KWcpr = 8,
            BreathCounter = 9,
            /// <summary>
            /// No member has the value 11. Casting any unlisted byte still gives a DeviceType, and
            /// ToString then returns the number as text, for example "11".
            /// </summary>
            DEFIBRILLATOR_HS2 = 10,
            HandSensor = 12,
            HRStandalone = 13,
            CCF = 14,
            RIG = 15,
            MegaCode = 16,
            MegaCodeKidPlus = 17,
            SELDETO = 18
        }

        public enum BatteryLevel
        {
            /// <summary>
            /// These are not one scale: Full is 100 while Low and High are 1 and 2.
            /// </summary>
            Unknown = 0,
            Low = 1,
            High = 2,
            Full = 100
        }

        /// <summary>
        /// Members take the implicit values 0 to 11 in order. Success is 0, so a BaseEventArgs
        /// whose Status is never set reports Success.
        /// </summary>
        public enum GattCallbackStatus
        {
            Success,
            Failure,
            AuthFail,
            Busy,
            InsufficientAuth,
            InsufficientEncryption,
            InvalidOffset,
            InvalidAttributeLength,
            ReadNotPermitted,
            RequestNotSupported,
            WriteNotPermitted,
            Unknown
        }

        /// <summary>
        /// GATT value formats; the low four bits give the value's width in bytes.
        /// </summary>
        public enum GattFormat
        {
            /// <summary>
            /// The low nibble is the width that CharacteristicBase.WriteAsync uses: 0x11 gives 1
            /// byte, 0x12 gives 2 and 0x24 gives 4. Signed and unsigned formats of the same width
            /// produce the same bytes.
            /// </summary>
            Uint8 = 0x11,
            Uint16 = 0x12,
            Sint32 = 0x24
        }

        public enum CharacteristicNotification
        {
            /// <summary>
            /// StartUpdatesAsync uses Notification when no kind is given.
            /// </summary>
            Notification,
            Indication,
            Automatic
        }

        /// <summary>
        /// Only four types map to SeldetoConstants base names. Every other type, including both
        /// baby manikins, returns its enum name: KWcpr returns "KWcpr".
        /// </summary>
        public static string GetNameFromType(DeviceType type)
        {
            switch (type)
            {
                case DeviceType.LittleAnne:
                    return SeldetoConstants.Manikin.Little.Name.AnneBaseName;
                case DeviceType.LittleJunior:
                    return SeldetoConstants.Manikin.Little.Name.JuniorBaseName;
                case DeviceType.AdultManikin:
                    return SeldetoConstants.Manikin.Resusci.Name.AnneBaseName;
                case DeviceType.JuniorManikin:
                    return SeldetoConstants.Manikin.Resusci.Name.JuniorBaseName;
                default:
                    return type.ToString();
            }
        }
    }

    /// <summary>
    /// Disconnected is 0, so it is the default value of a DeviceState.
    /// </summary>
    public enum DeviceState
    {
        Disconnected,
        Connecting,
        Connected
    }

    public enum AdapterState
    {
        TurnedOff,
        TurnedOn
    }

    /// <summary>
    /// The GATT characteristic property bits, as the platforms report them.
    /// </summary>
    [Flags]
    public enum CharacteristicPropertyType
    {
        /// <summary>
        /// These values match the GATT characteristic property bits. Bits not listed here can still
        /// appear in a value cast from a platform.
        /// </summary>
        Read = 0x02,
        WriteWithoutResponse = 0x04,
        Write = 0x08,
        Notify = 0x10,
        Indicate = 0x20
    }
}
