/*
 * Event data that carries the user's dialogue choice for a firmware upgrade prompt.
 */
using System;
using SELDETO.PCL.Common;

namespace SELDETO.Bluetooth.Firmware
{
    public class FirmwareUpgradeSelectionEventArgs : EventArgs
    {
        public DialogueResult Selection { get; set; }
    }
    
}
