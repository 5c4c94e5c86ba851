/*
 * Module name strings that FirmwareProvider matches against firmware ModuleName and reported
 * module application ids.
 */
namespace SELDETO.Droid.Common.DFU
{
	public static class ManikinFirmwareFileModuleName
	{
		public const string MAIN = "main";
		public const string POWER = "28";
		public const string AED = "4";
		public const string RA = "23";
        public const string CPR = "8";
        public const string BLE = "ble";
    }
}
