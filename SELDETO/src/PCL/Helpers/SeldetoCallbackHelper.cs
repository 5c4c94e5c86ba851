/*
 * Connects a BLE characteristics event emitter to the handlers inherited from
 * SeldetoCallbackHelperBase for one device. It subscribes four events on construction and removes
 * the same four in CleanUp, which Dispose calls.
 */
using System;

using Zalrevel.PCL.Bluetooth.BLE;

namespace SELDETO.PCL.Helpers
{
	public class SeldetoCallbackHelper : SeldetoCallbackHelperBase, IDisposable
	{
		private readonly ICharacteristicsEventEmitter _emitter;

		public SeldetoCallbackHelper(ICharacteristicsEventEmitter emitter, IDevice device)
		{
			_device = device;
			_emitter = emitter;
			// Each subscription here needs a matching removal in CleanUp. Without it, the emitter
			// keeps referencing this instance and keeps delivering callbacks to it.
			_emitter.CharacteristicChanged += CharacteristicChanged;
			_emitter.CharacteristicWriteCompleted += CharacteristicWriteCompleted;
			_emitter.CharacteristicReadCompleted += OnCharacteristicRead;
			_emitter.DescriptorWriteCompleted += DescriptorWriteCompleted;
		}

		public void CleanUp()
		{
			_emitter.CharacteristicChanged -= CharacteristicChanged;
			_emitter.CharacteristicWriteCompleted -= CharacteristicWriteCompleted;
			_emitter.CharacteristicReadCompleted -= OnCharacteristicRead;
			_emitter.DescriptorWriteCompleted -= DescriptorWriteCompleted;
		}

		public void Dispose()
		{
			CleanUp();
		}
	}
}
