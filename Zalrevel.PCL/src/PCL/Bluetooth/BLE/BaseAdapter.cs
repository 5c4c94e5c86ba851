/*
 * Platform-independent part of a Bluetooth LE adapter. A platform adapter supplies scanning, connecting,
 * disconnecting and the events; this base keeps the connected devices by ID and the manufacturer data
 * seen at discovery by address, and turns connect and disconnect into awaitable calls that complete
 * on the platform's DeviceConnected or DeviceDisconnected event for that device.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Zalrevel.PCL.Bluetooth.BLE
{
    public abstract class BaseAdapter : IAdapter
    {
        /// <summary>
        /// How long a scan started with autoStopScan runs before it is stopped.
        /// </summary>
        private const int AutoStopScanMilliseconds = 10000;

        public abstract event EventHandler<DeviceDiscoveredEventArgs> DeviceDiscovered;
        public abstract event EventHandler<DeviceConnectionEventArgs> DeviceConnected;
        public abstract event EventHandler<DeviceConnectionEventArgs> DeviceDisconnected;
        public abstract event EventHandler<DeviceConnectionEventArgs> DeviceConnectTimeout;
        public abstract event EventHandler<DeviceConnectionEventArgs> DeviceConnectionChanged;
        public abstract event EventHandler<CharacteristicReadEventArgs> CharacteristicChanged;
        public abstract event EventHandler<CharacteristicReadEventArgs> CharacteristicReadCompleted;
        public abstract event EventHandler<WriteEventArgs> CharacteristicWriteCompleted;
        public abstract event EventHandler<WriteEventArgs> DescriptorWriteCompleted;
        public abstract event EventHandler<int> ReadRemoteRssiCompleted;
        public abstract event EventHandler<AdapterState> StateChanged;
        public abstract event EventHandler ScanTimeoutElapsed;

        public ConcurrentDictionary<Guid, IDevice> ConnectedDevices { get; } = new ConcurrentDictionary<Guid, IDevice>();

        /// <summary>
        /// Manufacturer data by device address, kept from discovery so a connected device can get it back.
        /// </summary>
        protected IDictionary<string, ManufacturerData> ManufacturerDataCache { get; } = new ConcurrentDictionary<string, ManufacturerData>();

        public abstract AdapterState State { get; }
        protected abstract bool IsScanning { get; }

        public Task StartScanningForDevices()
        {
            return StartScanningForDevices(Guid.Empty);
        }

        public async Task StartScanningForDevices(bool autoStopScan)
        {
            await StartScanningForDevices(Guid.Empty);
            if (autoStopScan)
            {
                _ = Task.Delay(AutoStopScanMilliseconds).ContinueWith(t => StopScanningForDevices());
            }
        }

        public abstract Task StartScanningForDevices(Guid serviceUuid);
        public abstract void StopScanningForDevices();
        public abstract void ConnectToDevice(IDevice device);
        public abstract Task<IDevice> ConnectToDeviceAsync(IDevice device);
        public abstract void DisconnectDevice(IDevice device);
        public abstract void Dispose();

        /// <summary>
        /// Connects and completes with the connected device, or fails when the connection times out or the
        /// device disconnects first. A cancelled token cancels the wait.
        /// </summary>
        public async Task<IDevice> ConnectToDeviceAsync(IDevice device, CancellationToken? cancellationToken)
        {
            var tcs = new TaskCompletionSource<IDevice>(TaskCreationOptions.RunContinuationsAsynchronously);

            void connected(object sender, DeviceConnectionEventArgs e)
            {
                if (e.Device.ID == device.ID) tcs.TrySetResult(e.Device);
            }

            void failed(object sender, DeviceConnectionEventArgs e)
            {
                if (e.Device.ID == device.ID) tcs.TrySetException(new Exception(e.ErrorMessage ?? $"Could not connect to {device.DisplayName} (GATT status {e.GattStatus})"));
            }

            DeviceConnected += connected;
            DeviceConnectTimeout += failed;
            DeviceDisconnected += failed;
            try
            {
                using (cancellationToken?.Register(() => tcs.TrySetCanceled()))
                {
                    ConnectToDevice(device);
                    return await tcs.Task;
                }
            }
            finally
            {
                DeviceConnected -= connected;
                DeviceConnectTimeout -= failed;
                DeviceDisconnected -= failed;
            }
        }

        /// <summary>
        /// Disconnects and completes when the device has disconnected; a device that is not connected is
        /// only asked to disconnect.
        /// </summary>
        public async Task DisconnectDeviceAsync(IDevice device)
        {
            if (!ConnectedDevices.ContainsKey(device.ID))
            {
                DisconnectDevice(device);
                return;
            }

            var tcs = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

            void disconnected(object sender, DeviceConnectionEventArgs e)
            {
                if (e.Device.ID == device.ID) tcs.TrySetResult(true);
            }

            DeviceDisconnected += disconnected;
            try
            {
                DisconnectDevice(device);
                await tcs.Task;
            }
            finally
            {
                DeviceDisconnected -= disconnected;
            }
        }

        /// <summary>
        /// Scans until the device with this ID is discovered and returns it.
        /// </summary>
        public async Task<IDevice> FindDeviceAsync(Guid id)
        {
            var tcs = new TaskCompletionSource<IDevice>(TaskCreationOptions.RunContinuationsAsynchronously);

            void discovered(object sender, DeviceDiscoveredEventArgs e)
            {
                if (e.Device.ID == id) tcs.TrySetResult(e.Device);
            }

            DeviceDiscovered += discovered;
            try
            {
                await StartScanningForDevices(Guid.Empty);
                return await tcs.Task;
            }
            finally
            {
                DeviceDiscovered -= discovered;
                StopScanningForDevices();
            }
        }

        /// <summary>
        /// Forgets the manufacturer data seen for the device, so its next advertisement (a new name, say)
        /// is taken as it is.
        /// </summary>
        public void PurgeManufacturerData(IDevice device)
        {
            ManufacturerDataCache.Remove(device.Address);
        }
    }
}
