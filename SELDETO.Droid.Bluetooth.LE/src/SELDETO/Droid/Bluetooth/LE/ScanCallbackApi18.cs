/*
 * Receives legacy scan results, parses manufacturer data from the raw scan record, and forwards
 * each device to the adapter as a DiscoveredDevice. Results that arrive while the adapter is
 * stopping a scan are dropped.
 */
using System;
using Android.Bluetooth;
using Zalrevel.PCL.BLE;

namespace SELDETO.Droid.Bluetooth.LE
{
    public class ScanCallbackApi18 : Java.Lang.Object, BluetoothAdapter.ILeScanCallback
    {
        private readonly Adapter _adapter;
        private ManufacturerDataHelper _manufacturerDataHelper;

        public ScanCallbackApi18(Adapter adapter)
        {
            _adapter = adapter;
            _manufacturerDataHelper = new ManufacturerDataHelper();
        }

        public void OnLeScan(BluetoothDevice bleDevice, int rssi, byte[] scanRecord)
        {
            if (_adapter.StoppingScan)
            {
                return;
            }

            var manufacturerdata = _manufacturerDataHelper.GetManufacturerData(scanRecord);
            // When the parsed data has no name, the device's own name fills it; null data passes
            // through unchanged.
            if (manufacturerdata != null && string.IsNullOrEmpty(manufacturerdata.DeviceName))
            {
                manufacturerdata.DeviceName = bleDevice.Name;
            }

            var device = new DiscoveredDevice(bleDevice, _adapter, rssi) { ManufacturerData = manufacturerdata };
            _adapter.OnDeviceDiscovered(device);
        }
    }
}
