/*
 * Waits for the first Bluetooth LE device that a caller-supplied filter accepts.
 * ScanForDeviceAsync subscribes a local handler to the adapter's discovery event, starts scanning
 * and returns a task that the handler completes. An optional timeout callback gets the same
 * completion source, adapter and filter so it can fault that task, and when the callback's own
 * task finishes the handler is unsubscribed.
 */
using System;
using System.Threading.Tasks;
using Zalrevel.PCL.Bluetooth.BLE;
using Zalrevel.PCL.Common.Helpers;
// ReSharper disable ArgumentsStyleLiteral
// ReSharper disable ArgumentsStyleOther

namespace SELDETO.PCL.DFU.Firmware
{
    internal class Discoverer
    {
        public static Task<IDevice> ScanForDeviceAsync(IAdapter adapter, Func<IDevice, bool> scanFilter, Func<TaskCompletionSource<IDevice>, IAdapter, Func<IDevice, bool>, Task> timeoutHandler)
        {
            if (adapter == null)
                throw new ArgumentNullException(nameof(adapter));

            if (scanFilter == null)
                throw new ArgumentNullException(nameof(scanFilter));

            // The discovery handler and the timeout callback share this completion source, and
            // whichever sets it first decides the outcome.
            var tcs = new TaskCompletionSource<IDevice>();
            adapter.DeviceDiscovered += Adapter_DeviceDiscovered;
            adapter.StartScanningForDevices();

            // Without a timeout callback, the returned task completes only when a matching device
            // appears, and scanning keeps running until then.
            if (timeoutHandler != null)
            {
                timeoutHandler(tcs, adapter, scanFilter).ContinueWith(t =>
                {
                    Log.Debug("Cleaning up Adapter_DeviceDiscovered from adapter", nameof(ScanForDeviceAsync));
                    adapter.DeviceDiscovered -= Adapter_DeviceDiscovered;
                });
            }

            return tcs.Task;

            void Adapter_DeviceDiscovered(object sender, DeviceDiscoveredEventArgs e)
            {
                // The handler detaches itself and stops scanning before it sets the result, so
                // later discoveries no longer reach it.
                if (scanFilter(e.Device))
                {
                    Log.Debug("Rediscovered device {0} that matched the criteria", e.Device, nameof(ScanForDeviceAsync));
                    adapter.DeviceDiscovered -= Adapter_DeviceDiscovered;
                    adapter.StopScanningForDevices();

                    // TrySetResult returns false when the timeout callback has already faulted the
                    // task; the late match is only logged.
                    if (!tcs.TrySetResult(e.Device))
                    {
                        Log.Debug("Unable to resolve device", nameof(ScanForDeviceAsync));
                    }
                }
            }
        }
    }

}
