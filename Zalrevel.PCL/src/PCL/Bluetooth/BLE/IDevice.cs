/*
 * Defines the device contract that DeviceBase implements. Identity and state come from the
 * platform, and services are looked up by ID. DisplayName prefers the advertised name over the
 * platform name.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Zalrevel.PCL.Bluetooth.BLE
{
    public interface IDevice
    {
        event EventHandler ServicesDiscovered;
        event EventHandler<CharacteristicReadEventArgs> CharacteristicChanged;

        Guid ID { get; }
        /// <summary>
        /// DeviceBase creates a new Guid for each device object, so this ID differs from ID.
        /// </summary>
        Guid ConnectId { get; }
        string Name { get; }
        string DisplayName { get; }
        string Address { get; }
        int Rssi { get; }
        object NativeDevice { get; }
        DeviceState State { get; }
        IAdapter Adapter { get; }
        IList<IService> Services { get; }
        IList<ICharacteristic> Characteristics { get; set; }
        ManufacturerData ManufacturerData { get; set; }
        string RescuerName { get; set; }
        bool isBootloaderMode { get; }
        /// <summary>
        /// Returned as a Task, so callers await it.
        /// </summary>
        Task<bool> isResusciMainCpuStateInvalid { get; }

        void DiscoverServices();
        void Disconnect();
        void CloseGatt();
        void ReadRemoteRssi();
        Task<string> GetFirmwareRevisionStringAsync();
        Task<string> GetSerialNumberAsync();
        Task<IDevice> GetDeviceOnNewAdapterAsync();
        /// <summary>
        /// In DeviceBase, when no services are known yet, it starts discovery and waits up to 10
        /// seconds. It returns the first match, or null.
        /// </summary>
        Task<IService> GetServiceAsync(Guid serviceId);
        Task<IEnumerable<IService>> GetServicesAsync(Guid serviceId);
    }
}
