/*
 * Pairs a Nordic DFU handle with the SELDETO firmware package it should install.
 */
using Zalrevel.PCL.BLE.DFU;
using Zalrevel.PCL.Bluetooth.BLE;
using SELDETO.DFU.Firmware;

namespace SELDETO.DFU
{
    public class Operation
    {
        public INordicDfu NordicDfu { get; set; }

        public ISeldetoFirmware SeldetoFirmware { get; set; }
    }
}
