/*
 * States carried by DfuStateChanged. The explicit values 0 to 9 fix each member's number
 * regardless of declaration order.
 */
namespace Zalrevel.Droid.Common.Dfu
{
    enum DfuState
    {
        FirmwareValidating = 0,
        ProcessStarting = 1,
        ProcessStarted = 2,
        EnablingDfuMode = 3,
        DeviceDisconnected =4,
        DeviceDisconnecting = 5,
        DfuAborted = 6,
        DfuCompleted = 7,
        DeviceConnected = 8,
        DeviceConnecting = 9,
    }
}
