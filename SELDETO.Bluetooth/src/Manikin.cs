/*
 * Wraps one BLE device as a manikin, deriving its name, identity and feature support from the
 * device's manufacturer data and discovered GATT characteristics. Async operations read or write
 * individual characteristics: battery level, the device name, the authentication handshake and,
 * through SettingsManager, session settings. Capability checks, battery lookup and authentication
 * all depend on the characteristic list being populated, so they only give meaningful results
 * after service discovery. Connection state, position, firmware details and race mode are plain
 * settable state kept for callers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Zalrevel.Common.PCL;
using Zalrevel.PCL.BLE.Authentication;
using Zalrevel.PCL.Bluetooth.BLE;
using Zalrevel.PCL.Common;
using Zalrevel.PCL.Common.Helpers;
using SELDETO.Guidelines;
using SELDETO.PCL.Common;
using SELDETO.Sessions;
using SELDETOTranslation.AppResources;

namespace SELDETO.Bluetooth
{
    public class Manikin : IManikin
    {
        /// <summary>
        /// Initialised to an empty handler so the event can be raised without a null check.
        /// </summary>
        public event EventHandler<Manikin> TimerElapsed = (e, x) => { };

        public IDevice Device { get; set; }
        /// <summary>
        /// Prefers the name carried in manufacturer data and falls back to the advertised device
        /// name when no manufacturer data exists.
        /// </summary>
        public string DeviceName => Device.ManufacturerData != null ? Device.ManufacturerData.DeviceName : Device.Name;
        public string RenamedDeviceName { get; set; }
        public string FirmwareVersion { get; set; }
        public string SerialNumber { get; set; }
        public bool NewFirmwareUpgradeAvailable { get; set; }
        public bool LowBattery { get; set; }
        public MovingAverageScoringModeEnum CurrentRaceMode { get; set; }
        public int Position { get; set; }
        /// <summary>
        /// Builds a new list on every access, so changes to the returned list do not reach the
        /// device.
        /// </summary>
        public List<ICharacteristic> Characteristics => Device.Characteristics.ToList();
        public ConnectionState ConnectionState { get; set; }
        public bool IsAuthenticated { get; private set; } = false;
        public DateTime? StartConnectingTime { get; set; }

        public Manikin(IDevice device)
        {
            Device = device;
        }

        /// <summary>
        /// Milliseconds elapsed since StartConnectingTime, measured on the local clock and rounded
        /// to a whole number; 0 while no start time is set.
        /// </summary>
        public double TimeToConnect
        {
            get
            {
                if (StartConnectingTime == null)
                {
                    return 0;
                }
                else
                {
                    return Math.Round((DateTime.Now - StartConnectingTime.Value).TotalMilliseconds);
                }
            }
        }

        /// <summary>
        /// Null means "unknown" (no device or no characteristics yet); otherwise true exactly when
        /// the moving-average scoring characteristic was discovered.
        /// </summary>
        public bool? SupportsRaceMode
        {
            get
            {
                if (Device == null)
                {
                    return null;
                }
                else if (Device.Characteristics == null)
                {
                    return null;
                }
                else
                {
                    return Device.Characteristics.FirstOrDefault(x => x.ID.Equals(SeldetoConstants.Characteristic.SessionService.MovingAverageScoring)) != null;
                }
            }
        }

        public static string GetSectionHeaderFromConnectionState(ConnectionState connectionState)
        {
            // Only CONNECTED maps to the connected header; every other state, including
            // intermediate ones, falls under available manikins.
            switch (connectionState)
            {
                case ConnectionState.CONNECTED:
                    return Localization.ConnectedManikins;
                default:
                    return Localization.AvailableManikins;
            }
        }

        /// <summary>
        /// Reads the first byte of the battery characteristic as an unsigned level and compares it
        /// with a per-device-type threshold: 15 for KWcpr, 10 for all others. For example, a
        /// reading of 12 is Low on KWcpr but High elsewhere. A device without the characteristic is
        /// reported as High.
        /// </summary>
        public async Task<BleConstants.BatteryLevel> GetBatteryLevelAsync()
        {
            var characteristic = Characteristics.FirstOrDefault(x => x.ID.Equals(BleConstants.Characteristic.BatteryService.BatteryLevel));
            if (characteristic != null)
            {
                var readEventArgs = await characteristic.StartReadAsync();
                var batteryLevelValue = ByteParserHelper.GetU8(readEventArgs.Characteristic.Value, 0);
                if (Device.ManufacturerData.DeviceType == BleConstants.DeviceType.KWcpr)
                {
                    if (batteryLevelValue <= 15)
                    {
                        return BleConstants.BatteryLevel.Low;
                    }
                    return BleConstants.BatteryLevel.High;
                }
                else
                {
                    if (batteryLevelValue <= 10)
                    {
                        return BleConstants.BatteryLevel.Low;
                    }
                    return BleConstants.BatteryLevel.High;
                }
            }
            return BleConstants.BatteryLevel.High;
        }

        public string SubHeading => GetSectionHeaderFromConnectionState(ConnectionState);

        /// <summary>
        /// Names that don't parse as an integer all map to 999999; for example "A12" yields 999999
        /// while "0042" yields 42.
        /// </summary>
        public int DeviceNameAsInt
        {
            get
            {
                var deviceName = 0;
                if (int.TryParse(DeviceName, out deviceName))
                {
                    return deviceName;
                }
                else
                {
                    return 999999;
                }
            }
        }
        public Guid ID => Device.ID;
        /// <summary>
        /// DFU mode is detected purely by the advertised name, not by manufacturer data.
        /// </summary>
        public bool IsInDfuMode => Device.Name == "DfuTarg";

        /// <summary>
        /// Writes the UTF-8 bytes of newName to the device-name characteristic of the device
        /// service. Success depends only on the GATT status being Success; failures are logged with
        /// the status and return false rather than throwing.
        /// </summary>
        public async Task<bool> Rename(string newName)
        {
            var deviceNameCharacteristic = await (await Device.GetServiceAsync(SeldetoConstants.Service.ZalrevelDevice)).GetCharacteristicAsync(SeldetoConstants.Characteristic.ZalrevelDeviceService.DeviceName);
            var nameToSet = Encoding.UTF8.GetBytes(newName);
            var ret = await deviceNameCharacteristic.WriteAsync(nameToSet);
            var renamed = ret.Status == BleConstants.GattCallbackStatus.Success;

            if (!renamed)
            {
                Log.Info("Failed_Rename_Device", new Dictionary<string, string>
                {
                    { "NewName", newName },
                    { "Error", ret.Status.ToString() }
                },  "Rename");
            }
            else
            {
                // DeviceName reads manufacturer data ahead of Device.Name, so the adapter is asked
                // to purge that data for this device after a successful rename.
                Device.Adapter.PurgeManufacturerData(Device);
            }

            return renamed;
        }

        /// <summary>
        /// Writes the authentication key, then polls the status characteristic up to six times, 50
        /// ms apart. Ok or Recovered sets IsAuthenticated and returns that status; after the sixth
        /// failed read an exception is thrown.
        /// </summary>
        public async Task<AuthenticationStatus> AuthenticateAsync()
        {
            // Cleared first so a failed or throwing attempt never leaves a previous success in
            // place.
            IsAuthenticated = false;

            // First throws if the authentication characteristics were not discovered.
            var authenticateCharacteristic = Device.Characteristics.First(x => x.ID.Equals(Constants.Characteristic.AuthenticationService.Authenticate));
            var _authenticateStatus = Device.Characteristics.First(x => x.ID.Equals(Constants.Characteristic.AuthenticationService.Status));

            var authWriteArgs = await authenticateCharacteristic.WriteAsync(Constants.Connection.AuthenticationKey);

            // A non-blank error string from the write is logged and rethrown before any status
            // polling starts.
            if (!string.IsNullOrWhiteSpace(authWriteArgs.Error))
            {
                var exc = new Exception(authWriteArgs.Error);
                Log.Error("authenticate_async.failed", exc, "BLEA0001", new Dictionary<string, string>
                {
                    { "message", authWriteArgs.Error }
                });
                throw exc;
            }

            var readRetries = 0;
            var maxRetries = 6;

            while (readRetries < maxRetries)
            {
                var authStatus = ByteParser.AuthenticationService.GetAuthenticationStatus((await _authenticateStatus.StartReadAsync()).Characteristic.Value);

                if ((authStatus.Equals(AuthenticationStatus.Ok)) || (authStatus.Equals(AuthenticationStatus.Recovered)))
                {
                    Log.Info("authenticate_async.written", new Dictionary<string, string>
                    {
                        { "authentication_status", authStatus.ToString() }
                    }, "AuthenticateAsync");

                    IsAuthenticated = true;
                    return authStatus;
                }

                await Task.Delay(50);
                readRetries++;

                if (readRetries == maxRetries)
                {
                    throw new Exception("Could not read auth data from manikin");
                }
            }

            IsAuthenticated = false;

            return AuthenticationStatus.Recovered;
        }

        /// <summary>
        /// Thin async pass-through to SettingsManager for this manikin's device; the optional flags
        /// default to a deep write with 15-compression and race modes off.
        /// </summary>
        public async Task<Guidelines.Guidelines> UpdateSettingsAsync(bool enablePreventilations, bool enableAudio, bool deepWrite = true, bool is15CompressionsSupported = false, bool enable15CompressionsPerCycle = false, bool isRaceMode = false)
        {
            return await SettingsManager.WriteSettingsToDeviceAsync(Device, enablePreventilations, enableAudio, deepWrite, is15CompressionsSupported, enable15CompressionsPerCycle, isRaceMode);
        }

        public bool Supports15CompressionsMode
        {
            get
            {
                // Requires both a junior, Little Baby or Resusci Baby manikin in the manufacturer
                // data and a discovered CPR protocol characteristic.
                return (Device.ManufacturerData.IsJuniorManikin || Device.ManufacturerData.IsLittleBaby || Device.ManufacturerData.IsResusciBaby) && Device.Characteristics.FirstOrDefault(x => x.ID.Equals(SeldetoConstants.Characteristic.SessionService.CPRProtocol)) != null;
            }
        }

        public bool IsRequiredForceFirmwarUpdate { get; set; }
    }
}
