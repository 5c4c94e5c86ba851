/*
 * Wraps a Bluetooth device that goes through authentication and adds device-specific reads and
 * checks on top of it. InitializeOnNewAdapter replaces the wrapped device with one on a new
 * adapter, connects and authenticates, and then discovers services and characteristics unless it
 * is skipping for DFU mode. Each read method fetches a service, then a characteristic, then issues
 * a single read.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zalrevel.PCL.Bluetooth.BLE;
using Zalrevel.PCL.BLE.Authentication;
using Zalrevel.PCL.Common.Helpers;
using SELDETO.DFU.Firmware.BleCharacteristics;
using SELDETO.PCL.Common;
using SELDETO.PCL.Helpers;
using SELDETO.PCL.Models;
using SELDETO.Services;

namespace SELDETO
{
    public class SeldetoDevice : AuthenticationDevice
    {
        private readonly IDevice device;

        public SeldetoDevice(IDevice device) : base(device)
        {
            Log.Debug($"qcprdevice.new:ID: {device.ID}");
            this.device = device;
        }

        public async Task<CharacteristicReadEventArgs> ReadFirmwareAsync()
        {
            // Chains the service lookup, the characteristic lookup and the read of the firmware
            // revision string, returning the raw read result rather than a parsed string.
            return await (await (await _device.GetServiceAsync(BleConstants.Service.DeviceInformation))
                .GetCharacteristicAsync(BleConstants.Characteristic.DeviceInformation.FirmwareRevisionString))
                .StartReadAsync();
        }

        public async Task<SeldetoDevice> InitializeOnNewAdapter(bool skipAuthenticationIfDfuMode = false)
        {

            Log.Info("qcprdevice_initialize.start", new Dictionary<string, string> { { "skipAuthenticationIfDfuMode", skipAuthenticationIfDfuMode.ToString() } });

            // The wrapped device is replaced here, so later calls that use _device work against
            // the instance on the new adapter.
            _device = await _device.GetDeviceOnNewAdapterAsync();

            Log.Info("qcprdevice_initialize.new_adapter_connected");

            await ConnectAndAuthenticateAsync(skipAuthenticationIfDfuMode);

            Log.Info("qcprdevice_initialize.authenticated");

            // When the flag is true, service and characteristic discovery is skipped entirely;
            // only connection and authentication happen.
            if (!skipAuthenticationIfDfuMode)
            {
                var seldetoServiceHelper = new SeldetoServiceHelper();
                await seldetoServiceHelper.FindAndAddServicesAndCharacteristicsAsync(_device);

                Log.Info("qcprdevice_initialize.characteristics_initialized", new Dictionary<string, string> {
                    {"count", _device.Characteristics?.Count.ToString()} 
                });
            }

            Log.Info("qcprdevice_initialize.finish");

            // Returns this same instance so callers can chain further calls after initialization.
            return this;
        }

        public async Task<string> ReadSerialNumberAsync()
        {
            var service = await _device.GetServiceAsync(BleConstants.Service.DeviceInformation);

            // A missing service yields null, but a missing characteristic yields an empty string,
            // so callers can tell the two cases apart.
            if (service is null)
            {
                return null;
            }

            var characteristic = await service.GetCharacteristicAsync(BleConstants.Characteristic.DeviceInformation.SerialNumberString);

            if (characteristic is null)
            {
                return string.Empty;
            }

            var response = await characteristic.StartReadAsync();

            return response.Characteristic.StringValue;
        }

        public async Task<BleConstants.BatteryLevel> ReadBatteryLevelAsync(SeldetoCallbackHelper seldetoCallbackHelper)
        {
            return await new BatteryService(_device).ReadBatteryLevelAsync(seldetoCallbackHelper);
        }

        /// <summary>
        /// True only when the manufacturer data marks a junior, little baby or Resusci baby manikin
        /// and the device exposes the CPR protocol characteristic; both conditions are required.
        /// </summary>
        public bool Supports15CompressionsMode =>
        (Device.ManufacturerData.IsJuniorManikin || Device.ManufacturerData.IsLittleBaby || Device.ManufacturerData.IsResusciBaby) &&
            Device.Characteristics.FirstOrDefault(x => x.ID.Equals(SeldetoConstants.Characteristic.SessionService.CPRProtocol)) != null;

        public SessionType GetDeviceSessionType(SessionType session)
        {
            // Example: a FifteenTwo request on a device without 15-compression support becomes
            // ThirtyTwo; every other combination passes the requested type through unchanged.
            if (!Supports15CompressionsMode && session == SessionType.FifteenTwo)
            {
                return SessionType.ThirtyTwo;
            }
            return session;
        }

        public async Task<bool> isResusciModuleCorruptAsync()
        {
            // Devices without manufacturer data, or not flagged as a Resusci manikin, report not
            // corrupt without reading any module information.
            if (_device.ManufacturerData != null && _device.ManufacturerData.IsResusciManikin)
            {
                var characteristicsProvider = new ModuleInformationProvider();
                var moduleDescription = await characteristicsProvider.LoadCharacteristics(_device);

                foreach (var module in moduleDescription)
                {
                    //Check for corrupted module (ApplicationVersion = "-")
                    if (module.ApplicationVersion == "-") return true;
                }
            }
            return false;
        }
    }
}
