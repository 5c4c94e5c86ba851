/*
 * Session kinds coded 0 to 6, with Unknown at 0x63, which is 99.
 */
namespace SELDETO.PCL.Models
{
	public enum SessionType
	{
		CompressionsOnly = 0x00,
		ThirtyTwo = 0x01,
		VentilationsOnly = 0x02,
		FifteenTwo = 0x03,
		Choking = 0x04,
		Training = 0x05,
		Test = 0x06,
		Unknown = 0x63,
	}
}
