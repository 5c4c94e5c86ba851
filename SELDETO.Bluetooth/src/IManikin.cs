/*
 * Describes a connected training manikin as ManikinManager sees it: its BLE device, identity and
 * firmware data, upgrade and battery flags, and the connection state the manager moves it through.
 * The async members talk to the device itself to read the battery, rename it, authenticate and
 * write settings. ManikinManager looks entries up by ID and replaces them through
 * AddOrUpdateManikin.
 */
using System;
using System.Collections.Generic;
using Zalrevel.PCL.Bluetooth.BLE;
using System.Threading.Tasks;
using System.Timers;
using Zalrevel.PCL.BLE.Authentication;
using Zalrevel.PCL.Common;
using SELDETO.Sessions;

namespace SELDETO.Bluetooth
{
    public interface IManikin
    {
        IDevice Device { get; set; }

        string DeviceName { get; }

        string RenamedDeviceName { get; set; }

        string FirmwareVersion { get; set; }

        string SerialNumber { get; set; }

        bool NewFirmwareUpgradeAvailable { get; set; }

        bool IsRequiredForceFirmwarUpdate { get; set; }

        bool LowBattery { get; set; }

        bool? SupportsRaceMode { get; }

        MovingAverageScoringModeEnum CurrentRaceMode { get; set; }


        int Position { get; set; }

        List<ICharacteristic> Characteristics { get; }
        string SubHeading { get; }
        /// <summary>
        /// ManikinManager sets this to CONNECTING when a connect begins, to CONNECTED once the
        /// connected handler passes authentication, and back to NOT_CONNECTED on a connect timeout.
        /// </summary>
        ConnectionState ConnectionState { get; set; }
        int DeviceNameAsInt { get; }
        Guid ID { get; }
        bool IsInDfuMode { get; }
        /// <summary>
        /// Stamped with the local time by ManikinManager.SetManikinAsConnected when a connection
        /// attempt starts.
        /// </summary>
        DateTime? StartConnectingTime { get; set; }
        event EventHandler<Manikin> TimerElapsed;

        Task<BleConstants.BatteryLevel> GetBatteryLevelAsync();
        Task<bool> Rename(string newName);

        Task<AuthenticationStatus> AuthenticateAsync();

        bool Supports15CompressionsMode { get; }

        /// <summary>
        /// ManikinManager.UpdateSettingsOnDeviceAsync rediscovers services and authenticates before
        /// calling this, and passes its arguments through unchanged.
        /// </summary>
        Task<SELDETO.Guidelines.Guidelines> UpdateSettingsAsync(bool enablePreventilations, bool enableAudio,
            bool deepWrite = true, bool is15CompressionsSupported = false, bool enable15CompressionsPerCycle = false, bool isRaceMode = false);

        double TimeToConnect { get; }
    }
}
