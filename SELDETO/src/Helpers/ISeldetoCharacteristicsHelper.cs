using Zalrevel.PCL.Bluetooth.BLE;
using SELDETO.PCL.Common;
using SELDETO.Sessions;
using System.Threading.Tasks;

namespace SELDETO.Helpers
{
	public interface ISeldetoCharacteristicsHelper
	{ 
		/// <summary>
		/// Reads Battery Level from service
		/// </summary>
		/// <returns></returns>
		Task<BleConstants.BatteryLevel> GetBatteryLevel(IDevice device);

		/// <summary>
		/// Reads specific Characteristic from service
		/// </summary>
		/// <returns></returns>
		Task<CharacteristicReadEventArgs> GetCharacteristic(System.Guid characteristic);

		/// <summary>
		/// Sets up battery listener for device to provide an updated every 30 seconds
		/// </summary>
		Task StartListeningForBatteryUpdates();

		/// <summary>
		/// Write (send) payload to specific Characteristic
		/// </summary>
		/// <param name="characteristic"></param>
		/// <param name="data"></param>
		/// <returns></returns>
		Task<WriteEventArgs> WriteCharacteristic(System.Guid characteristic, byte[] data);

		/// <summary>
		/// Gets manikin firmware version
		/// </summary>
		/// <returns></returns>
		Task<string> GetFirmwareVersion();

		/// <summary>
		/// Get Serial Number of attached device.
		/// </summary>
		/// <returns>
		/// Returns Manikin serial number as read over BLE. Null is returned upon timeout or other similar events. 
		/// </returns>
		Task<string> GetSerialNumber();

        /// <summary>
        /// Changes the mode of the attached device. 
        /// </summary>
        /// <param name="device">The device to configure</param>
        /// <param name="mode"></param>
        /// <remarks>Added for GovCertService</remarks>
        /// <returns>The result of the asynchronous operation.</returns>
        Task<BleConstants.GattCallbackStatus?> ChangeRaceMode(IDevice device, MovingAverageScoringModeEnum mode);
    }
}
