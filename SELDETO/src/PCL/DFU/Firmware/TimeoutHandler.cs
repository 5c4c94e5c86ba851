/*
 * Supplies a timeout callback with the signature that Discoverer.ScanForDeviceAsync accepts. After
 * a fixed delay it faults the shared completion source unless a device was already found, and it
 * picks the error message by whether a matching device is already connected.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Zalrevel.PCL.Bluetooth.BLE;
using Zalrevel.PCL.Common.Helpers;
using SELDETO.PCL.Common;

namespace SELDETO.PCL.DFU.Firmware
{
    internal class TimeoutHandler
    {
        /// <summary>
        /// Delay in milliseconds for Task.Delay, so 30000 is 30 seconds; it is read when
        /// TimeoutAction starts, so a change does not alter a delay already running.
        /// </summary>
        public static int TimeoutWindow { get; set; } = 30000;
        // ReSharper disable ArgumentsStyleLiteral
        // ReSharper disable ArgumentsStyleOther
        public static Task TimeoutAction(TaskCompletionSource<IDevice> taskCompletionSource, IAdapter adapter, Func<IDevice, bool> successFunction)
        {
            if (successFunction == null)
            {
                if (!taskCompletionSource.TrySetException(new ArgumentNullException(nameof(successFunction))))
                {
                    Log.Debug("Unable to set argumentnull exception", nameof(TimeoutAction));
                };
            }

            // The scanner waits on this returned continuation before detaching its handler, so
            // detaching happens after the delay and this check. Example: a match at 5 s leaves the
            // task RanToCompletion, and the continuation does nothing.
            return Task.Delay(TimeoutWindow).ContinueWith(a =>
            {
                if (taskCompletionSource.Task.Status != TaskStatus.RanToCompletion)
                {
                    // A device that passes the filter and is in Connected state gives the
                    // connection-timeout message; otherwise the scan is reported as finding no
                    // device.
                    if (adapter.ConnectedDevices.Values.Any(x => successFunction(x) && DeviceState.Connected == x.State))
                    {
                        if (!taskCompletionSource.TrySetException(new Exception("Device connection timed out.")))
                        {
                            Log.Debug("Unable to set exception", nameof(TimeoutAction));
                            return;
                        };
                    }
                    else
                    {
                        if (!taskCompletionSource.TrySetException(new Exception("No Device Discovered")))
                        {

                            Log.Debug("Unable to set exception", nameof(TimeoutAction));
                            return;
                        };

                        Log.Debug("Ran to completion", nameof(TimeoutAction));
                    }
                }
            });
        }
    }
}
