/*
 * Describes a firmware image by an integer file reference plus what the base class takes from its
 * file name. It also derives a Country from the firmware's version and device types.
 */
using Zalrevel.PCL.Bluetooth.BLE;
using SELDETO.DFU.Firmware;
using SELDETO.PCL.DFU;
using System;
using System.Linq;

namespace SELDETO.Droid.Common.DFU
{
    public class DroidSeldetoFirmware : SeldetoFirmware
    {
        public int ZipFile { get; }
        public Country Country
        {
            get
            {
                // Both tests must hold for Singapore. Any other version, or device types without
                // LittleAnne, give Other.
                if (SingaporeFirmwareVersion == Version && DeviceTypes.Contains(BleConstants.DeviceType.LittleAnne))
                {
                    return Country.Singapore;
                }

                return Country.Other;
            }
        }

        public DroidSeldetoFirmware(int fileReference, string fileName) : base(fileName)
        {
            ZipFile = fileReference;
        }

        public static bool IsSingaporeSpecificFirmware(Version version, BleConstants.DeviceType deviceType)
        {
            return version == SingaporeFirmwareVersion && deviceType == BleConstants.DeviceType.LittleAnne;
        }
    }
}
