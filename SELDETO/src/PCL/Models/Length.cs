namespace SELDETO.PCL.Models
{
	/// <summary>
	/// Length the CPR Meter will alert each person to switch after X number of minutes
	/// </summary>
	public enum Length
	{
		OneMinute = 1,
		TwoMinutes,
		ThreeMinutes,
		FourMinutes,
		FiveMinutes,
		SixMinutes,
		SevenMinutes,
		EightMinutes,
		NineMinutes,
		TenMinutes,
		Infinity
	}
}
