/*
 * Wraps a device seen while scanning as a DeviceBase. Address and name are read live from the
 * native device, while signal strength, adapter and ID are fixed when it is built. Its state comes
 * from the bond state, not from a live connection. GetDeviceOnNewAdapterAsync scans again for the
 * same address and completes with the newly found device, copying its manufacturer data onto this
 * one if this one had none. If nothing is found within fifteen seconds, it returns null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Android.Bluetooth;
using Zalrevel.PCL.BLE;
using Zalrevel.PCL.Bluetooth.BLE;
using DeviceBase = Zalrevel.PCL.Bluetooth.BLE.DeviceBase;

namespace SELDETO.Droid.Bluetooth.LE
{
    public class DiscoveredDevice : DeviceBase
    {
        private readonly BluetoothDevice _nativeDevice;
        private Guid _id;
        /// <summary>
        /// Created empty and never filled here; callers always get this same list instance.
        /// </summary>
        private readonly IList<IService> _services = new List<IService>();


        public DiscoveredDevice(BluetoothDevice nativeDevice, IAdapter adapter, int rssi)
        {
            _nativeDevice = nativeDevice;

            Rssi = rssi;

            Adapter = adapter;

            // Derived from the native device once and cached, so the ID stays fixed for the life
            // of this object.
            _id = Device.GetGuidFromDevice(_nativeDevice);
        }

        public override string Address { get { return _nativeDevice.Address; } }

        public override Guid ID { get { return _id; } }

        public override ManufacturerData ManufacturerData { get; set; }

        public override string Name { get { return _nativeDevice.Name; } }

        public override int Rssi { get; }

        public override object NativeDevice { get { return _nativeDevice; } }

        public override DeviceState State { get { return GetState(); } }

        public override IList<IService> Services { get { return _services; } }

        public override IAdapter Adapter { get; }



        /// <summary>
        /// Retrieves a device from a different adapter.
        /// This is mostly used to receive the device for a peripheral
        /// </summary>
        public override async Task<IDevice> GetDeviceOnNewAdapterAsync()
        {
            var taskCompletionSource = new TaskCompletionSource<IDevice>();
            var adapter = Adapter as Adapter;

            void OnDeviceDiscovered(object obj, Zalrevel.PCL.Bluetooth.BLE.DeviceDiscoveredEventArgs e)
            {
                // Matching is by address only. The first match wins, and the result is the newly
                // scanned device, not this instance.
                if (e.Device.Address == Address)
                {
                    try
                    {
                        if (ManufacturerData == null && e.Device.ManufacturerData != null)
                        {
                            //if it didn't have manufacturerdata attatched we're going to attatch it now
                            ManufacturerData = e.Device.ManufacturerData;
                        }

                        adapter.StopScanningForDevices();
                        // TrySetResult lets a later match from a scan still running return without
                        // throwing; only the first result is kept.
                        taskCompletionSource.TrySetResult(e.Device);
                    }
                    catch (Exception ex)
                    {
                        // Any exception completes the task with null, the same result a timeout
                        // gives.
                        taskCompletionSource.TrySetResult(null);
                    }
                }


            }

            adapter.DeviceDiscovered += OnDeviceDiscovered;

            //note that we need to start this on a mainthread in order for OnLeScan to be called on a main thread as well
            RunOnUiThread(() =>
            {
                adapter.StartScanningForDevices();
            });

            //lets limit the time to scan for this device, if we didn't find it we'll return empty
            var timeout = TimeSpan.FromSeconds(15);
            var task = Task.Delay(timeout);
            // Whichever task finishes first wins. If the delay wins, the handler never stopped the
            // scan, so it is stopped here and null is returned.
            var finished = await Task.WhenAny(taskCompletionSource.Task, task);
            adapter.DeviceDiscovered -= OnDeviceDiscovered;
            if (finished != taskCompletionSource.Task)
            {
                adapter.StopScanningForDevices();
                return null;
            }

            return await taskCompletionSource.Task;
        }

        /// <summary>
        /// Bonded maps to Connected, Bonding maps to Connecting, and anything else maps to
        /// Disconnected. A bonded device therefore reads as connected even without a link.
        /// </summary>
        protected DeviceState GetState()
        {
            switch (_nativeDevice.BondState)
            {
                case Bond.Bonded:
                    return DeviceState.Connected;
                case Bond.Bonding:
                    return DeviceState.Connecting;

            }

            return DeviceState.Disconnected;
        }
    }
}
