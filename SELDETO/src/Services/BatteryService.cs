/*
 * Reads a device's battery level by starting a read on its battery level characteristic and
 * waiting for the matching callback. The constructor looks the characteristic up once and logs
 * whether it was found. ReadBatteryLevelAsync turns the BatteryLevelUpdated event raised on
 * SeldetoCallbackHelper into an awaitable result through a TaskCompletionSource. A device without
 * the characteristic reports a level of 100 at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zalrevel.PCL.Bluetooth.BLE;
using Zalrevel.PCL.Common.Helpers;
using SELDETO.PCL.Helpers;

namespace SELDETO.Services
{
    internal class BatteryService
    {
        private readonly ICharacteristic _batteryLevel;
        private string _deviceIdForLogging;

        internal BatteryService(IDevice device)
        {
            // Null-conditional access, so a null device gives a null ID and a null _batteryLevel
            // instead of throwing in the constructor.
            _deviceIdForLogging = device?.ID.ToString();

            Log.Info("manikin_battery_service.init_start",
                new Dictionary<string, string>
                {
                    { "device_Id", _deviceIdForLogging }
                });

            // Matched by characteristic ID; if several characteristics share that ID, the first
            // one is used.
            _batteryLevel = device?.Characteristics?.FirstOrDefault(x => x.ID.Equals(BleConstants.Characteristic.BatteryService.BatteryLevel));

            Log.Info("manikin_battery_service.init_done",
                               new Dictionary<string, string>
                               {
                                   { "device_Id", _deviceIdForLogging },
                                   {"_batteryLevel is null", (_batteryLevel == null).ToString() }
                               });
        }

        internal async Task<BleConstants.BatteryLevel> ReadBatteryLevelAsync(SeldetoCallbackHelper seldetoCallbackHelper)
        {
            TaskCompletionSource<BleConstants.BatteryLevel> tcs = new TaskCompletionSource<BleConstants.BatteryLevel>();

            if (_batteryLevel == null)
            {
                Log.Info("manikin_battery_service.no_battery_characteristic",
                           new Dictionary<string, string>
                           {
                               { "device_Id", _deviceIdForLogging },
                               {"_batteryLevel is null", (_batteryLevel == null).ToString() }
                           }, nameof(this.ReadBatteryLevelAsync));
                // PP-1313 - Projects with no access to battery service, should just return 100 %
                // otherwise the session will stop.
                tcs.TrySetResult((BleConstants.BatteryLevel)100);
            }
            else
            {
                // Declared before the local function so the handler can unsubscribe and
                // resubscribe itself by reference.
                EventHandler<BatteryLevelReadEventArgs> batteryLevelReadEventHandler = null;

                async void BatteryLevelUpdatedAction(object sender, BatteryLevelReadEventArgs batteryLevelReadEventArgs)
                {
                    // Unsubscribing first makes one read lead to one completion; the handler
                    // subscribes again only on the retry path.
                    seldetoCallbackHelper.BatteryLevelUpdated -= batteryLevelReadEventHandler;

                    // On InsufficientAuth the handler waits 100 ms, subscribes again and restarts
                    // the read. This repeats while that status keeps arriving, and the task
                    // completes on the first other status.
                    if (batteryLevelReadEventArgs.Status == BleConstants.GattCallbackStatus.InsufficientAuth)
                    {
                        Log.Info("ConnectDetailActivity - Pairing error, need to re-pair again", null, nameof(this.ReadBatteryLevelAsync));
                        await Task.Delay(100);
                        seldetoCallbackHelper.BatteryLevelUpdated += batteryLevelReadEventHandler;
                        await _batteryLevel.StartReadAsync();
                    }
                    else
                    {
                        // Any status other than InsufficientAuth, not only success, completes the
                        // task with the level carried in the event args.
                        tcs.TrySetResult(batteryLevelReadEventArgs.BatteryLevel);
                    }
                }

                batteryLevelReadEventHandler = BatteryLevelUpdatedAction;

                // Subscribing before StartReadAsync means a callback raised while the read is
                // starting is not missed.
                seldetoCallbackHelper.BatteryLevelUpdated += batteryLevelReadEventHandler;

                await _batteryLevel.StartReadAsync();
            }

            // No timeout applies, so the await lasts until a qualifying callback arrives.
            return await tcs.Task;
        }
    }
}
