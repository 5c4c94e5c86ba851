/*
 * Platform-independent part of a Bluetooth LE device. A platform device supplies its identity, state,
 * services and GATT calls; this base keeps the characteristics the app has collected, a connection ID,
 * and looks services up by ID, discovering them first when none are known yet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Zalrevel.PCL.Bluetooth.BLE
{
    public abstract class DeviceBase : IDevice
    {
        /// <summary>
        /// How long GetServiceAsync waits for a service discovery it started.
        /// </summary>
        private const int ServiceDiscoveryTimeoutMilliseconds = 10000;

        public virtual event EventHandler ServicesDiscovered;
        public virtual event EventHandler<CharacteristicReadEventArgs> CharacteristicChanged;

        public abstract Guid ID { get; }
        public abstract string Name { get; }
        public abstract string Address { get; }
        public abstract int Rssi { get; }
        public abstract object NativeDevice { get; }
        public abstract DeviceState State { get; }
        public abstract IAdapter Adapter { get; }
        public abstract IList<IService> Services { get; }
        public abstract ManufacturerData ManufacturerData { get; set; }
        public abstract Task<IDevice> GetDeviceOnNewAdapterAsync();

        /// <summary>
        /// A new ID for each device object; platforms build one on every connection.
        /// </summary>
        public Guid ConnectId { get; } = Guid.NewGuid();

        /// <summary>
        /// The advertised name from the manufacturer data, or the platform name when there is none.
        /// </summary>
        public string DisplayName => string.IsNullOrEmpty(ManufacturerData?.DeviceName) ? Name : ManufacturerData.DeviceName;

        public IList<ICharacteristic> Characteristics { get; set; } = new List<ICharacteristic>();

        public virtual string RescuerName { get; set; }
        public virtual bool isBootloaderMode => false;
        public virtual Task<bool> isResusciMainCpuStateInvalid => Task.FromResult(false);

        public virtual void DiscoverServices() { }
        public virtual void Disconnect() { }
        public virtual void CloseGatt() { }
        public virtual void ReadRemoteRssi() { }
        public virtual Task<string> GetFirmwareRevisionStringAsync() => Task.FromResult(string.Empty);
        public virtual Task<string> GetSerialNumberAsync() => Task.FromResult<string>(null);

        /// <summary>
        /// The first service with this ID, or null when the device has none.
        /// </summary>
        public async Task<IService> GetServiceAsync(Guid serviceId)
        {
            return (await GetServicesAsync(serviceId)).FirstOrDefault();
        }

        public async Task<IEnumerable<IService>> GetServicesAsync(Guid serviceId)
        {
            if (Services.Count == 0)
            {
                var discovered = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                EventHandler handler = (s, e) => discovered.TrySetResult(true);
                ServicesDiscovered += handler;
                try
                {
                    DiscoverServices();
                    await Task.WhenAny(discovered.Task, Task.Delay(ServiceDiscoveryTimeoutMilliseconds));
                }
                finally
                {
                    ServicesDiscovered -= handler;
                }
            }
            return Services.Where(service => service.ID == serviceId).ToList();
        }

        /// <summary>
        /// Runs the action on the app's main thread.
        /// </summary>
        protected void RunOnUiThread(Action action)
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(action);
        }
    }
}
