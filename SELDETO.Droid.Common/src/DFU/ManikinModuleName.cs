/*
 * One upper-case string constant for each module name: MAIN, POWER, AED, RA, CPR and BLE.
 */
namespace SELDETO.Droid.Common.DFU
{
	public static class ManikinModuleName
	{
		public const string Main = "MAIN";
		public const string Power = "POWER";
		public const string AED = "AED";
		public const string RA = "RA";
		public const string CPR = "CPR";
        public const string BLE = "BLE";
	}
}
