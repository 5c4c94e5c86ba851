/*
 * An immutable pair of a DFU library state and the address of the device that the state refers to.
 */
namespace Zalrevel.Droid.Common.DFU
{
    using Dfu;

    internal class DfuStateChange
    {
        public DfuState DfuState { get; }

        public string DeviceAddress { get; }

        public DfuStateChange(DfuState dfuState, string deviceAddress)
        {
            DfuState = dfuState;
            DeviceAddress = deviceAddress;
        }
    }
}
