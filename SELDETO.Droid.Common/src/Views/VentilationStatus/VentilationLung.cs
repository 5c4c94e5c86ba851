/*
 * Shows ventilations on screen with three stacked lung images and a counter. A grey image marks no
 * volume, and either a green or a too-much image is briefly faded in over it. The counter shows
 * ventilations in the current cycle and is colored light or yellow. Init must run before the other
 * methods, because it looks up the child views, loads the images through Glide and reads the
 * manikin type from the device. Each UpdateVolume resets to grey, fades the chosen lung in and
 * out, and increments the count kept in the counter's text; Reset and resetVentilationCounter
 * empty that count.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Bumptech.Glide;
using Zalrevel.PCL.Common.Helpers;
using SELDETO.Common;
using SELDETO.Droid.Helpers;
using SELDETO.Guidelines;
using SELDETO.PCL.Common;
using Zalrevel.PCL.Bluetooth.BLE;
using SELDETO.PCL.Forms.Common.Settings;
using Resource = SELDETO.Droid.Resource;

namespace SELDETO.Droid.Common.Views.VentilationStatus
{
    public class VentilationLung : LinearLayout
    {
        private ImageView _volumeNone;
        private ImageView _volumeOKFullGreen;
        private ImageView _volumeTooMuch;
        private TextView _ventilationCounter;
        private TextView _ventilationDebugVolume;

        private IAnimationHelper _animationHelper;
        private Guidelines.Guidelines _guidelines;
        private bool _isJuniorManikin;
        private bool _isLittleBaby;

        public void Init(View view, IAnimationHelper animationHelper, Guidelines.Guidelines guidelines, IDevice device)
        {
            _guidelines = guidelines;
            _animationHelper = animationHelper;

            _volumeNone = view.FindViewById<ImageView>(Resource.Id.ventGrey);
            _volumeOKFullGreen = view.FindViewById<ImageView>(Resource.Id.ventOkFullGreen);
            _volumeTooMuch = view.FindViewById<ImageView>(Resource.Id.ventTooMuch);
            _ventilationCounter = view.FindViewById<TextView>(Resource.Id.ventilationCounter);
            _ventilationDebugVolume = view.FindViewById<TextView>(Resource.Id.ventilationDebugVolume);
            if (Settings.DebugMode)
                _ventilationDebugVolume.Visibility = ViewStates.Visible;

            // The cast wraps the int drawable id as a Java object, so Glide's Load receives a
            // resource id.
            Glide.With(view.Context).Load((Java.Lang.Object)Resource.Drawable.VentGrey).Into(_volumeNone);
            Glide.With(view.Context).Load((Java.Lang.Object)Resource.Drawable.VentOk).Into(_volumeOKFullGreen);
            Glide.With(view.Context).Load((Java.Lang.Object)Resource.Drawable.VentTooMuch).Into(_volumeTooMuch);

            // Empty text counts as zero in SetVolume, so the first ventilation shows 1.
            _ventilationCounter.Text = string.Empty;
            _isJuniorManikin = device.ManufacturerData.IsJuniorManikin;
            _isLittleBaby = device.ManufacturerData.IsLittleBaby;
        }

        private int _ventilationCycleNumber = 1;

        protected VentilationLung(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public VentilationLung(Context context) : base(context)
        {
        }

        public VentilationLung(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public VentilationLung(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }



        public void SetInactivity()
        {
            _volumeNone.Visibility = ViewStates.Visible;
            _volumeOKFullGreen.Visibility = ViewStates.Invisible;
            _volumeTooMuch.Visibility = ViewStates.Invisible;
        }

        public void UpdateVolume(int volume, bool isInPreventPhase)
        {
            SetVolume(volume, isInPreventPhase);
            // In debug mode the raw volume is shown padded to three digits, so 45 appears as 045
            // ml.
            if (Settings.DebugMode)
                _ventilationDebugVolume.Text = volume.ToString("D3") + " ml";
        }

        private void SetVolume(int volumeML, bool isInPreventPhase)
        {
            // Resets to grey first, so only the lung faded in below appears over it.
            SetNoVolume();
            try
            {
                var lung = _volumeOKFullGreen;
                // Only volumes above the guideline's upper limit use the too-much image. A volume
                // equal to the limit, or any lower one including zero, still fades in the green
                // image.
                if (volumeML > _guidelines.VentilationVolumeGuideline.VentilationVolumeLimitsMl.Upper)
                {
                    lung = _volumeTooMuch;
                }

                _animationHelper.FadeInFadeOut(lung, AnimationConstants.Ventilation.LungStatusFadeInMs, AnimationConstants.Ventilation.LungStatusShowMs, AnimationConstants.Ventilation.LungStatusFadeOutMs);

                if (_ventilationCounter == null)
                {
                    return;
                }

                // The count is stored only in the counter's text. A failed parse, such as on empty
                // text after Reset, leaves count at 0, so the next value shown is 1.
                int.TryParse(_ventilationCounter.Text, out var count);
                ++count;

                //set yellow for 2-rescuer or 5 - when 0 - 29 Vents, else 'light'
                var yellow = (count > _guidelines.VentilationCountGuideline.NumberOfVentilationsPerCycleForSingleRescuerCPR);

                // With five pre-ventilations enabled and during the prevent phase, junior and baby
                // manikins turn yellow only after 5. Otherwise the limit is the guideline's
                // per-cycle number for a single rescuer. If that number were 2, the third
                // ventilation would normally turn yellow, but here the sixth does.
                if (Settings.Use5PreVents & isInPreventPhase)
                {
                    if (_isJuniorManikin || _isLittleBaby)
                    {
                        yellow = count > 5;
                    }
                }

                _ventilationCounter.Text = count.ToString();
                _ventilationCounter.SetTextColor(yellow ? Resources.GetColor(Resource.Color.yellow, null) : Resources.GetColor(Resource.Color.light, null));
                _ventilationCounter.Visibility = ViewStates.Visible;


            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a plain Exception that carries only the original
                // message. The original exception type and stack trace are not kept.
                throw new Exception("There was a problem showing the filled lung: " + ex.Message);
            }
        }

        public void SetNoVolume()
        {
            _volumeNone.Visibility = ViewStates.Visible;
            _volumeOKFullGreen.Visibility = ViewStates.Invisible;
            _volumeTooMuch.Visibility = ViewStates.Invisible;
        }

        /// <summary>
        /// Empties the counter text, so the next ventilation counts from 1, and advances the cycle
        /// number.
        /// </summary>
        public void resetVentilationCounter()
        {
            // Used only for debugging
            _ventilationCounter.Text = string.Empty;
            _ventilationCycleNumber += 1;
        }

        /// <summary>
        /// A fix for the memory leak monster
        /// </summary>
        public void Cleanup()
        {
            // Each image's bitmap is cleared before ViewHelper cleans up the view. Errors are
            // logged rather than thrown, so a failure here does not reach the caller.
            try
            {
                _volumeNone?.SetImageBitmap(null);
                ViewHelper.CleanUpView(_volumeNone);

                _volumeOKFullGreen?.SetImageBitmap(null);
                ViewHelper.CleanUpView(_volumeOKFullGreen);

                _volumeTooMuch?.SetImageBitmap(null);
                ViewHelper.CleanUpView(_volumeTooMuch);

                ViewHelper.CleanUpView(_ventilationCounter);
            }
            catch (Exception ex)
            {
                Zalrevel.PCL.Common.Helpers.Log.Error("Unable to cleanup Ventilation Lungs contents", ex, "UNEXP00102");
            }
        }

        /// <summary>
        /// Clears only the counter text. The lung images keep their current visibility.
        /// </summary>
        public void Reset()
        {
            _ventilationCounter.Text = "";
        }
    }
}
