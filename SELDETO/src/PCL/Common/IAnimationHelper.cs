namespace SELDETO.PCL.Common
{
    /// <summary>
	/// Animation helper
	/// </summary>
	public interface IAnimationHelper
    {
        #region Methods
        /// <summary>
        /// If given rate is considered within right ranges
        /// </summary>
        /// <param name="rate">Provided rate</param>
        /// <returns>True if rate is between 100 and 120</returns>
        bool IsRateJustRight(int rate);

        /// <summary>
        /// Creates and returns new animations
        /// </summary>
        /// <param name="rate">Rate to animate to</param>
        /// <param name="currentRate">Current Rate</param>
        /// <param name="speedometerArrow">The arrow animation should be attached to</param>
		void RotateArrow(int rate, int currentRate, object speedometerArrow);

        /// <summary>
        /// Gets the resulted angle for the animation
        /// </summary>
        float GetArrowAngle(int rate);

        /// <summary>
        /// Sets the attach target for an animation
        /// </summary>
        /// <param name="arrow">View to attach the animation to</param>
		void SetAnimation(object arrow);

        /// <summary>
        /// Creates and runs a Mirror back animation (Scale y from -1 to 1 over half a second)
        /// </summary>
        /// <param name="arrow">The target of the animation</param>
		void MirrorBack(object arrow);

        /// <summary>
        /// Creates and runs a Mirror animation (Scale Y axis from 1 to -1, duration half a second) 
        /// </summary>
        /// <param name="arrow">The target of the animation</param>
		void Mirror(object arrow);

        void FadeOutBackground(object target);

        /// <summary>
        /// Creates and runs a FadeIn, Pause and FadeOut animation
        /// </summary>
        /// <param name="view">The view the animation targets</param>
		void FadeInFadeOut(object view);
        void FadeInFadeOut(object view, long durationMilliSecondsIn, long durationMilliSecondsPause, long durationMilliSecondsOut);

        void FadeOut(object view, float duration = 0.15f);

        void FadeIn(object view, float duration = 0.15f);
        #endregion
    }
}
