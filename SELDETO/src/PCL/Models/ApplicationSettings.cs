/*
 * Saveable settings: guideline organization, session length, and separate settings for
 * compressions-only and thirty-two sessions.
 */
namespace SELDETO.PCL.Models
{
	public class ApplicationSettings : Zalrevel.Common.PCL.SaveableItem
	{
		public SELDETO.Guidelines.Organization Organization { get; set; }

		public SessionSetting CompressionsOnlySettings { get; set; }

		public SessionSetting ThirtyTwoSettings { get; set; }

		public Length SessionLength { get; set; }
	}
}
