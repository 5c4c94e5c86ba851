/*
 * Runs infant choking training on the connected Little Baby manikins through the Bluetooth adapter.
 * Each baby gets a session helper whose session control notifies this service. With automatic
 * feedback on, every baby is armed to start its audio feedback (crying) by itself, and is armed
 * again after each cry; with it off, the trainer makes a baby cry from the app. A session control
 * value of 255 from an armed baby means the baby cried. Cries are logged with their reason.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SELDETO.Helpers;
using SELDETO.PCL.Common;
using SELDETO.PCL.Helpers;
using SELDETO.PCL.Models;
using Zalrevel.Common.PCL;
using Zalrevel.PCL.Bluetooth.BLE;
using Zalrevel.PCL.Common.EventHub.Events;
using Zalrevel.PCL.Common.Helpers;

namespace SELDETO.PCL.Forms.Common.Choking
{
    public class ChokingService : IChokingService
    {
        public event EventHandler<DeviceConnectionEventArgs> DeviceDisconnected;
        public event EventHandler<IDevice> BabyCried;

        private readonly IAdapter _adapter;
        /// <summary>
        /// Both maps are keyed by device ID and are filled, shrunk and cleared together, so a baby
        /// has a helper exactly when it appears in _babies.
        /// </summary>
        private readonly Dictionary<Guid, IDevice> _babies = new Dictionary<Guid, IDevice>();
        private readonly Dictionary<Guid, ISessionHelper> _sessionHelpers = new Dictionary<Guid, ISessionHelper>();
        /// <summary>
        /// The characteristic handler reads this to decide whether a 255 counts as a cry and
        /// whether to re-arm the baby.
        /// </summary>
        private bool _autoFeedback;

        public ChokingService(IAdapter adapter)
        {
            _adapter = adapter;
        }

        public IList<IDevice> GetConnectedBabies()
        {
            // A connected device counts as a baby only if its manufacturer data marks it as a
            // Little Baby. Devices without that data are skipped.
            return _adapter.ConnectedDevices.Values.Where(x => x.ManufacturerData != null && x.ManufacturerData.IsLittleBaby).ToList();
        }

        /// <summary>
        /// Adapter events are subscribed first, then each connected baby gets a fresh helper with
        /// session-control notifications started. Babies that connect later are not added. The work
        /// is synchronous, so the method returns an already completed task.
        /// </summary>
        public Task InitChokingSession()
        {
            _adapter.DeviceDisconnected += AdapterOnDeviceDisconnected;
            _adapter.CharacteristicChanged += AdapterOnCharacteristicChanged;

            foreach (var baby in GetConnectedBabies())
            {
                var sessionHelper = new SessionHelperBase();
                sessionHelper.InitializeCharacteristics(baby.Characteristics);
                sessionHelper.SessionControl.StartNotificationUpdates();
                _babies[baby.ID] = baby;
                _sessionHelpers[baby.ID] = sessionHelper;
            }

            return Task.CompletedTask;
        }

        public async Task EnableAutoFeedbackAsync()
        {
            _autoFeedback = true;
            // ToList takes a snapshot, so a disconnect that removes a helper during an await
            // doesn't break the loop. Babies are armed one after another.
            foreach (var sessionHelper in _sessionHelpers.Values.ToList())
            {
                await sessionHelper.AutoStartAsync(SessionType.Choking, BleConstants.DeviceType.LittleBaby);
            }
        }

        public void DisableAutoFeedback()
        {
            // Cleared before the aborts, so the handler ignores any notification those aborts
            // cause.
            _autoFeedback = false;
            foreach (var sessionHelper in _sessionHelpers.Values.ToList())
            {
                sessionHelper.Abort();
            }
        }

        public async Task MakeBabyCry(Guid id)
        {
            // An unknown ID does nothing. Otherwise the cry is reported and logged as app-caused
            // as soon as StartAsync completes, without waiting for a 255.
            if (!_sessionHelpers.TryGetValue(id, out var sessionHelper))
                return;

            await sessionHelper.StartAsync(SessionType.Choking, BleConstants.DeviceType.LittleBaby);
            Cried(_babies[id], SeldetoConstants.LittleBabyCryReason.AppInteraction);
        }

        public async Task<bool> IsBatteryLow(Guid id)
        {
            // An unknown ID gives false. Otherwise the level is read from the device and compared
            // with Low.
            if (!_babies.TryGetValue(id, out var baby))
                return false;

            return await new SeldetoCharacteristicsHelper(baby.Characteristics).GetBatteryLevel(baby) == BleConstants.BatteryLevel.Low;
        }

        public void EndChokingSession()
        {
            // Unsubscribes first, so these aborts reach no handler. Then it aborts each baby,
            // stops its notifications and empties both maps, so a later InitChokingSession starts
            // fresh.
            _adapter.DeviceDisconnected -= AdapterOnDeviceDisconnected;
            _adapter.CharacteristicChanged -= AdapterOnCharacteristicChanged;

            foreach (var sessionHelper in _sessionHelpers.Values)
            {
                sessionHelper.Abort();
                sessionHelper.SessionControl.StopNotificationUpdates();
            }

            _sessionHelpers.Clear();
            _babies.Clear();
        }

        private void AdapterOnDeviceDisconnected(object sender, DeviceConnectionEventArgs e)
        {
            // Devices outside this session are ignored. For a baby, its entry and its helper are
            // dropped and the event is forwarded.
            if (!_babies.Remove(e.Device.ID))
                return;

            _sessionHelpers.Remove(e.Device.ID);
            DeviceDisconnected?.Invoke(this, e);
        }

        private async void AdapterOnCharacteristicChanged(object sender, CharacteristicReadEventArgs e)
        {
            // Only an armed baby cries by itself; with automatic feedback off, 255 follows the app's own abort.
            if (!_autoFeedback ||
                e.Characteristic?.ID != SeldetoConstants.Characteristic.SessionService.SessionControl ||
                !_sessionHelpers.TryGetValue(e.Characteristic.DeviceId, out var sessionHelper) ||
                e.Characteristic.Value == null ||
                ByteParserHelper.GetU8(e.Characteristic.Value, 0) != 255)
            {
                return;
            }

            // The lookup here always finds the baby, because its helper was found and both maps
            // share their keys.
            Cried(_babies[e.Characteristic.DeviceId], SeldetoConstants.LittleBabyCryReason.ManikinInteraction);

            if (_autoFeedback)
            {
                // Re-arms the baby: Abort ends the finished session, and AutoStartAsync arms it
                // again to cry by itself.
                sessionHelper.Abort();
                await sessionHelper.AutoStartAsync(SessionType.Choking, BleConstants.DeviceType.LittleBaby);
            }
        }

        private void Cried(IDevice baby, string reason)
        {
            // BabyCried is raised before the cry is logged. The log entry records the device ID,
            // the display name and the reason string.
            BabyCried?.Invoke(this, baby);
            Log.Info(new LittleBabyCryEvent
            {
                Data = new LittleBabyCryEventData
                {
                    LittleBabyCryingData = new LittleBabyCryEventDataCryEventData
                    {
                        LittleBabyDeviceId = baby.ID.ToString(),
                        LittleBabyName = baby.DisplayName,
                        LittleBabyCryingReason = reason
                    }
                }
            });
        }
    }
}
