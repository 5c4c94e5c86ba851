namespace SELDETO.PCL.Common
{
	/// <summary>
	/// Source of session control, rate, and depth commands sent to to the manikin CPR Meter
	/// </summary>
	public static class Commands
	{
		public enum Enumeration : byte
		{
			One = 0x01
		}

		/// <summary>
		/// Command to send to SessionControl Characteristic
		/// </summary>
		public enum SessionControl : byte
		{
			Stop = 0x00,
			Abort = 0x01,
			Pause = 0x02,
			Start = 0x03,
			Autostart = 0x04,
			Config = 0xFF
		}

		public enum CompressionsOnly : byte
		{
			Compressions = 0xFF,
			Ventilations = 0x00
		}

		public enum FifteenTwo : byte
		{
			Compressions = 15,
			Ventilations = 2,
		}

		public enum ThirtyTwo : byte
		{
			Compressions = 30,
			Ventilations = 2
		}

		public enum Choking : byte
		{
			Compressions = 0x00,
			Ventilations = 0x00,
		}

		public enum Authentication : int
		{
			Authenticate = 0x01E240,
		}

		public enum PreVentilationUsage : byte
		{
			No = 0,
			AllowPreVents = 1,
			AllowPreVentsButScoreOnlyOnNumber = 2,
			AllowPreVentsButIgnore = 3,
		}
	}
}
