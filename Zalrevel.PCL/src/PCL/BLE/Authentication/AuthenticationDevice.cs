/*
 * A device that must authenticate before it takes commands. Authentication writes the key to the
 * Authenticate characteristic of the authentication service, then reads the Status characteristic
 * (up to six times, 50 ms apart) until it reports Ok or Recovered.
 */
using System;
using System.Threading.Tasks;
using SELDETO.PCL.Common;
using Zalrevel.PCL.Bluetooth.BLE;

namespace Zalrevel.PCL.BLE.Authentication
{
    /// <summary>
    /// The first byte of the authentication Status characteristic.
    /// </summary>
    public enum AuthenticationStatus : byte
    {
        Ok = 1,
        Recovered = 2,
        Unknown = 255
    }

    public class AuthenticationReadEventArgs : BaseEventArgs
    {
        public AuthenticationStatus AuthenticationStatus { get; set; }
    }

    public abstract class AuthenticationDevice
    {
        private const int StatusReadAttempts = 6;
        private const int StatusReadIntervalMilliseconds = 50;

        protected IDevice _device;

        protected AuthenticationDevice(IDevice device)
        {
            _device = device;
        }

        public IDevice Device => _device;

        public async Task<AuthenticationStatus> AuthenticateAsync()
        {
            var service = await _device.GetServiceAsync(Constants.Service.Authentication)
                ?? throw new InvalidOperationException($"{_device.DisplayName} has no authentication service");
            var authenticate = await service.GetCharacteristicAsync(Constants.Characteristic.AuthenticationService.Authenticate);
            var status = await service.GetCharacteristicAsync(Constants.Characteristic.AuthenticationService.Status);

            var written = await authenticate.WriteAsync(Constants.Connection.AuthenticationKey);
            if (!string.IsNullOrWhiteSpace(written.Error) || written.Status != BleConstants.GattCallbackStatus.Success)
            {
                throw new Exception(written.Error ?? $"Authentication write failed: {written.Status}");
            }

            for (var attempt = 0; attempt < StatusReadAttempts; attempt++)
            {
                var authenticationStatus = ByteParser.AuthenticationService.GetAuthenticationStatus((await status.StartReadAsync()).Characteristic.Value);
                if (authenticationStatus == AuthenticationStatus.Ok || authenticationStatus == AuthenticationStatus.Recovered)
                {
                    return authenticationStatus;
                }
                await Task.Delay(StatusReadIntervalMilliseconds);
            }
            throw new Exception($"{_device.DisplayName} did not confirm the authentication");
        }

        /// <summary>
        /// Connects the device through its adapter and authenticates it; a device waiting for a firmware
        /// update is not authenticated when skipAuthenticationIfDfuMode is set.
        /// </summary>
        public async Task ConnectAndAuthenticateAsync(bool skipAuthenticationIfDfuMode)
        {
            _device = await _device.Adapter.ConnectToDeviceAsync(_device);

            if (skipAuthenticationIfDfuMode && (_device.isBootloaderMode
                || _device.ManufacturerData?.OperatingMode == ManufacturerData.DfuTargetOperatingMode))
            {
                return;
            }
            await AuthenticateAsync();
        }
    }
}
