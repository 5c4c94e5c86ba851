/*
 * Maps a compression rate to an angle for a speedometer arrow and runs the rotate, mirror and fade
 * animations used on score views. Callers pass views as object, and each method casts them to
 * ImageView, View or Java.Lang.Object. RotateArrow keeps the last angle in _currentAngle, so each
 * rotation starts where the previous one ended. SetAnimation keeps the last arrow so that its
 * animation can be cleared when another arrow is passed. The four public rate bounds define the
 * bands that GetArrowAngle and IsRateJustRight use.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Views.Animations;
using System;
using Android.Media;
using Android.Provider;
using Android.Animation;
using Android.Widget;
using SELDETO.Droid.Common;
using SELDETO.PCL.Common;

namespace SELDETO.Droid.Multimanikin.Helpers
{
    public class AnimationHelper : IAnimationHelper
    {
        #region Fields
        /// <summary>
        /// This holds the arrow from the last SetAnimation call, so that call can clear that
        /// arrow's animation before storing a new one. It is null until the first call.
        /// </summary>
        private ImageView _previousClickedArrow;
        private readonly BaseActionBarActivity _mainActivity;
        /// <summary>
        /// The angle the arrow was last rotated to. It starts at 0 and is used as the starting
        /// angle of the next rotation.
        /// </summary>
        private float _currentAngle;

        private const float ArrowPivotX = 0.5f;
        /// <summary>
        /// These pivot values are fractions of the arrow image's own width and height, because
        /// RotateArrow passes them as RelativeToSelf.
        /// </summary>
        private const float ArrowPivotY = 0.7739307f;
        /// <summary>
        /// The bounds must stay strictly increasing: RateMinimum &lt; RateLowestOk &lt;
        /// RateHighestOk &lt; RateMaximum. If two neighbouring bounds are equal, GetAngle divides
        /// by a zero range and gives a non-finite angle.
        /// </summary>
        public byte RateLowestOk = 100;
        public byte RateHighestOk = 120;
        public byte RateMinimum = 80;
        public byte RateMaximum = 140;

        #endregion

        #region Constructors
        public AnimationHelper(BaseActionBarActivity mainActivity)
        {
            _mainActivity = mainActivity;
        }
        #endregion

        #region Implementation and overrides

        /// <summary>
        /// Both bounds are inclusive. With the defaults, 100 and 120 count as just right, while 99
        /// and 121 do not.
        /// </summary>
        public bool IsRateJustRight(int rate)
        {
            var lessThanMinimum = rate < RateLowestOk;
            var greaterThanMaximum = rate > RateHighestOk;
            var isInRange = !lessThanMinimum && !greaterThanMaximum;
            return isInRange;
        }

        public void RotateArrow(int rate, int currentRate, object speedometerArrow)
        {
            var angle = GetArrowAngle(rate);

            var arrow = (ImageView)speedometerArrow;
            // Changes of 1 degree or less are ignored, and _currentAngle is then left unchanged.
            // Small steps therefore add up until the gap passes 1 degree and one animation covers
            // all of it.
            if (Java.Lang.Math.Abs(angle - _currentAngle) > 1.0)
            {
                // FillAfter keeps the arrow at the new angle once the 400 ms animation ends,
                // instead of snapping back.
                var rotateAnimation = new RotateAnimation(_currentAngle, angle, Dimension.RelativeToSelf,
                        ArrowPivotX, Dimension.RelativeToSelf, ArrowPivotY)
                {
                    FillAfter = true,
                    Duration = 400
                };
                Animation rotatArrow = rotateAnimation;
                rotatArrow.SetInterpolator(_mainActivity, Android.Resource.Animation.AccelerateDecelerateInterpolator);
                arrow.StartAnimation(rotatArrow);
                _currentAngle = angle;
            }
        }

        /// <summary>
        /// The clamped rate falls into one of three 60-degree bands: 80 to 100 maps to -90 to -30,
        /// 100 to 120 maps to -30 to 30, and 120 to 140 maps to 30 to 90. For example, 110 gives
        /// -30 + 10*60/20 = 0, 130 gives 60, and a rate of 60 is clamped to 80 and gives -90.
        /// </summary>
        public float GetArrowAngle(int rate)
        {
            if (rate < RateMinimum)
            {
                rate = RateMinimum;
            }
            else if (rate > RateMaximum)
            {
                rate = RateMaximum;
            }
            if (rate < RateLowestOk)
            {
                return GetAngle(rate, -90, RateMinimum, RateLowestOk);
            }
            return rate <= RateHighestOk ? GetAngle(rate, -30, RateLowestOk, RateHighestOk) : GetAngle(rate, 30, RateHighestOk, RateMaximum);
        }

        /// <summary>
        /// The integer differences are divided with floating-point arithmetic because of 60f. A
        /// rate at low gives startingAngle, and a rate at high gives startingAngle + 60.
        /// </summary>
        private static float GetAngle(int rate, float startingAngle, int low, int high)
        {
            var range = high - low;
            var distanceFromLow = rate - low;
            var angle = startingAngle + distanceFromLow * 60f / range;
            return angle;
        }

        /// <summary>
        /// This only clears the previous arrow and remembers the new one. It does not start an
        /// animation on the new arrow.
        /// </summary>
        public void SetAnimation(object arrow)
        {
            //clear previous animation
            _previousClickedArrow?.ClearAnimation();

            _previousClickedArrow = (ImageView) arrow;
        }

        /// <summary>
        /// This plays the translate_mirror_wider resource animation, while Mirror plays
        /// translate_mirror. Each call replaces any animation running on that view.
        /// </summary>
        public void MirrorBack(object arrow)
        {
            var arrowImage = (ImageView)arrow;
            var animationMirror = AnimationUtils.LoadAnimation(_mainActivity, Resource.Animation.translate_mirror_wider);
            arrowImage.StartAnimation(animationMirror);
        }

        public void Mirror(object arrow)
        {
            var arrowImage = (ImageView)arrow;
            var animationMirror = AnimationUtils.LoadAnimation(_mainActivity, Resource.Animation.translate_mirror);
            arrowImage.StartAnimation(animationMirror);
        }

        /// <summary>
        /// The animator resource must inflate to an AnimatorSet, or the cast throws. The target is
        /// cast to Java.Lang.Object so that SetTarget can take it.
        /// </summary>
        public void FadeOutBackground(object target)
        {
            var animatedTarget = (Java.Lang.Object)target;
            var animatorSet = (AnimatorSet) AnimatorInflater.LoadAnimator(_mainActivity, Resource.Animator.fade_out_background);
            animatorSet.SetTarget(animatedTarget);
            animatorSet.Start();

        }

        /// <summary>
        /// The view becomes visible, fades in over 150 ms, then fades out over 150 ms and is set to
        /// Invisible when that ends. Only Java exceptions are caught, so a failed .NET cast is not
        /// handled here.
        /// </summary>
        public void FadeInFadeOut(object view)
        {
            try
            {
                var androidView = (View) view;

                androidView.Visibility = ViewStates.Visible;
                var fadeInAnimation = new AlphaAnimation(0, 1)
                {
                    Duration = 150
                };
       
                fadeInAnimation.AnimationEnd += (sender, args) =>
                {
                    AlphaAnimation fadeOutAnimation = new AlphaAnimation(1, 0)
                    {
                        Duration = 150
                    };
                    fadeOutAnimation.AnimationEnd += (o, eventArgs) =>
                    {
                        androidView.Visibility = ViewStates.Invisible;
                    };
                    androidView.StartAnimation(fadeOutAnimation);
                };
                androidView.StartAnimation(fadeInAnimation);
            }
            catch (Java.Lang.Exception e)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem fading in and fading out",e, _mainActivity, "AT6092");
            }
            
        }

        /// <summary>
        /// StartOffset inserts the pause before the fade-out. For example, 200 ms in, 1000 ms pause
        /// and 300 ms out keep the view on screen for about 1.5 seconds before it turns Invisible.
        /// </summary>
        public void FadeInFadeOut(object view, long durationMilliSecondsIn, long durationMilliSecondsPause, long durationMilliSecondsOut)
        {
            View androidView;
            try
            {
                androidView = (View) view;
                androidView.Visibility = ViewStates.Visible;
                var fadeInAnimation = new AlphaAnimation(0, 1)
                {
                    Duration = durationMilliSecondsIn
                };

                fadeInAnimation.AnimationEnd += (sender, args) =>
                {
                    var fadeOutAnimation = new AlphaAnimation(1, 0)
                    {
                        Duration = durationMilliSecondsOut,
                        StartOffset = durationMilliSecondsPause
                    };

                    fadeOutAnimation.AnimationEnd += (o, eventArgs) =>
                    {
                        androidView.Visibility = ViewStates.Invisible;
                    };
                    androidView.StartAnimation(fadeOutAnimation);
                };
                androidView.StartAnimation(fadeInAnimation);
            }
            catch (Java.Lang.Exception e)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem fading in and fading out", e, _mainActivity, "AT609");
            }
        }

        /// <summary>
        /// Seconds are turned into milliseconds, so the default 0.15 gives 150 ms. With FillAfter
        /// false the alpha returns to full when the animation ends, and Visibility is not changed.
        /// </summary>
        public void FadeOut(object view, float durationSec = 0.15f)
        {
            var androidView = (View) view;
            var fadeOut = new AlphaAnimation(1, 0) {FillAfter = false, Duration = (long) (durationSec * 1000)};
            androidView.StartAnimation(fadeOut);
        }

        /// <summary>
        /// FillAfter true leaves the view fully opaque after the fade-in. Visibility is not
        /// changed, so the view must already be visible to be seen.
        /// </summary>
        public void FadeIn(object view, float durationSec = 0.15f)
        {
            var androidView = (View) view;
            var fadeIn = new AlphaAnimation(0, 1) {FillAfter = true, Duration = (long)(durationSec * 1000)};
            androidView.StartAnimation(fadeIn);
        }

        #endregion
    }
}
