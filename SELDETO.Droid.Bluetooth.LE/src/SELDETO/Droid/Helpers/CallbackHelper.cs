/*
 * Connects the adapter's characteristic and descriptor events to the shared callback handlers for
 * this helper's lifetime. The constructor subscribes four adapter events, and CleanUp removes
 * exactly those same four.
 */
using Zalrevel.PCL.Bluetooth.BLE;
using Zalrevel.PCL.BLE;

namespace SELDETO.Droid.Helpers
{
    public class CallbackHelper : CallbackHelperBase
    {
        readonly IAdapter _adapter;
        public CallbackHelper(IAdapter adapter)
        {
            _adapter = adapter;

            _adapter.CharacteristicChanged += CharacteristicChanged;
            _adapter.CharacteristicWriteCompleted += CharacteristicWriteCompleted;
            _adapter.CharacteristicReadCompleted += OnCharacteristicRead;
            _adapter.DescriptorWriteCompleted += DescriptorWriteCompleted;
        }

        /// <summary>
        /// Call this before the helper is dropped. Until then the adapter's delegates keep a
        /// reference to this instance, and its handlers keep running on every event.
        /// </summary>
        public override void CleanUp()
        {
            _adapter.CharacteristicChanged -= CharacteristicChanged;
            _adapter.CharacteristicWriteCompleted -= CharacteristicWriteCompleted;
            _adapter.CharacteristicReadCompleted -= OnCharacteristicRead;
            _adapter.DescriptorWriteCompleted -= DescriptorWriteCompleted;
        }
    }
}
