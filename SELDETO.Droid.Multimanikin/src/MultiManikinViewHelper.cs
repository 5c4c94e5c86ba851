/*
 * Drives the widgets of one manikin's row in a multi-manikin session: the battery warning, session
 * time text, depth slider, speedometer, ventilation lung and hand-position icon. The constructor
 * stores the view holder, activity, animation helper, name and device collection.
 * initializeControls then wires the gauges to this device's guidelines, and
 * InitializeVisibilityStates resets them to inactive. Most updates are posted through
 * RunOnUiThread, so they can be called from other threads. SetHandPosition keeps two flags,
 * _wasWrong and _isAnimating, that InitializeVisibilityStates resets; together they let the hand
 * icon for a bad position fade out once the position turns good.
 */
using System;
using Android.OS;
using Java.Lang;
using SELDETO.Droid.Common;
using SELDETO.Droid.Multimanikin.Fragments;
using Android.App;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Zalrevel.Common.PCL;
using Zalrevel.PCL.Bluetooth.BLE;
using Zalrevel.PCL.Common;
using Zalrevel.PCL.Common.Helpers;
using SELDETO.Droid.Multimanikin.Helpers;
using SELDETO.PCL.Models;
using Square.Picasso;
using Xamarin.Essentials;

namespace SELDETO.Droid.Multimanikin
{
    public class MultiManikinViewHelper
    {
        private readonly DeviceViewHolder _dv;
        private readonly BaseActionBarActivity _mainActivity;
        private int _secondsRemainingOfSession;
        readonly AnimationHelper _animationHelper;
        private string _deviceName;
        DeviceCollection _deviceCollection;
        /// <summary>
        /// Set when a hand-icon fade-out starts; only a following bad position or
        /// InitializeVisibilityStates clears it.
        /// </summary>
        private bool _isAnimating = false;
        private bool _wasWrong = false;
        /// <summary>
        /// One 2-second fade from opaque to transparent, reused for every fade-out of the hand
        /// icon.
        /// </summary>
        private readonly Android.Views.Animations.Animation _fadeOutAnimation;

        public MultiManikinViewHelper(DeviceViewHolder dv, BaseActionBarActivity mainActivity, AnimationHelper animationHelper, string deviceName, DeviceCollection device)
        {
            _fadeOutAnimation = new Android.Views.Animations.AlphaAnimation(1, 0)
            {
                Duration = 2000
            };

            _dv = dv;
            _mainActivity = mainActivity;
            _animationHelper = animationHelper;
            _deviceName = deviceName;
            _deviceCollection = device;
        }

        public void SetBatteryLowLevelWarning()
        {
            _mainActivity.RunOnUiThread(() =>
            {
                if (_deviceCollection.LowBattery)
                {
                    _dv._batteryLowLevelWarning.SetBackgroundResource(Resource.Drawable.battery_full_low);
                    Picasso.With(_dv._mainLayout.Context)
                        .Load(Resource.Drawable.battery_full_low)
                        .NoFade()
                        .Into(_dv._batteryLowLevelWarning);
                }
            });
        }

        public void SetSessionTime()
        {
            _mainActivity.RunOnUiThread(() =>
            {
                try
                {
                    // The session length is multiplied by 60 to get seconds, so a length of 2
                    // gives 120; an Infinity length shows 0 instead.
                    _secondsRemainingOfSession = (int)_mainActivity.AndroidApplication.SessionEvent.SessionLength * 60;
                    _secondsRemainingOfSession = (_mainActivity.AndroidApplication.SessionEvent.SessionLength == Length.Infinity) //custom session
                        ? 0
                        : _secondsRemainingOfSession;
                    _dv._secondsRemainingOfSessionTextView.Text = Formatter.FormatSecondsToMinutesAndSeconds(_secondsRemainingOfSession);
                }
                catch (System.Exception e)
                {
                    Log.Error("Error in setting session time", e, "UNEXP00105", null);
                }
            });
        } 

        public void initializeControls()
        {
            _dv.Caption.Text = _deviceName;

            // The slider and lung look up the guidelines by this device's ID, so an entry for that
            // ID must exist before this runs.
            _dv._compressionDepthSlider.Init(_dv._mainLayout, _animationHelper, _mainActivity.AndroidApplication.ManikinGuidelinesList[_deviceCollection.Device.ID]);
            _dv._compressionSpeedometer.Init(_dv._mainLayout, _mainActivity);
            _dv._ventilationLung.Init(_dv._mainLayout, _animationHelper, _mainActivity.AndroidApplication.ManikinGuidelinesList[_deviceCollection.Device.ID], _deviceCollection.Device);
        }

        public void InitializeVisibilityStates()
        {
            _mainActivity.RunOnUiThread(() =>
            {
                //DepthSlider
                _dv._compressionDepthSlider.SetInactivity();
                _dv._compressionSpeedometer.SetInactivity(0);
                _dv._ventilationLung.SetInactivity();
                if (_mainActivity.AndroidApplication.SessionEvent.SessionType == SessionType.CompressionsOnly) //if only compression than ventilation is invisibie
                {
                    _dv._ventilationLung.Visibility = ViewStates.Gone;
                }
                _dv._scoreViewFront.Visibility = ViewStates.Gone;

                //HandPosition
                _dv.HandPosition.Visibility = ViewStates.Invisible;
            });

            // The flags reset at once on the calling thread, while the visibility changes above
            // are only queued to the UI thread.
            _isAnimating = false;
            _wasWrong = false;
        }

        public void CleanUp()
        {
            _mainActivity.RunOnUiThread(()=>
            {
                _dv.HandPosition.Visibility = ViewStates.Gone;
            });
        }

        public void SetHandPosition(bool isWrong)
        {
            // Only hand-sensor devices update the hand icon; for any other device type the call
            // does nothing.
            if (_deviceCollection.Device.ManufacturerData.DeviceType == BleConstants.DeviceType.HandSensor)
            {
                _mainActivity.RunOnUiThread(() =>
                {
                    _dv.HandPosition.SetImageResource(isWrong ? Resource.Drawable.hands_bad : Resource.Drawable.hands_good);

                    // A good position right after a bad one starts the fade-out, unless a fade is
                    // already marked as running.
                    if (!isWrong && _wasWrong && !_isAnimating)
                    {
                        EventHandler<Android.Views.Animations.Animation.AnimationEndEventArgs> onFadeOutEnd = null;
                        // The handler hides the icon when the fade ends and then unsubscribes
                        // itself, so handlers do not build up on the shared animation.
                        onFadeOutEnd = (s, e) => { _mainActivity.RunOnUiThread(() => { _dv.HandPosition.Visibility = ViewStates.Invisible; _fadeOutAnimation.AnimationEnd -= onFadeOutEnd; }); };
                        _fadeOutAnimation.AnimationEnd += onFadeOutEnd;
                        _dv.HandPosition.StartAnimation(_fadeOutAnimation);

                        _isAnimating = true;
                    }
                    else if (isWrong)
                    {
                        // A bad position cancels any running fade, so the icon stays shown.
                        if (_isAnimating)
                        {
                            _dv.HandPosition.ClearAnimation();
                            _isAnimating = false;
                        }
                        _dv.HandPosition.Visibility = ViewStates.Visible;
                    }
                    // Remembered so that the next call can detect a change from bad to good.
                    _wasWrong = isWrong;
                });
            }
        }
    }
}
