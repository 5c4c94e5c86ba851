/*
 * Follows the same flow as the legacy callback for the newer scan API: results arriving while a
 * scan is stopping are dropped, manufacturer data is parsed from the record's bytes, and a
 * DiscoveredDevice goes to the adapter. A missing name is taken from the scan record.
 */
using System;
using System.Text;
using Android.Bluetooth;
using Android.Bluetooth.LE;
using Android.Runtime;
using Zalrevel.PCL.BLE;
#pragma warning disable 618

namespace SELDETO.Droid.Bluetooth.LE
{
    public class ScanCallbackApi21 : ScanCallback
    {
        private Adapter _adapter;
        private ManufacturerDataHelper _manufacturerDataHelper;

        /// <summary>
        /// Builds the Java peer with a zero handle and leaves both the adapter and the helper
        /// unset.
        /// </summary>
        public ScanCallbackApi21() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
        }

        public ScanCallbackApi21(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        public ScanCallbackApi21(Adapter adapter)
        {
            _adapter = adapter;
            _manufacturerDataHelper = new ManufacturerDataHelper();
        }

        public override void OnScanFailed(ScanFailure errorCode)
        {
            // Scan failures go only to the base; nothing reaches the adapter.
            base.OnScanFailed(errorCode);
        }

        public override void OnScanResult(ScanCallbackType callbackType, ScanResult result)
        {
            base.OnScanResult(callbackType, result);

            if (_adapter.StoppingScan)
            {
                return;
            }

            // Only the adapter constructor creates the helper, so this returns for an instance
            // whose helper was never set.
            if (_manufacturerDataHelper == null)
            {
                return;
            }

            var scanRecord = result.ScanRecord.GetBytes();

            var manufacturerdata = _manufacturerDataHelper.GetManufacturerData(scanRecord);

            if (manufacturerdata != null && string.IsNullOrEmpty(manufacturerdata.DeviceName))
            {
                // The name comes from the scan record's advertised name, not from the device's
                // name as in the legacy callback.
                manufacturerdata.DeviceName = result.ScanRecord.DeviceName;
            }

            var device = new DiscoveredDevice(result.Device, _adapter, result.Rssi) { ManufacturerData = manufacturerdata };

            _adapter.OnDeviceDiscovered(device);
        }
    }
}
