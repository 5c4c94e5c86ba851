namespace SELDETO.PCL.Models
{
	/// <summary>
	/// Enumeration of possible modes the CPR Meter might be in. Used to determine what to show on device during connection
	/// </summary>
	public enum SessionMode
	{
		Training = 0x00,
		InSessionTest = 0x01,
		Race = 0x02,
		RetroSpective = 0x03
	}
}
