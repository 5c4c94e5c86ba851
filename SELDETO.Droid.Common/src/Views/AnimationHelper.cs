/*
 * Drives the Android animations behind the shared animation interface: a speedometer arrow turned
 * to an angle derived from a rate, mirror and fade effects loaded from resources, and alpha fades
 * built in code. Views arrive as object and are cast to ImageView, View or Java object, so an
 * argument of the wrong type fails at the cast. The arrow's last target angle is kept in
 * _currentAngle, so each rotation starts where the previous one ended. The activity given at
 * construction supplies the context for resources and interpolators.
 */
using System;
using Android.Animation;
using Android.App;
using Android.OS;
using Android.Content;
using Android.Widget;
using Android.Views;
using Android.Views.Animations;

using Java.Lang;
using Java.Util;
using Zalrevel.PCL.Common.Helpers;
using SELDETO.Common;
using SELDETO.Guidelines;
using View = Android.Views.View;
using Resource = SELDETO.Droid.Resource;
using Math = System.Math;

namespace SELDETO.Droid.Common.Views
{
    public class AnimationHelper : PCL.Common.IAnimationHelper
    {
        /// <summary>
        /// These are settable limits. GetArrowAngle uses all four to clamp a rate and split the
        /// dial into three bands, while IsRateJustRight uses only this pair and RateHighestOk,
        /// inclusive at both ends.
        /// </summary>
        public byte RateLowestOk { get; set; } = 100;

        public byte RateHighestOk { get; set; } = 120;

        public byte RateMinimum { get; set; } = 80;

        public byte RateMaximum { get; set; } = 140;

        private ImageView _previousClickedArrow;
        private readonly Activity _mainActivity;
        /// <summary>
        /// Holds the end angle of the last rotation that was started. The next RotateAnimation
        /// begins from it, so the arrow does not jump back to zero first.
        /// </summary>
        private float _currentAngle;

        /// <summary>
        /// The pivot is given as fractions of the arrow image's own width and height, because it is
        /// applied with RelativeToSelf.
        /// </summary>
        private const float ArrowPivotX = 0.5f;
        private const float ArrowPivotY = 0.7739307f;


        public AnimationHelper(Activity mainActivity)
        {
            _mainActivity = mainActivity;
        }

        /// <summary>
        /// With the default limits, 100 and 120 count as just right, while 99 and 121 do not.
        /// </summary>
        public bool IsRateJustRight(int rate)
        {
            var ratesAreLow = rate < RateLowestOk;
            var ratesAreHigh = rate > RateHighestOk;
            return (!ratesAreLow && !ratesAreHigh);
        }

        public void RotateArrow(int rate, int currentRate, object speedometerArrow)
        {
            var newRate = GetArrowAngle(rate);
            var arrowImageView = (ImageView)speedometerArrow;

            // Only rotate if the angles are different to prevent buggy/redundant animations
            if (Math.Abs(newRate - currentRate) > 1)
            {
                // Rotates from the previous angle to the new one around the fixed pivot over 400
                // ms. FillAfter keeps the arrow at the end angle after the animation finishes;
                // without it the view would snap back to its unrotated layout.
                var arrowRotation = new RotateAnimation(
                    _currentAngle,
                    newRate,
                    Dimension.RelativeToSelf,
                    ArrowPivotX,
                    Dimension.RelativeToSelf,
                    ArrowPivotY)
                {
                    FillAfter = true,
                    Duration = 400,
                };
                arrowRotation.SetInterpolator(_mainActivity, Android.Resource.Animation.AccelerateDecelerateInterpolator);

                arrowImageView.StartAnimation(arrowRotation);

                // Recorded only when an animation actually starts. A skipped small change
                // therefore leaves the start angle of the next rotation as it was.
                _currentAngle = newRate;
            }
        }

        /// <summary>
        /// Clamps the rate to RateMinimum..RateMaximum, then maps each band linearly onto 60
        /// degrees: below OK runs from -90 to -30, the OK band from -30 to 30, and above OK from 30
        /// to 90. With the defaults, 110 gives -30 + 10*60/20 = 0, 60 is clamped to 80 and gives
        /// -90, and 130 gives 30 + 10*60/20 = 60.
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

            // At each band border both formulas give the same angle, so the dial has no jump. For
            // example, 100 gives -30 and 120 gives 30 whichever band computes it.
            if (rate < RateLowestOk)
            {
                return GetAngle(rate, -90, RateMinimum, RateLowestOk);
            }
            else if (rate <= RateHighestOk)
            {
                return GetAngle(rate, -30, RateLowestOk, RateHighestOk);
            }
            else
            {
                return GetAngle(rate, 30, RateHighestOk, RateMaximum);
            }
        }

        /// <summary>
        /// Adds the rate's share of the band, times 60 degrees, to the band's start angle. The 60f
        /// literal makes the division a float division, so fractions of a degree are kept.
        /// </summary>
        private static float GetAngle(int rate, float startingAngle, int low, int high)
        {
            var semiDifference = high - low;
            var amount = rate - low;
            var angle = startingAngle + amount * 60f / semiDifference;
            return angle;
        }

        /// <summary>
        /// Stops whatever animation runs on the previously passed arrow, then remembers the new
        /// arrow for the next call. Nothing is started here.
        /// </summary>
        public void SetAnimation(object arrow)
        {
            // Clear any existing animation
            if (_previousClickedArrow != null)
            {
                _previousClickedArrow.ClearAnimation();
            }

            _previousClickedArrow = (ImageView)arrow;
        }

        /// <summary>
        /// The visual effect is defined entirely by the mirror_back animation resource. It is
        /// started on the given image.
        /// </summary>
        public void MirrorBack(object arrow)
        {
            var arrowImageView = (ImageView)arrow;
            var mirrorBackAnimation = AnimationUtils.LoadAnimation(_mainActivity, Resource.Animation.mirror_back);
            arrowImageView.StartAnimation(mirrorBackAnimation);
        }

        public void Mirror(object arrow)
        {
            var arrowImageView = (ImageView)arrow;
            var mirrorAnimation = AnimationUtils.LoadAnimation(_mainActivity, Resource.Animation.mirror);
            arrowImageView.StartAnimation(mirrorAnimation);
        }

        /// <summary>
        /// Inflates the animator set from resources, points every animator in it at the target and
        /// starts it. The target must be a Java object, such as a view.
        /// </summary>
        public void FadeOutBackground(object target)
        {
            var t = (Java.Lang.Object)target;

            var animatorSet = (AnimatorSet)AnimatorInflater.LoadAnimator(_mainActivity, Resource.Animator.animate_invisible);
            animatorSet.SetTarget(t);
            animatorSet.Start();
        }

        /// <summary>
        /// Makes the view visible and fades it in over 150 ms. When that fade-in ends, it starts a
        /// 150 ms fade-out, whose end hides the view again. Only Java exceptions are caught and
        /// logged here. An invalid cast throws a .NET exception, which propagates to the caller.
        /// </summary>
        public void FadeInFadeOut(object view)
        {
            try
            {
                var androidView = (View)view;
                androidView.Visibility = ViewStates.Visible;

                AlphaAnimation animIn = new AlphaAnimation(0f, 1.0f)
                {
                    Duration = 150
                };
                animIn.AnimationEnd += (sender, args) =>
                {
                    var animOut = new AlphaAnimation(1.0f, 0.0f)
                    {
                        Duration = 150,
                    };
                    animOut.AnimationEnd += (o, eventArgs) =>
                    {
                        androidView.Visibility = ViewStates.Invisible;
                    };
                    androidView.StartAnimation(animOut);
                };
                ((View)view).StartAnimation(animIn);
            }
            catch (Java.Lang.Exception ex)
            {
                Log.Error("There was a problem fading in and fading out", ex, "AT6092");
            }
        }

        /// <summary>
        /// Runs the same chain as the fixed version, with the given durations in milliseconds. The
        /// pause is the fade-out's StartOffset, so the view stays fully visible that long before it
        /// fades. The total time is in + pause + out; for example, 200, 500 and 300 take one
        /// second.
        /// </summary>
        public void FadeInFadeOut(object view, long durationMilliSecondsIn, long durationMilliSecondsPause, long durationMilliSecondsOut)
        {
            View androidView;
            try
            {
                androidView = (View)view;
                androidView.Visibility = ViewStates.Visible;

                AlphaAnimation animIn = new AlphaAnimation(0f, 1.0f)
                {
                    Duration = durationMilliSecondsIn
                };
                animIn.AnimationEnd += (sender, args) =>
                {
                    var animOut = new AlphaAnimation(1.0f, 0.0f)
                    {
                        Duration = durationMilliSecondsOut,
                        StartOffset = durationMilliSecondsPause
                    };
                    animOut.AnimationEnd += (o, eventArgs) =>
                    {
                        androidView.Visibility = ViewStates.Invisible;
                    };
                    androidView.StartAnimation(animOut);
                };
                androidView.StartAnimation(animIn);
            }
            catch (Java.Lang.Exception ex)
            {
                Log.Error("There was a problem fading in and fading out", ex, "AT609");
            }
        }

        /// <summary>
        /// The duration in seconds is converted to milliseconds, so 0.15 gives 150. With FillAfter
        /// false the view returns to full opacity after the fade, and its Visibility is never
        /// changed here.
        /// </summary>
        public void FadeOut(object view, float durationSec = 0.15f)
        {
            var v = (View)view;
            var animation = new AlphaAnimation(1.0f, 0.0f)
            {
                FillAfter = false, 
                Duration = (long)(durationSec * 1000)
            };
            v.StartAnimation(animation);
        }

        /// <summary>
        /// FillAfter true keeps the final full opacity after the animation ends.
        /// </summary>
        public void FadeIn(object view, float durationSec = 0.15f)
        {
            var v = (View)view;
            var animation = new AlphaAnimation(0.0f, 1.0f)
            {
                FillAfter = true,
                Duration = (long)(durationSec * 1000)
            };
            v.StartAnimation(animation);
        }
    }
}
