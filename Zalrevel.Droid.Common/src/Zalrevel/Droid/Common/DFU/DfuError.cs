/*
 * Carries one DFU failure for a device: the device address, numeric error code, error type and
 * readable message, all settable after construction.
 */
namespace Zalrevel.Droid.Common.Dfu
{
    internal class DfuError
    {
        public string Message { get; set; }

        public int ErrorType { get; set; }

        public int Error { get; set; }

        public string DeviceAddress { get; set; }


        public DfuError(string deviceAddress, int error, int errorType, string message)
        {
            DeviceAddress = deviceAddress;
            Error = error;
            ErrorType = errorType;
            Message = message;
        }
    }
}
