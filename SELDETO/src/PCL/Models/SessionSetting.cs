/*
 * Plain data holder pairing a session type and length with a flag for suppressing a message.
 */
namespace SELDETO.PCL.Models
{
	public class SessionSetting
	{
		public SessionType SessionType { get; set; }

		public Length Length { get; set; }

		public bool DoNotShowMessageAgain { get; set; }
	}
}
