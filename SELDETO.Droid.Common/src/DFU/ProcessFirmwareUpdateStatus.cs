/*
 * Immutable pair of a device and a flag telling whether the user canceled its firmware update; the
 * flag defaults to false.
 */
using Zalrevel.PCL.Bluetooth.BLE;

namespace SELDETO.Droid.Common.DFU
{
    public class ProcessFirmwareUpdateStatus
    {
        public IDevice Device { get; }
        public bool IsUpdateCanceledByUser { get; }

        public ProcessFirmwareUpdateStatus(IDevice device, bool isUpdateCanceled = false)
        {
            Device = device;
            IsUpdateCanceledByUser = isUpdateCanceled;
        }
    }
}
