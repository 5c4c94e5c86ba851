/*
 * Wraps one native GATT service of a connected device for the shared layer. Its characteristics are
 * wrapped once, when the service is built after discovery, and send their calls through the same
 * BluetoothGatt and adapter as the device.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Bluetooth;
using Zalrevel.PCL.Bluetooth.BLE;

namespace SELDETO.Droid.Bluetooth.LE
{
    public class Service : IService
    {
        protected BluetoothGattService _nativeService;
        protected IList<ICharacteristic> _characteristics;

        public Service(BluetoothGattService nativeService, BluetoothGatt gatt, GattCallback gattCallback, Adapter adapter)
        {
            _nativeService = nativeService;
            _characteristics = nativeService.Characteristics.Select(c => (ICharacteristic)new Characteristic(c, gatt, adapter)).ToList();
        }

        public Guid ID => Guid.Parse(_nativeService.Uuid.ToString());

        /// <summary>
        /// Android gives services no names, so the UUID stands for it.
        /// </summary>
        public string Name => _nativeService.Uuid.ToString();

        public IList<ICharacteristic> Characteristics => _characteristics;

        /// <summary>
        /// The characteristic with this ID, or null when the service has none.
        /// </summary>
        public Task<ICharacteristic> GetCharacteristicAsync(Guid id)
        {
            return Task.FromResult(_characteristics.FirstOrDefault(c => c.ID == id));
        }
    }
}
