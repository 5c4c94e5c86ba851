/*
 * Wraps a device connection event with a firmware upgrade check result: the constructor copies the
 * connection fields and sets the upgrade status, leaving the user's dialogue choice and the
 * upgraded flag for handlers to set.
 */
using Zalrevel.PCL.Bluetooth.BLE;
using SELDETO.PCL.Common;
using SELDETO.PCL.DFU;

namespace SELDETO.Bluetooth.Firmware
{
    public class FirmwareUpgradeEventArgs : DeviceConnectionEventArgs
    {
        public FirmwareUpgradeEventArgs(DeviceConnectionEventArgs e, UpgradeStatus upgradeStatus)
        {
            Characteristic = e.Characteristic;
            Device = e.Device;
            Error = e.Error;
            ErrorMessage = e.ErrorMessage;
            GattStatus = e.GattStatus;
            Status = e.Status;
            UpgradeStatus = upgradeStatus;
        }

        public UpgradeStatus UpgradeStatus { get; set; } 
        public DialogueResult UserSelection { get; set; }
        public bool Upgraded { get; set; }
    }
}
