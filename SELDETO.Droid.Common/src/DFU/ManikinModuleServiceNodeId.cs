/*
 * Node ids as reported by manikin modules; FirmwareProvider compares ModuleNodeId against MAIN.
 */
namespace SELDETO.Droid.Common.DFU
{
	public static class ManikinModuleServiceNodeId
    {
        public const string MAIN = "128";

        public const string POWER = "2";
		public const string AED = "10";
		public const string RA = "11";
        public const string CPR = "11";
    }
}
