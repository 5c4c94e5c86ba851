/*
 * Keeps one session helper and one callback helper per manikin, keyed by device ID, in two
 * dictionaries that share their keys with the connected-baby list. InitChokingSession must run
 * first, because it builds that list and both dictionaries. The disconnect handler and the end
 * command then read and shrink them. Each callback helper raises SessionControlUpdated, which
 * aborts and auto-starts that device's session and then writes a cry event. Ending, whether from
 * the command or after the last disconnect, unhooks and stops every remaining helper before
 * ExitChokingPage is raised.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zalrevel.Common.PCL;
using Zalrevel.PCL.Bluetooth.BLE;
using Zalrevel.PCL.Common.Helpers;
using SELDETO.PCL.Helpers;
using SELDETO.PCL.Models;
using Xamarin.Forms;
using SELDETO.PCL.Common;
using SELDETOTranslation.AppResources;

namespace SELDETO.PCL.Forms.Common.Choking
{
    public class ChokingViewModel
    {
        #region event

        /// <summary>
        /// Raised only by EndSession, after all remaining handlers have been removed.
        /// </summary>
        public event EventHandler ExitChokingPage;

        #endregion

        #region fields
        /// <summary>
        /// Holds only manikins whose manufacturer data marks them as a little baby. Entries are
        /// removed on disconnect, and the count that remains decides whether the mode ends.
        /// </summary>
        private IList<IDevice> _connectedBabies;
        /// <summary>
        /// Factories supplied by the caller. One session helper and one emitter are made for each
        /// manikin.
        /// </summary>
        private readonly Func<ISessionHelper> _createSessionHelper;
        private readonly Func<IDevice, ICharacteristicsEventEmitter> _createEmitter;
        private Dictionary<Guid, ISessionHelper> _sessionHelperList;
        private Dictionary<Guid, SeldetoCallbackHelper> _callbackHelperList;
        #endregion

        #region properties

        public string Choking => Localization.ChokingInfantMode;
        public string Active => Localization.ChokingActive;
        public string Start => Localization.ChokingStart;
        public string Blows => Localization.ChokingBlows;
        public string Thrusts => Localization.ChokingThrusts;
        public string Apply => Localization.ChokingApply;
        public string End => Localization.ChokingEnd;
        public Command EndSessionCommand { get; }
        #endregion

        #region constructor

        public ChokingViewModel(Func<ISessionHelper> createSessionHelper, Func<IDevice, ICharacteristicsEventEmitter> createEmitter)
        {
            _createSessionHelper = createSessionHelper;
            _createEmitter = createEmitter;
            EndSessionCommand = new Command(() => { EndSession(); });
        }

        #endregion


        #region control actions

        private void EndSession()
        {
            RemoveHandlers();
            ExitChokingPage?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Manikins are set up one after another: each auto-start is awaited before the next
        /// manikin is handled, and a manikin's helpers join the dictionaries before its start
        /// is awaited.
        /// </summary>
        public async void InitChokingSession(IEnumerable<IDevice> connectedManikins)
        {
            _connectedBabies = connectedManikins.Where(x => x.ManufacturerData.IsLittleBaby).ToList();
            _sessionHelperList = new Dictionary<Guid, ISessionHelper>();
            _callbackHelperList = new Dictionary<Guid, SeldetoCallbackHelper>();

            foreach (var baby in _connectedBabies)
            {
                var sessionHelper = _createSessionHelper();
                var emitter = _createEmitter(baby);
                var callbackHelper = new SeldetoCallbackHelper(emitter, baby);
                callbackHelper.SessionControlUpdated += SessionControlUpdated;

                // Dictionary.Add throws if two manikins share the same ID.
                _sessionHelperList.Add(baby.ID, sessionHelper);
                _callbackHelperList.Add(baby.ID, callbackHelper);

                sessionHelper.InitializeCharacteristics(baby.Characteristics);
                sessionHelper.SessionControl.StartNotificationUpdates();
                await sessionHelper.AutoStartAsync(SessionType.Choking, BleConstants.DeviceType.LittleBaby);
            }
        }

        private async void SessionControlUpdated(object sender, CharacteristicReadEventArgs e)
        {
            // Reads the first byte as an unsigned 8-bit value. Only a value of 255 triggers the
            // restart and the log, and a null value is ignored.
            if (e.Characteristic.Value !=null && ByteParserHelper.GetU8(e.Characteristic.Value, 0) == (byte) 255)
            {
                // The restart is awaited before logging, so the cry event is written only after
                // the new session has started.
                await RestartCryingSession(e.Device);
                await LogBabyCryToCloud(e.Device);
            }
        }

        private async Task RestartCryingSession(IDevice device)
        {
            // Aborts, then auto-starts with the same session type and device type used at init, so
            // the restarted session matches the first one.
            _sessionHelperList[device.ID].Abort();
            await _sessionHelperList[device.ID].AutoStartAsync(SessionType.Choking, BleConstants.DeviceType.LittleBaby);
        }

        private async Task LogBabyCryToCloud(IDevice device)
        {
            await Task.Delay(2000);
            var serialNumber = await device.GetSerialNumberAsync();
            var reason = SeldetoConstants.LittleBabyCryReason.ManikinInteraction;
            var littleBabyCryEvent = new Dictionary<string, string>()
            {
                {"LittleBabyDeviceId", device.ID.ToString()},
                {"LittleBabyName", device.DisplayName},
                {"LittleBabySerialNumber", serialNumber },
                {"LittleBabyCryingReason", reason}
            };
            // The same four values are logged twice: once as a named key-value event and once as a
            // typed event object.
            Log.Info("little_baby_cry", littleBabyCryEvent, "LogBabyCryToCloud");
            Log.Info(new Zalrevel.PCL.Common.EventHub.Events.LittleBabyCryEvent()
            {
                Data = new Zalrevel.PCL.Common.EventHub.Events.LittleBabyCryEventData()
                {
                    LittleBabyCryingData = new Zalrevel.PCL.Common.EventHub.Events.LittleBabyCryEventDataCryEventData()
                    {
                        LittleBabyDeviceId = device.ID.ToString(),
                        LittleBabyName = device.DisplayName,
                        LittleBabySerialNumber = serialNumber,
                        LittleBabyCryingReason = reason
                    }
                }
            });
        }

        public void BabyDisconnected(IDevice device)
        {
            // Removing an unknown ID does nothing. SingleOrDefault then yields null, and removing
            // null leaves the list unchanged, but an alert is still shown.
            SeldetoCallbackHelper removedCallbackHelper;
            if (_callbackHelperList.TryGetValue(device.ID, out removedCallbackHelper))
                removedCallbackHelper.SessionControlUpdated -= SessionControlUpdated;
            ISessionHelper removedSessionHelper;
            if (_sessionHelperList.TryGetValue(device.ID, out removedSessionHelper))
                removedSessionHelper.SessionControl.StopNotificationUpdates();
            _sessionHelperList.Remove(device.ID);
            _callbackHelperList.Remove(device.ID);
            var connectedBaby = _connectedBabies.SingleOrDefault(baby => baby.ID == device.ID);
            _connectedBabies.Remove(connectedBaby);
            // With no manikin left, the alert is awaited before EndSession runs, so the page
            // closes only after the trainer dismisses it. Both steps are posted to the main
            // thread.
            if (_connectedBabies.Count == 0)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Application.Current.MainPage.DisplayAlert(Localization.SessionEnded, Localization.AllManikinsDisconnected, Localization.Ok);

                    EndSession();
                });
            }
            else
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Application.Current.MainPage.DisplayAlert(Localization.ManikinDisconnected, $"{Localization.ManikinWithName} {device.DisplayName}", Localization.Ok);
                });
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Walks only the manikins still in the list, so helpers already dropped on disconnect are
        /// not touched. For each one it aborts the session, unsubscribes, and stops notifications.
        /// </summary>
        private void RemoveHandlers()
        {
            foreach (var baby in _connectedBabies)
            {
                if (!_sessionHelperList.ContainsKey(baby.ID) || !_callbackHelperList.ContainsKey(baby.ID))
                    continue;
                _sessionHelperList[baby.ID].Abort();
                _callbackHelperList[baby.ID].SessionControlUpdated -= SessionControlUpdated;
                _sessionHelperList[baby.ID].SessionControl.StopNotificationUpdates();
            }
        }

        #endregion
    }
}
