/*
 * Plain data holder for a connected manikin's serial number, firmware version, connect time and
 * 15-to-2 compression support.
 */
using Zalrevel.PCL.Bluetooth.BLE;

namespace SELDETO.PCL.JsonEventHub.JsonEventModels
{
	public class ManikinData
	{
		public string DeviceSerialNumber { get; set; } = null;
		public string FirmwareVersion { get; set; } = null;
		public long TimeToConnect { get; set; }
		public bool Supports15to2Compression { get; set; }

		public ManikinData()
		{ }
	}
}
