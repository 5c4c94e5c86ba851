/*
 * Timing values in milliseconds for the lung status fade-in, display and fade-out animation.
 */
namespace SELDETO.Common
{
	public static class AnimationConstants
	{
		public static class Ventilation
		{
			public static long LungStatusFadeInMs = 500;
			public static long LungStatusShowMs = 1000;
			public static long LungStatusFadeOutMs = 400;
		}
    }
}
