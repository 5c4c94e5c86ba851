/*
 * Drives a vertical compression-depth gauge built from stacked images. Init must run first: it
 * finds every image, loads its drawable with Glide and takes the millimetre range from the
 * guidelines. Each incoming depth goes through SetDepth. SetDepth clamps the value, converts it to
 * a Y offset on the indicator image, lets SetIndicators mark top or bottom hits, then moves the
 * indicator. FeedbackRecieved parses raw feedback bytes and toggles warning arrows and not-hit
 * markers. The visibility of the previous-hit markers is shared state: it records whether the
 * current stroke has already reached the top or the bottom.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using Bumptech.Glide;
using Zalrevel.Common.PCL;
using Zalrevel.PCL.Common.Helpers;
using SELDETO.Droid.Helpers;
using SELDETO.Guidelines;
using SELDETO.PCL.Common;
using SELDETO.PCL.Forms.Common.Settings;
using SELDETO.PCL.Helpers;
using Log = Zalrevel.PCL.Common.Helpers.Log;

namespace SELDETO.Droid.Common.Views.CompressionStatus
{
    public class CompressionSlider : LinearLayout
    {
        private ImageView _stackHitTop;
        private ImageView _stackHitBottom;
        /// <summary>
        /// The previous-hit markers are more than images, because SetIndicators reads their
        /// visibility to decide whether HitTop or HitBottom still has to run for the current
        /// stroke.
        /// </summary>
        private ImageView _stackPreviousHitBottom;
        private ImageView _stackPreviousHitTop;
        private ImageView _stackPreviousNotHitBottom;
        private ImageView _stackPreviousNotHitTop;
        private ImageView _stackIndicator;
        private ImageView _incompleteRelease;
        private ImageView _tooShallow;
        private ImageView _stackInactivity;
        private ImageView _stackTooDeep;
        private ImageView _stackArrowTooDeep;
        private ImageView _stack;
        private TextView _stackDebugDepth;
        private TextView _stackDebugLastBottom;

        private IAnimationHelper _animationHelper;

        /// <summary>
        /// Both ratios are fractions of the indicator image's height, and SetDepth multiplies them
        /// by the measured height to size the sliding region.
        /// </summary>
        private const float SlideableRatioOfImage = 0.5334252f;
        private const float IndicatorRatioOfImage = 0.05237767f;

        /// <summary>
        /// Stays 0 until SetDepth sees a laid-out indicator with a nonzero height; the value 0
        /// tells SetDepth to measure again.
        /// </summary>
        private int _slidablePartOfImage;
        private int _sliderHeight;
        /// <summary>
        /// The millimetre span mapped onto the slidable pixels, from the acceptable release depth
        /// down to the lower depth limit.
        /// </summary>
        private int _sliderRangeMm;
        private int _sliderStart;
        /// <summary>
        /// The last Y value written to the indicator; it starts at 0, which is also the position
        /// computed while nothing is measured yet.
        /// </summary>
        private int _currentIndicatorOffset;

        private decimal _lastDepth;

        private Guidelines.Guidelines _guidelines;


        public CompressionSlider(Context context, IAttributeSet attrs, int defStyle) :
            base(context, attrs, defStyle)
        {
        }

        protected CompressionSlider(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public CompressionSlider(Context context) : base(context)
        {
        }

        public CompressionSlider(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }


        /// <summary>
        /// Must be called before any other method, because every view field and the guidelines stay
        /// null until it runs.
        /// </summary>
        public void Init(View view, IAnimationHelper animationHelper, Guidelines.Guidelines guidelines)
        {
            _guidelines = guidelines;
            _animationHelper = animationHelper;
            _stackHitTop = view.FindViewById<ImageView>(Resource.Id.stackHitTop);
            _stackHitBottom = view.FindViewById<ImageView>(Resource.Id.stackHitBottom);
            _stackIndicator = view.FindViewById<ImageView>(Resource.Id.stackIndicator);
            _incompleteRelease = view.FindViewById<ImageView>(Resource.Id.stackArrowUp);
            _tooShallow = view.FindViewById<ImageView>(Resource.Id.stackArrowDown);
            _stackPreviousHitTop = view.FindViewById<ImageView>(Resource.Id.stackPreviousHitTop);
            _stackPreviousHitBottom = view.FindViewById<ImageView>(Resource.Id.stackPreviousHitBottom);
            _stackPreviousNotHitTop = view.FindViewById<ImageView>(Resource.Id.stackNotHitTop);
            _stackPreviousNotHitBottom = view.FindViewById<ImageView>(Resource.Id.stackNotHitBottom);
            _stackInactivity = view.FindViewById<ImageView>(Resource.Id.stackInactivity);
            _stackTooDeep = view.FindViewById<ImageView>(Resource.Id.stackTooDeep);
            _stackArrowTooDeep = view.FindViewById<ImageView>(Resource.Id.stackArrowTooDeep);
            _stack = view.FindViewById<ImageView>(Resource.Id.stack);
            _stackDebugDepth = view.FindViewById<TextView>(Resource.Id.stackDebugDepth);
            _stackDebugLastBottom = view.FindViewById<TextView>(Resource.Id.stackDebugLastBottom);

            // The two debug readouts are made visible only in debug mode; otherwise they keep the
            // visibility set by the layout.
            if (Settings.DebugMode)
            {
                _stackDebugDepth.Visibility = ViewStates.Visible;
                _stackDebugLastBottom.Visibility = ViewStates.Visible;
            }

            Glide.With(view.Context).Load(Resource.Drawable.stackInactivity).Into(_stackInactivity);
            Glide.With(view.Context).Load(Resource.Drawable.stackHitTop).Into(_stackHitTop);
            Glide.With(view.Context).Load(Resource.Drawable.stackHitBottom).Into(_stackHitBottom);
            Glide.With(view.Context).Load(Resource.Drawable.stackIndicator).Into(_stackIndicator);
            Glide.With(view.Context).Load(Resource.Drawable.stackArrowUp).Into(_incompleteRelease);
            Glide.With(view.Context).Load(Resource.Drawable.stackArrowDown).Into(_tooShallow);
            Glide.With(view.Context).Load(Resource.Drawable.stackPreviousHitTop).Into(_stackPreviousHitTop);
            Glide.With(view.Context).Load(Resource.Drawable.stackPreviousHitBottom).Into(_stackPreviousHitBottom);
            Glide.With(view.Context).Load(Resource.Drawable.GreenHit_Release).Into(_stackPreviousNotHitTop);
            Glide.With(view.Context).Load(Resource.Drawable.GreenHit_Depth).Into(_stackPreviousNotHitBottom);
            Glide.With(view.Context).Load(Resource.Drawable.stackTooDeep).Into(_stackTooDeep);
            Glide.With(view.Context).Load(Resource.Drawable.stackArrowTooDeep).Into(_stackArrowTooDeep);
            Glide.With(view.Context).Load(Resource.Drawable.stackMiddle).Into(_stack);

            // For example, a lower depth limit of 50 mm and an acceptable release depth of 5 mm
            // give a range of 45 mm; a zero range would make ConvertFromMmToScreenPosition divide
            // by zero.
            _sliderRangeMm = guidelines.CompressionDepthGuideline.CompressionDepthLimitsMm.Lower -
                                guidelines.CompressionReleaseGuideline.AcceptableReleaseDepthMm;
        }

        /// <summary>
        /// Puts the gauge into its idle look: the inactivity image, the base stack and both not-hit
        /// markers are shown, while the indicator, the hit markers and all arrows are hidden.
        /// </summary>
        public void SetInactivity()
        {
            _stackInactivity.Visibility = ViewStates.Visible;
            _stackIndicator.Visibility = ViewStates.Invisible;
            _stackPreviousHitBottom.Visibility = ViewStates.Invisible;
            _stackPreviousHitTop.Visibility = ViewStates.Invisible;
            _stackPreviousHitBottom.Visibility = ViewStates.Invisible;
            _stackPreviousNotHitTop.Visibility = ViewStates.Visible;
            _stackPreviousNotHitBottom.Visibility = ViewStates.Visible;
            _stackTooDeep.Visibility = ViewStates.Invisible;
            _stackArrowTooDeep.Visibility = ViewStates.Invisible;
            _incompleteRelease.Visibility = ViewStates.Invisible;
            _tooShallow.Visibility = ViewStates.Invisible;
            _stack.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// The wave value is used as a depth in millimetres; with "D2" a value of 7 shows as "07
        /// mm".
        /// </summary>
        public void CompressionWaveRecieved(int wave)
        {
            SetDepth(wave);

            if (Settings.DebugMode)
            {
                _stackDebugDepth.Text = wave.ToString("D2") + " mm";
            }
        }

        /// <summary>
        /// The previous-top marker is made visible first, because that visibility is the flag
        /// SetIndicators checks to avoid repeating the fade-in. A failure is rethrown with its own
        /// code, and when the call comes through SetDepth that exception is caught and logged
        /// there.
        /// </summary>
        public void HitTop()
        {
            try
            {
                // Turn on the previous top indicator.
                _stackPreviousHitTop.Visibility = ViewStates.Visible;

                // Show the top indicator
                _animationHelper.FadeIn(_stackHitTop, 0.15f);
            }
            catch (Exception ex)
            {
                throw new ZalrevelException("There was a problem hitting the top", ex, "AT612050");
            }
        }

        /// <summary>
        /// Same steps as HitTop for the bottom, but without a wrapper, so any exception goes
        /// straight to the caller.
        /// </summary>
        public void HitBottom()
        {
            // Turn on the previous bottom indicator.
            _stackPreviousHitBottom.Visibility = ViewStates.Visible;

            // Show the bottom indicator
            _animationHelper.FadeIn(_stackHitBottom, 0.15f);
        }

        private void SetDepth(int depth)
        {
            try
            {
                // If we've been cleaned up, then return.
                if (_stackIndicator == null) return;

                // A depth shallower than the release depth is pinned to it, so the conversion
                // below never gets a negative offset; with a release depth of 5, an input of 2
                // becomes 5 and counts as reaching the top.
                if (depth < _guidelines.CompressionReleaseGuideline.AcceptableReleaseDepthMm)
                {
                    depth = _guidelines.CompressionReleaseGuideline.AcceptableReleaseDepthMm;
                }

                // The sizes are measured lazily because the indicator has no height before layout.
                // While the height is 0 every position computes to 0, which equals the initial
                // offset, so the method returns early and nothing changes until layout.
                if (_slidablePartOfImage < 1)
                {
                    var height = _stackIndicator.Height;
                    _slidablePartOfImage = (int) (height * SlideableRatioOfImage);
                    _sliderHeight = (int) (height * IndicatorRatioOfImage);
                    // This centres the slidable band in the image; a height of 1000 gives 533
                    // slidable pixels and a start of (1000 - 533) / 2 = 233.
                    _sliderStart = (height - _slidablePartOfImage)/2;
                }

                var screenoffset = ConvertFromMmToScreenPosition(depth);
                // An unchanged position skips both the move and SetIndicators, so hit markers only
                // update when the indicator would actually move.
                if (_currentIndicatorOffset == screenoffset) return;

                // The inner catch makes sure a failure in the marker logic is logged but still
                // lets the indicator move and the stored offset update.
                try
                {
                    SetIndicators(depth);
                }
                catch (Exception e)
                {
                    Log.Error("CompressionSlider: EXCEPTION message", e, "AT6099");
                }

                _stackIndicator.SetY(screenoffset);
                _currentIndicatorOffset = screenoffset;
            }
            catch (Exception ex)
            {
                Log.Error("There was a problem setting the depth", ex, "AT609");
            }
        }

        /// <summary>
        /// Integer arithmetic throughout. Example with a release depth of 5, a range of 45 and 533
        /// slidable pixels: a depth of 27 gives 22 * 533 / 45 = 260, minus 266 = -6. A depth of 5
        /// gives -266, and a depth of 50 gives 267. Depths past the lower limit are not clamped and
        /// land below that point.
        /// </summary>
        int ConvertFromMmToScreenPosition(int depthMm)
        {
            // Shift the depth to zero to match the screen positions
            // This includes the region above the start, since it represents any depth before
            //  the official start (which would become somewhat negative)
            var localmm = depthMm - _guidelines.CompressionReleaseGuideline.AcceptableReleaseDepthMm;

            // Convert the mm into screen units.
            var screenPosition = localmm*_slidablePartOfImage/_sliderRangeMm;

            // Subtract half of the indicator height because the position given is the top
            // but it should be centered.
            return screenPosition - _slidablePartOfImage/2;
        }

        /// <summary>
        /// Splits the depth into three zones: at or above the release depth (top), at or beyond the
        /// lower depth limit (bottom), and the band between them.
        /// </summary>
        public void SetIndicators(int depth)
        {
            ViewStates depthViewState = ViewStates.Visible;

            // The indicator's previous visibility is captured so that it is written again only
            // when the zone actually changes it.
            var lastViewState = _stackIndicator.Visibility;

            // In the top zone the indicator hides, and HitTop runs only once per stroke, while the
            // previous-top marker is still invisible.
            if (depth <= _guidelines.CompressionReleaseGuideline.AcceptableReleaseDepthMm)
            {
                depthViewState = ViewStates.Invisible;

                if (_stackPreviousHitTop.Visibility == ViewStates.Invisible)
                {
                    HitTop();
                }
            }
            else if (depth >= _guidelines.CompressionDepthGuideline.CompressionDepthLimitsMm.Lower)
            {
                // In the bottom zone the indicator hides, and HitBottom is likewise guarded by the
                // previous-bottom marker so it fires once.
                depthViewState = ViewStates.Invisible;

                if (_stackPreviousHitBottom.Visibility == ViewStates.Invisible)
                {
                    HitBottom();
                }
            }
            else
            {
                // Back in the middle band, any shown hit markers are cleared and the hit images
                // fade out, which re-arms HitTop and HitBottom for the next stroke.
                if (_stackPreviousHitBottom.Visibility == ViewStates.Visible)
                {
                    _stackPreviousHitBottom.Visibility = ViewStates.Invisible;
                    _animationHelper.FadeOut(_stackHitBottom, 0.15f);
                }

                if (_stackPreviousHitTop.Visibility == ViewStates.Visible)
                {
                    _stackPreviousHitTop.Visibility = ViewStates.Invisible;
                    _animationHelper.FadeOut(_stackHitTop, 0.15f);
                }
            }

            _lastDepth = depth;

            if (lastViewState != depthViewState)
            {
                _stackIndicator.Visibility = depthViewState;
            }
        }

        /// <summary>
        /// The feedback type and level are parsed from the raw bytes. An Ok level hides the
        /// matching arrow and any other level shows it. Types other than the three handled here are
        /// ignored.
        /// </summary>
        public void FeedbackRecieved(byte[] value)
        {
            var type = FeedbackHelper.GetFeedbackType(value);
            var level = FeedbackHelper.GetFeedbackLevel(value);
            var newState = level == SeldetoConstants.FeedbackLevel.Ok ? ViewStates.Invisible : ViewStates.Visible;

            switch (type)
            {
                case SeldetoConstants.FeedbackType.IncompleteRelease:
                    // A non-Ok incomplete release hides the too-shallow arrow, so these two arrows
                    // are never raised together by this method.
                    if (level != SeldetoConstants.FeedbackLevel.Ok)
                    {
                        _tooShallow.Visibility = ViewStates.Invisible;
                    }
                    _incompleteRelease.Visibility = newState;
                    // This runs for every level, Ok included, so any incomplete-release feedback
                    // replaces the previous-top marker with the not-hit marker.
                    SetIncompleteRelease();
                    break;
                case SeldetoConstants.FeedbackType.CompressionDepthTooShallow:
                    if (level != SeldetoConstants.FeedbackLevel.Ok)
                    {
                        _incompleteRelease.Visibility = ViewStates.Invisible;
                    }
                    _tooShallow.Visibility = newState;
                    SetNoPreviousHitBottom();
                    break;
                // Too-deep feedback only toggles its arrow and leaves the markers unchanged.
                case SeldetoConstants.FeedbackType.CompressionDepthTooDeep:
                    _stackArrowTooDeep.Visibility = newState;
                    break;
            }

        }

        /// <summary>
        /// Hiding the previous-top marker also re-arms HitTop, because SetIndicators calls it when
        /// that marker is invisible.
        /// </summary>
        public void SetIncompleteRelease()
        {
            _stackPreviousHitTop.Visibility = ViewStates.Invisible;
            _stackPreviousNotHitTop.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Hiding the previous-bottom marker re-arms HitBottom in the same way.
        /// </summary>
        public void SetNoPreviousHitBottom()
        {
            _stackPreviousHitBottom.Visibility = ViewStates.Invisible;
            _stackPreviousNotHitBottom.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Clears each image's bitmap and passes each view to ViewHelper. The ?. skips
        /// SetImageBitmap for fields that were never found. The first exception is logged, and any
        /// views after it are left unprocessed.
        /// </summary>
        public void Cleanup()
        {
            try
            {
                _stackHitTop?.SetImageBitmap(null);
                ViewHelper.CleanUpView(_stackHitTop);

                _stackHitBottom?.SetImageBitmap(null);
                ViewHelper.CleanUpView(_stackHitBottom);

                _stackIndicator?.SetImageBitmap(null);
                ViewHelper.CleanUpView(_stackIndicator);

                _incompleteRelease?.SetImageBitmap(null);
                ViewHelper.CleanUpView(_incompleteRelease);

                _tooShallow?.SetImageBitmap(null);
                ViewHelper.CleanUpView(_tooShallow);

                _stackPreviousHitTop?.SetImageBitmap(null);
                ViewHelper.CleanUpView(_stackPreviousHitTop);

                _stackPreviousHitBottom?.SetImageBitmap(null);
                ViewHelper.CleanUpView(_stackPreviousHitBottom);

                _stackPreviousNotHitTop?.SetImageBitmap(null);
                ViewHelper.CleanUpView(_stackPreviousNotHitTop);

                _stackPreviousNotHitBottom?.SetImageBitmap(null);
                ViewHelper.CleanUpView(_stackPreviousNotHitBottom);

                _stackInactivity?.SetImageBitmap(null);
                ViewHelper.CleanUpView(_stackInactivity);

                _stackTooDeep?.SetImageBitmap(null);
                ViewHelper.CleanUpView(_stackTooDeep);

                _stackArrowTooDeep?.SetImageBitmap(null);
                ViewHelper.CleanUpView(_stackArrowTooDeep);

                _stack?.SetImageBitmap(null);
                ViewHelper.CleanUpView(_stack);
            }
            catch (Exception e)
            {
                Log.Error("Unable to cleanup CompressionSlider contents", e, "UNEXP00100");
            }
        }

        /// <summary>
        /// Writes the debug readout even outside debug mode; with "D2", 7 becomes "07 mm".
        /// </summary>
        public void SetCompressionBottomDepth(int maxDepth)
        {
            _stackDebugLastBottom.Text = maxDepth.ToString("D2") + " mm";
        }
    }
}
