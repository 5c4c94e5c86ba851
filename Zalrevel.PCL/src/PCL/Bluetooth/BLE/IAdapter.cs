/*
 * Defines the adapter contract that BaseAdapter implements. Scanning, connecting and disconnecting
 * each have a plain form and a Task form. BaseAdapter completes the Task forms when the matching
 * connection or discovery event fires for the same device ID.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace Zalrevel.PCL.Bluetooth.BLE
{
    public interface IAdapter : IDisposable
    {
        event EventHandler<DeviceDiscoveredEventArgs> DeviceDiscovered;
        event EventHandler<DeviceConnectionEventArgs> DeviceConnected;
        event EventHandler<DeviceConnectionEventArgs> DeviceDisconnected;
        event EventHandler<DeviceConnectionEventArgs> DeviceConnectTimeout;
        event EventHandler<DeviceConnectionEventArgs> DeviceConnectionChanged;
        event EventHandler<CharacteristicReadEventArgs> CharacteristicChanged;
        event EventHandler<CharacteristicReadEventArgs> CharacteristicReadCompleted;
        event EventHandler<WriteEventArgs> CharacteristicWriteCompleted;
        event EventHandler<WriteEventArgs> DescriptorWriteCompleted;
        event EventHandler<int> ReadRemoteRssiCompleted;
        event EventHandler<AdapterState> StateChanged;
        event EventHandler ScanTimeoutElapsed;

        /// <summary>
        /// Keyed by device ID. BaseAdapter.DisconnectDeviceAsync waits for the disconnect event
        /// only for devices found here.
        /// </summary>
        ConcurrentDictionary<Guid, IDevice> ConnectedDevices { get; }
        AdapterState State { get; }

        Task StartScanningForDevices();
        /// <summary>
        /// In BaseAdapter, true stops the scan 10 seconds after it starts.
        /// </summary>
        Task StartScanningForDevices(bool autoStopScan);
        /// <summary>
        /// BaseAdapter's other scan overloads and FindDeviceAsync pass Guid.Empty here.
        /// </summary>
        Task StartScanningForDevices(Guid serviceUuid);
        void StopScanningForDevices();
        void ConnectToDevice(IDevice device);
        Task<IDevice> ConnectToDeviceAsync(IDevice device);
        /// <summary>
        /// A null token disables cancellation. A cancelled token cancels the wait but does not undo
        /// the connect request.
        /// </summary>
        Task<IDevice> ConnectToDeviceAsync(IDevice device, CancellationToken? cancellationToken);
        void DisconnectDevice(IDevice device);
        Task DisconnectDeviceAsync(IDevice device);
        /// <summary>
        /// Drops the manufacturer data cached under the device's Address.
        /// </summary>
        void PurgeManufacturerData(IDevice device);
    }
}
