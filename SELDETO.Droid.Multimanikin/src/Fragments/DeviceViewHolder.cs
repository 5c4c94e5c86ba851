/*
 * Holds the views of one manikin card in a recycler list, looked up once in the constructor so
 * binding code can update them without searching the layout again. The constructor also sets the
 * overlay text to a localized wait message and routes clicks on the front score view to a callback
 * that gets the card's position. CleanUp calls Cleanup on the depth slider, the speedometer and
 * the lung view, and is meant to be called when the card is no longer shown.
 */
using Android.Views;
using Android.Widget;
using SELDETO.Droid.Common.Views.CompressionStatus;
using SELDETO.Droid.Common.Views.VentilationStatus;
using AndroidX.RecyclerView.Widget;
using System;
using AppResources = SELDETOTranslation.AppResources;
using AndroidX.CardView.Widget;
using Android.App;
using SELDETO.PCL.Common;

namespace SELDETO.Droid.Multimanikin.Fragments
{
    public class DeviceViewHolder : RecyclerView.ViewHolder
    {
        public CardView _cardView { get; set; }

        public LinearLayout _scoreViewFront { get; set; }
        public LinearLayout _scoreLayout { get; set; }

        public LinearLayout _mainLayout { get; set; }

        public TextView Caption { get; private set; }

        public LinearLayout Overlay { get; private set; }

        protected internal TextView OverlayText { get; private set; }

        /// <summary>
        /// Getter-only, so it can only be set here in the constructor.
        /// </summary>
        public ImageView HandPosition { get; }

        public CompressionSlider _compressionDepthSlider { get; private set; }

        public CompressionSpeedometer _compressionSpeedometer { get; private set; }

        public VentilationLung _ventilationLung { get; private set; }

        public TextView _secondsRemainingOfSessionTextView { get; private set; }

        public int _secondsRemainingOfSession { get; private set; }

        public IAnimationHelper _animationHelper { get; private set; }

        public ImageView _batteryLowLevelWarning { get; private set; }

        public TextView inactivitySeconds { get; private set; }

        public DeviceViewHolder(View itemView, Action<int> listner) : base(itemView)
        {
            Caption = itemView.FindViewById<TextView>(Resource.Id.device_detail_caption_textview);
            _scoreLayout = itemView.FindViewById<LinearLayout>(Resource.Id.device_detail_score_layout);
            _scoreViewFront = itemView.FindViewById<LinearLayout>(Resource.Id.device_detail_score_view_front);
            _mainLayout = itemView.FindViewById<LinearLayout>(Resource.Id.device_detail_main_layout);
            HandPosition = itemView.FindViewById<ImageView>(Resource.Id.device_detail_hand_positition);
            _compressionDepthSlider = itemView.FindViewById<CompressionSlider>(Resource.Id.device_detail_depth_status);
            _compressionSpeedometer = itemView.FindViewById<CompressionSpeedometer>(Resource.Id.device_detail_compression_status);
            _ventilationLung = itemView.FindViewById<VentilationLung>(Resource.Id.device_detail_ventilation_status);
            _secondsRemainingOfSessionTextView = itemView.FindViewById<TextView>(Resource.Id.device_detail_remaining_sec_of_session_text_view);
            // The battery warning, overlay and overlay text are searched inside _mainLayout rather
            // than the whole item view, so they must be descendants of that layout or FindViewById
            // returns null.
            _batteryLowLevelWarning = _mainLayout.FindViewById<ImageView>(Resource.Id.device_detail_battery_low_level_warning_image_view);
            // The inactivity text view is sized to 12 dip here and looked up a second time further
            // down to store it in inactivitySeconds.
            itemView.FindViewById<TextView>(Resource.Id.device_detail_inactivity_time_riseandcall).SetTextSize(Android.Util.ComplexUnitType.Dip, 12);
            Overlay = _mainLayout.FindViewById<LinearLayout>(Resource.Id.device_detail_overlay);

            OverlayText = _mainLayout.FindViewById<TextView>(Resource.Id.device_detail_overlay_text);
            OverlayText.Text = AppResources.Localization.Pleasewait;
            inactivitySeconds = _mainLayout.FindViewById<TextView>(Resource.Id.device_detail_inactivity_time_riseandcall);
            // LayoutPosition is read when the click happens, not when the holder is built, so
            // after items move the callback still gets the card's current position.
            _scoreViewFront.Click += (sender, e) => listner(base.LayoutPosition);
            _cardView = itemView.FindViewById<CardView>(Resource.Id.multidevice_cardView);

        }

        /// <summary>
        /// This Method is needed to avoid that the Animations are going on
        /// when the Manikin is not shown anymore and causing errors
        /// </summary>
        public void CleanUp()
        {
            _compressionDepthSlider.Cleanup();
            _compressionSpeedometer.Cleanup();
            _ventilationLung.Cleanup();
        }
    }
}
