/*
 * Contract for finding and controlling manikins over Bluetooth: scanning, connecting,
 * disconnecting, removing, renaming and writing settings. Known manikins are exposed as a list,
 * and connection and firmware changes are reported through events. Many operations come in pairs,
 * one taking an IDevice and one taking a Guid.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zalrevel.PCL.Bluetooth.BLE;
using SELDETO.Bluetooth.Firmware;
using SELDETO.Guidelines;
using SELDETO.Helpers;

namespace SELDETO.Bluetooth
{
    public interface IManikinManager
    {
        List<IManikin> Manikins { get; }

        ISeldetoCharacteristicsHelper CharacteristicsHelper { get; set; }

        bool LogLifetimeData { get; set; }

        event EventHandler<DeviceDiscoveredEventArgs> OnManikinSeen;

        event EventHandler<DeviceConnectionEventArgs> OnManikinConnected;

        event EventHandler<DeviceConnectionEventArgs> OnManikinDisconnected;

        event EventHandler<DeviceConnectionEventArgs> OnManikinConnectTimeout;

        /// <summary>
        /// Unlike the firmware event below, this event carries only BaseEventArgs, with no
        /// FirmwareUpgradeEventArgs.
        /// </summary>
        event EventHandler<BaseEventArgs> OnManikinConnectedRequiresFirmwareUpgrade;

        event EventHandler<FirmwareUpgradeEventArgs> OnManikinConnectedLocationFirmwareUpgrade;

        event EventHandler<DeviceConnectionEventArgs> OnManikinAdded;

        void AddOrUpdateManikin(IManikin manikin, bool addToTop = false);

        void ConnectToDevice(IDevice device);

        void DisconnectDevice(IDevice device);

        void DisconnectAllDevices();

        void RemoveDevice(IDevice device);

        /// <summary>
        /// This overload identifies the device by its Guid, for callers that have no IDevice to
        /// pass.
        /// </summary>
        void RemoveDevice(Guid deviceId);

        void StopScanning();

        void SetManikinAsConnected(Guid id);

        void SetManikinAsDisconnected(Guid deviceId);

        bool IsConnectedToDevice(IDevice device);

        bool IsConnectedToDevice(Guid id);

        IManikin ManikinFromId(Guid id);

        Task RenameDevice(IManikin manikin, string newName);

        Task StartScanningAsync(bool autoStopScan);

        /// <summary>
        /// Guidelines.Guidelines names the type inside the SELDETO.Guidelines namespace. Only the
        /// first two flags are required; deepWrite defaults to true and the last three to false.
        /// </summary>
        Task<Guidelines.Guidelines> UpdateSettingsOnDeviceAsync(IManikin manikin,
            bool enablePreventilations,
            bool enableAudio,
            bool deepWrite = true,
            bool is15CompressionsSupported = false,
            bool enable15CompressionsPerCycle = false,
            bool isRaceMode = false);
    }
}
