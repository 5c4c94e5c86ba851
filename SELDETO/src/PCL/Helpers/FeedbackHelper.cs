/*
 * Decodes a feedback packet's first two bytes. Byte 0 becomes a FeedbackType and byte 1 a
 * FeedbackLevel; any code outside the three listed values of each maps to Unknown.
 */
using static SELDETO.PCL.Common.SeldetoConstants;

namespace SELDETO.PCL.Helpers
{
	public static class FeedbackHelper
    {
		public static FeedbackType GetFeedbackType(byte[] value)
		{
			var type = value[0];
			switch (type)
			{
				case (int)FeedbackType.IncompleteRelease:
				case (int)FeedbackType.CompressionDepthTooShallow:
				case (int)FeedbackType.CompressionDepthTooDeep:
					return (FeedbackType)type;
				default:
					return FeedbackType.Unknown;
			}
		}

		public static FeedbackLevel GetFeedbackLevel(byte[] value)
		{
			// An array shorter than two bytes throws IndexOutOfRangeException here, even if byte 0
			// was read without error.
			var level = value[1];
			switch (level)
			{
				case (int)FeedbackLevel.Ok:
				case (int)FeedbackLevel.Warning:
				case (int)FeedbackLevel.Alert:
					return (FeedbackLevel)level;
				default:
					return FeedbackLevel.Unknown;
			}
		}
	}
}
