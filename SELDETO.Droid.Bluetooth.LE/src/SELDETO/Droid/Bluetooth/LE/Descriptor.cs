/*
 * Wraps a native GATT descriptor for the shared layer. It exposes the UUID as a Guid and a name
 * looked up on first use.
 */
using System;
using Android.Bluetooth;
using Zalrevel.PCL.Bluetooth.BLE;
using Java.Lang;

namespace SELDETO.Droid.Bluetooth.LE
{
  public class Descriptor: IDescriptor
    {
        protected BluetoothGattDescriptor _nativeDescriptor;
        protected string _name;

        public object NativeDescriptor => _nativeDescriptor;

        /// <summary>
        /// The "d" format requires the hyphenated 36-character form, which is the form a Java UUID
        /// string takes.
        /// </summary>
        public Guid ID => Guid.ParseExact(_nativeDescriptor.Uuid.ToString(), "d");

        public string Name
        {
            get
            {
                // The lookup runs once, and the result is cached for later reads.
                if (_name == null)
                {
                    _name = KnownDescriptors.Lookup(ID).Name;
                }

                return _name;
            }
        }

        public Descriptor(BluetoothGattDescriptor nativeDescriptor)
        {
            _nativeDescriptor = nativeDescriptor;
        }
    }
}
