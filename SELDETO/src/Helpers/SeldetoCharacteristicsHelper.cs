/*
 * Answers common device queries by searching a characteristic list supplied at construction for a
 * given ID and reading or writing the match. Methods using First (firmware version, battery
 * listening) throw InvalidOperationException when the characteristic is absent, while the others
 * return null, an empty string or a fallback value. ChangeRaceMode instead checks the device's own
 * characteristic list and hands the change to a new SessionsManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zalrevel.PCL.Bluetooth.BLE;
using SELDETO.PCL.Common;
using SELDETO.Sessions;

namespace SELDETO.Helpers
{
    public class SeldetoCharacteristicsHelper : ISeldetoCharacteristicsHelper
    {
        /// <summary>
        /// Enumerated afresh on every lookup; only the reference is kept, so changes to the
        /// underlying collection show up in later calls.
        /// </summary>
        private readonly IEnumerable<ICharacteristic> _characteristics;

        public SeldetoCharacteristicsHelper(IEnumerable<ICharacteristic> characteristics)
        {
            _characteristics = characteristics;
        }

        public async Task<string> GetFirmwareVersion()
        {
            var characteristic = _characteristics.First(x => x.ID.Equals(BleConstants.Characteristic.DeviceInformation.FirmwareRevisionString));
            var result = await characteristic.StartReadAsync();
            return ByteParser.DeviceInformationService.GetFirmwareRevisionString(result.Characteristic.Value);
        }

        public async Task<WriteEventArgs> WriteCharacteristic(Guid characteristic, byte[] data)
        {
            // Returns null for an unknown ID, and a WriteNotPermitted result without writing when
            // the characteristic is not writable.
            var target = _characteristics.FirstOrDefault(x => x.ID.Equals(characteristic));
            if (target == null)
                return null;

            if (!target.CanWrite)
                return new WriteEventArgs { Status = BleConstants.GattCallbackStatus.WriteNotPermitted };

            return await target.WriteAsync(data);
        }

        public async Task<CharacteristicReadEventArgs> GetCharacteristic(Guid characteristic)
        {
            var target = _characteristics.FirstOrDefault(x => x.ID.Equals(characteristic));
            if (target == null)
                return null;

            return await target.StartReadAsync();
        }

        public async Task StartListeningForBatteryUpdates()
        {
            // Performs one read of the battery level characteristic and discards the result.
            await _characteristics.First(x => x.ID.Equals(BleConstants.Characteristic.BatteryService.BatteryLevel)).StartReadAsync();
        }

        public async Task<string> GetSerialNumber()
        {
            var characteristic = _characteristics.FirstOrDefault(x => x.ID.Equals(BleConstants.Characteristic.DeviceInformation.SerialNumberString));
            if (characteristic == null)
                return string.Empty;

            var result = await characteristic.StartReadAsync();
            return result.Characteristic.StringValue;
        }

        public async Task<BleConstants.BatteryLevel> GetBatteryLevel(IDevice device)
        {
            var characteristic = _characteristics.FirstOrDefault(x => x.ID.Equals(BleConstants.Characteristic.BatteryService.BatteryLevel));
            // A missing characteristic and a failed read both report Full, so callers cannot tell
            // either apart from a real full reading.
            if (characteristic == null)
                return BleConstants.BatteryLevel.Full;

            var result = await characteristic.StartReadAsync();
            if (result.Status != BleConstants.GattCallbackStatus.Success)
                return BleConstants.BatteryLevel.Full;

            return ByteParser.BatteryService.GetBatteryStatus(device, result.Characteristic.Value);
        }

        public async Task<BleConstants.GattCallbackStatus?> ChangeRaceMode(IDevice device, MovingAverageScoringModeEnum mode)
        {
            // Only checks that the scoring characteristic exists on the device; the returned
            // status comes from SessionsManager.
            var characteristic = device.Characteristics.FirstOrDefault(x => x.ID.Equals(SeldetoConstants.Characteristic.SessionService.MovingAverageScoring));
            if (characteristic == null)
                return null;

            return await new SessionsManager(device).ChangeMovingAverageScoringMode(mode);
        }
    }
}
