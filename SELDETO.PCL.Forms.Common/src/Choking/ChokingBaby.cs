/*
 * One Little Baby manikin on the choking page: its name, whether its battery is low, and how often
 * it has cried.
 */
using Zalrevel.PCL.Bluetooth.BLE;

namespace SELDETO.PCL.Forms.Common.Choking
{
    public class ChokingBaby : BindableBase
    {
        private int _cryCount;

        public ChokingBaby(IDevice device, bool isBatteryLow)
        {
            Device = device;
            IsBatteryLow = isBatteryLow;
        }

        public IDevice Device { get; }
        public string Name => Device.DisplayName;
        public bool IsBatteryLow { get; }

        public int CryCount
        {
            get => _cryCount;
            set => SetProperty(ref _cryCount, value);
        }
    }
}
