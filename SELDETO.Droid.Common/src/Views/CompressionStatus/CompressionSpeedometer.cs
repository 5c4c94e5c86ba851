/*
 * Drives a compression-rate dial with an arrow, a just-right overlay, a good-rate ring and an
 * inactivity ring with a seconds counter. Init must run first: it finds the views, loads drawables
 * with Glide, builds a yellow background drawable and starts in active mode. UpdateRate rotates
 * the arrow and toggles the good-rate visuals through SetWarningLights. SetInactivity and
 * SetActivity switch between the two modes using the shared _activity flag, so each mode-switch
 * block runs once per transition. While inactive, repeated SetInactivity calls update the counter,
 * turn it bold and then make it flash.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Bumptech.Glide;
using Zalrevel.Droid.Common;
using Zalrevel.PCL.Common.Helpers;
using SELDETO.Droid.Helpers;
using Log = Zalrevel.PCL.Common.Helpers.Log;

namespace SELDETO.Droid.Common.Views.CompressionStatus
{
    public class CompressionSpeedometer : LinearLayout
    {
        private ImageView _speedometer;
        private ImageView _speedometerJustRight;
        private ImageView _speedometerArrow;
        private ImageView _speedometerGoodRateRing;
        private ImageView _speedometerInactivity;
        private TextView _inactivitySeconds;

        /// <summary>
        /// Starts at 0, so UpdateRate(0) before any other rate does nothing.
        /// </summary>
        private int _currentRate;

        /// <summary>
        /// True while the dial is in active mode; it is set true in Init, so the first
        /// SetInactivity call performs the switch.
        /// </summary>
        private bool _activity;
        private AnimationHelper _animationHelper;
        /// <summary>
        /// One reusable drawable; its corner radius is set each time it is applied, because it
        /// depends on the counter's height.
        /// </summary>
        private GradientDrawable _inactivityBackground;

        public void Init(View view, Activity mainActivity)
        {
            _animationHelper = new AnimationHelper(mainActivity);
            _speedometer = view.FindViewById<ImageView>(Resource.Id.compressionSpeedometer);
            _speedometerJustRight = view.FindViewById<ImageView>(Resource.Id.compressionSpeedometerJustRight);
            _speedometerArrow = view.FindViewById<ImageView>(Resource.Id.compressionSpeedometerArrow);
            _speedometerInactivity = view.FindViewById<ImageView>(Resource.Id.speedometerInactivityRing);
            _speedometerGoodRateRing = view.FindViewById<ImageView>(Resource.Id.speedometerGoodRateRing);
            _inactivitySeconds = view.FindViewById<TextView>(Resource.Id.inactivitySeconds);

            _inactivityBackground = new GradientDrawable();
            _inactivityBackground.SetColor((int)Color.Yellow);

            Glide.With(view.Context).Load(Resource.Drawable.Speedometer).Into(_speedometer);
            Glide.With(view.Context).Load(Resource.Drawable.Speedometer_ok).Into(_speedometerJustRight);
            Glide.With(view.Context).Load(Resource.Drawable.SpeedometerArrow).Into(_speedometerArrow);
            Glide.With(view.Context).Load(Resource.Drawable.Speedometer_Inactivity_Ring).Into(_speedometerInactivity);
            Glide.With(view.Context).Load(Resource.Drawable.Speedometer_GoodRate_Ring).Into(_speedometerGoodRateRing);

            _inactivitySeconds.Text = string.Empty;
            _activity = true;
        }

        protected CompressionSpeedometer(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public CompressionSpeedometer(Context context) : base(context)
        {
        }

        public CompressionSpeedometer(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public CompressionSpeedometer(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
        }

        /// <summary>
        /// Acts only on a changed rate, so repeated identical readings cause no redraw or rotation.
        /// </summary>
        public void UpdateRate(int rate)
        {
            if (_currentRate != rate)
            {
                _currentRate = rate;
                SetWarningLights(rate);
                _animationHelper.RotateArrow(rate, _currentRate, _speedometerArrow);
            }
        }

        public void SetInactivity(int inactivitySeconds)
        {
            // A count of zero first restores the base dial with the arrow shown. The block below
            // still hides the arrow if the dial was active.
            if (inactivitySeconds == 0)
            {
                _speedometer.Visibility = ViewStates.Visible;
                _speedometerArrow.Visibility = ViewStates.Visible;
                _speedometerJustRight.Visibility = ViewStates.Invisible;
                _speedometerInactivity.Visibility = ViewStates.Invisible;
                _speedometerGoodRateRing.Visibility = ViewStates.Invisible;
            }

            if (_activity)
            {
                _activity = false;

                // Resetting the background clears any earlier flash or bold text left over from a
                // previous inactive spell.
                SetDefaultBackground();

                if (_speedometerArrow.Visibility == ViewStates.Visible)
                {
                    _speedometerArrow.Visibility = ViewStates.Invisible;
                    // ClearAnimation stops any rotation still running on the arrow that was just
                    // hidden.
                    _speedometerArrow.ClearAnimation();
                }

                if (_speedometerGoodRateRing.Visibility == ViewStates.Visible)
                {
                    _speedometerGoodRateRing.Visibility = ViewStates.Invisible;
                }

                if (_speedometerJustRight.Visibility == ViewStates.Visible)
                {
                    _speedometerJustRight.Visibility = ViewStates.Invisible;
                }

                if (_speedometerInactivity.Visibility == ViewStates.Invisible)
                {
                    _speedometerInactivity.Visibility = ViewStates.Visible;
                }

                if (_inactivitySeconds.Visibility == ViewStates.Invisible)
                {
                    _inactivitySeconds.Visibility = ViewStates.Visible;
                }
            }

            if (inactivitySeconds > 0)
            {
                var duration = Zalrevel.Common.PCL.Formatter.FormatSecondsToMinutesAndSeconds(inactivitySeconds);

                // From 10 to 19 seconds the counter is bold.
                if (inactivitySeconds >= 10 && inactivitySeconds < 20)
                {
                    _inactivitySeconds.SetTypeface(null, TypefaceStyle.Bold);
                }
                else if (inactivitySeconds >= 20)
                {
                    // From 20 seconds on, the yellow background is applied on even seconds and
                    // reset on odd ones, so 20 is yellow and 21 is plain; one call per second
                    // makes it blink.
                    if (inactivitySeconds % 2 == 0)
                    {
                        SetYellowBackground();
                    }
                    else
                    {
                        SetDefaultBackground();
                    }
                }

                _inactivitySeconds.Text = duration;
            }
        }

        /// <summary>
        /// Also turns the bold typeface back to normal, so the yellow flash alternates with plain,
        /// non-bold text.
        /// </summary>
        private void SetDefaultBackground()
        {
            _inactivitySeconds.SetBackgroundColor(Color.Transparent);
            _inactivitySeconds.SetTypeface(null, TypefaceStyle.Normal);
            _inactivitySeconds.SetTextColor(Color.Yellow);
        }

        private void SetYellowBackground()
        {
            // A radius of half the height rounds the ends fully; before layout the height is 0 and
            // the corners stay square.
            _inactivityBackground.SetCornerRadius(_inactivitySeconds.Height / 2f);
            _inactivitySeconds.Background = _inactivityBackground;
            _inactivitySeconds.SetTextColor(Color.Black);
        }

        /// <summary>
        /// Acts only on the transition from inactive. It reapplies the good-rate visuals for the
        /// last known rate, passes a fixed 110 for both arguments of RotateArrow, then hides the
        /// inactivity visuals and shows the arrow.
        /// </summary>
        public void SetActivity()
        {
            if (!_activity)
            {
                _activity = true;
                SetWarningLights(_currentRate);
                _animationHelper.RotateArrow(110, 110, _speedometerArrow);

                if (_speedometerInactivity.Visibility == ViewStates.Visible)
                {
                    _speedometerInactivity.Visibility = ViewStates.Invisible;
                }

                if (_inactivitySeconds.Visibility == ViewStates.Visible)
                {
                    _inactivitySeconds.Visibility = ViewStates.Invisible;
                }

                if (_speedometerArrow.Visibility == ViewStates.Invisible)
                {
                    _speedometerArrow.Visibility = ViewStates.Visible;
                }
            }
        }

        /// <summary>
        /// The just-right overlay and the good-rate ring always share one visibility. The null
        /// check covers calls made before Init, and errors are logged rather than thrown.
        /// </summary>
        private void SetWarningLights(int rate)
        {
            try
            {
                if (_animationHelper != null)
                {
                    var newRateVisibility = _animationHelper.IsRateJustRight(rate) ? ViewStates.Visible : ViewStates.Invisible;
                    _speedometerJustRight.Visibility = newRateVisibility;
                    _speedometerGoodRateRing.Visibility = newRateVisibility;
                }
            }
            catch (Exception ex)
            {
                Log.Error("Issue while setting Warning Lights", ex, "UNEXP00202");
            }
        }

        public void Cleanup()
        {
            try
            {
                _speedometer?.SetImageBitmap(null);
                ViewHelper.CleanUpView(_speedometer);

                _speedometerJustRight?.SetImageBitmap(null);
                ViewHelper.CleanUpView(_speedometerJustRight);

                _speedometerArrow?.SetImageBitmap(null);
                ViewHelper.CleanUpView(_speedometerArrow);

                _speedometerInactivity?.SetImageBitmap(null);
                ViewHelper.CleanUpView(_speedometerInactivity);

                _speedometerGoodRateRing?.SetImageBitmap(null);
                ViewHelper.CleanUpView(_speedometerGoodRateRing);

                // The counter is a TextView, so only ViewHelper cleanup applies to it.
                ViewHelper.CleanUpView(_inactivitySeconds);
            }
            catch (Exception e)
            {
                Log.Error("Unable to cleanup SpeedoMeter contents", e, "UNEXP00101");
            }
        }
    }
}
