/*
 * Gives the score screens of a session a shared base: it keeps a session score as JSON in the
 * fragment arguments and reads it back, wires a back button that pops the back stack, and shows
 * the total score and a single hint of improvement. InitializeHintOfImprovementImages must run
 * before SetHintOfImprovement, because it decodes the icon bitmaps and finds the two hint views
 * that SetHintOfImprovement writes into. Teardown is split in two: OnDestroyView unhooks the back
 * button, while OnDestroy releases the ten decoded bitmaps and cleans up the hint views.
 */
using System;
using System.Globalization;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Zalrevel.PCL.Common.Helpers;
using SELDETO.Droid.Multimanikin.Helpers;
using SELDETO.PCL.Common;
using SELDETO.PCL.Models;
using System.ComponentModel.DataAnnotations;

namespace SELDETO.Droid.Multimanikin.Fragments
{
    /// <summary>
    /// Derived score fragments call these protected and public helpers from their own view setup;
    /// the class keeps no score state of its own beyond the arguments bundle.
    /// </summary>
    public class ScoreBaseFragment : BaseSessionFragment
    {
        /// <summary>
        /// Stays null until InitializeBackButton runs, which is why OnDestroyView checks it before
        /// unhooking.
        /// </summary>
        private ImageButton _backButton;

        /// <summary>
        /// Decoded once in InitializeHintOfImprovementImages and reused across hint cases, so one
        /// bitmap can serve several hints (the rate icon serves two, the cycles icon three); all
        /// are released only in OnDestroy.
        /// </summary>
        private Bitmap _iconCompressDeeper;
        private Bitmap _iconTipsCycles;
        private Bitmap _iconTipsInterruptions;
        private Bitmap _iconTipsTooDeep;
        private Bitmap _iconTipsRate;
        private Bitmap _iconTipsReleaseCompletely;
        private Bitmap _iconThumbsUp;
        private Bitmap _iconTipsNumberOfVentilations;
        private Bitmap _iconScoreTipVentilationVolume;
        private Bitmap _iconScoreTipHandPosition;

        private ImageView _imageHintsOfImprovement;
        private TextView _textHintsOfImprovement;

        public ScoreBaseFragment()
        {
        }

        public ScoreBaseFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        // The score goes into the arguments as well: Android keeps them when it builds the fragment anew, by the
        // constructor without parameters, after a rotation or a restored process.
        protected void KeepScore(SaveableSessionEvent score)
        {
            // A new bundle replaces any earlier arguments, so after this call the "Score" key is
            // the only value present.
            Arguments = new Android.OS.Bundle();
            Arguments.PutString("Score", score.ToJson());
        }

        /// <summary>
        /// Reads back the "Score" key written by KeepScore and turns the JSON into a
        /// SaveableSessionEvent with Newtonsoft, so KeepScore must have run on this instance or on
        /// the instance whose arguments Android restored.
        /// </summary>
        protected SaveableSessionEvent KeptScore() => Newtonsoft.Json.JsonConvert.DeserializeObject<SaveableSessionEvent>(Arguments.GetString("Score"));

        protected void InitializeBackButton(View view)
        {
            _backButton = view.FindViewById<ImageButton>(Resource.Id.backButton);
            // The same GoBack handler is removed in OnDestroyView, so the subscription lasts only
            // as long as this view.
            _backButton.Click += GoBack;
        }

        public override void OnDestroyView()
        {
            // Only the click handler is detached here; the bitmaps and hint views outlive the view
            // and are freed in OnDestroy.
            base.OnDestroyView();
            
            // Null when the derived fragment never called InitializeBackButton.
            if (_backButton != null)
                _backButton.Click-= GoBack;
        }

        protected void SetTotalScore(TextView overallScore, Statistics scoreDetail)
        {
            overallScore.Text = Zalrevel.Common.PCL.Formatter.ConvertValueToPercentString(scoreDetail.TotalScore);

            // The circle is set as the left compound drawable at its intrinsic size; a rating
            // outside these three cases leaves the current drawable unchanged.
            switch (scoreDetail.ScoreRating)
            {
                case ScoreRating.Low:
                    overallScore.SetCompoundDrawablesWithIntrinsicBounds(Resources.GetDrawable(Resource.Drawable.score_box_poor_circle), null, null, null);
                    break;
                case ScoreRating.Medium:
                    overallScore.SetCompoundDrawablesWithIntrinsicBounds(Resources.GetDrawable(Resource.Drawable.score_box_okay_circle), null, null, null);
                    break;
                case ScoreRating.High:
                    overallScore.SetCompoundDrawablesWithIntrinsicBounds(Resources.GetDrawable(Resource.Drawable.score_box_good_circle), null, null, null);
                    break;
            }
        }

        //Hints of improvement

        public void InitializeHintOfImprovementImages(View view)
        {
            // Each icon is decoded by BitmapHelper from its drawable resource; the views below are
            // looked up in the view passed in, so this must be called once the layout exists.
            _iconCompressDeeper = SELDETO.Droid.Helpers.BitmapHelper.DecodeResource(Resources, Resource.Drawable.tips_compress_deeper);
            _iconTipsCycles = SELDETO.Droid.Helpers.BitmapHelper.DecodeResource(Resources, Resource.Drawable.tips_cycles);
            _iconTipsInterruptions = SELDETO.Droid.Helpers.BitmapHelper.DecodeResource(Resources, Resource.Drawable.tips_interruptions);
            _iconTipsTooDeep = SELDETO.Droid.Helpers.BitmapHelper.DecodeResource(Resources, Resource.Drawable.tips_too_deep);
            _iconTipsRate = SELDETO.Droid.Helpers.BitmapHelper.DecodeResource(Resources, Resource.Drawable.tips_rate);
            _iconTipsReleaseCompletely = SELDETO.Droid.Helpers.BitmapHelper.DecodeResource(Resources, Resource.Drawable.tips_release_completely);
            _iconThumbsUp = SELDETO.Droid.Helpers.BitmapHelper.DecodeResource(Resources, Resource.Drawable.iconHintsThumbsUp);
            _iconTipsNumberOfVentilations = SELDETO.Droid.Helpers.BitmapHelper.DecodeResource(Resources, Resource.Drawable.tips_number_of_ventilations);
            _iconScoreTipVentilationVolume = SELDETO.Droid.Helpers.BitmapHelper.DecodeResource(Resources, Resource.Drawable.scoreScreenTipVentilationVolume);
            _iconScoreTipHandPosition = SELDETO.Droid.Helpers.BitmapHelper.DecodeResource(Resources, Resource.Drawable.tips_hand_position);

            _textHintsOfImprovement = view.FindViewById<TextView>(Resource.Id.text_hints_of_improvement);
            _imageHintsOfImprovement = view.FindViewById<ImageView>(Resource.Id.image_hints_of_improvement);
        }

        public void SetHintOfImprovement(HintOfImprovement hintOfImprovement, SessionType sessionType)
        {
            // A hint value not listed here leaves both the image and the text as they were.
            switch (hintOfImprovement)
            {
                case HintOfImprovement.CompressDeeper:
                    _imageHintsOfImprovement.SetImageBitmap(_iconCompressDeeper);
                    _textHintsOfImprovement.Text = SELDETOTranslation.AppResources.Localization.EnsureYouCompressDeepEnough;
                    break;
                case HintOfImprovement.CompressionCycles:
                    _imageHintsOfImprovement.SetImageBitmap(_iconTipsCycles);
                    // The session type changes only the text, never the icon, and only for the
                    // cycles hint and the flow fraction hint.
                    if (sessionType == SessionType.FifteenTwo)
                        _textHintsOfImprovement.Text = SELDETOTranslation.AppResources.Localization.AimFor15CompressionsPerCycle;
                    else
                        _textHintsOfImprovement.Text = SELDETOTranslation.AppResources.Localization.AimForCompressionsPerCycle;
                    break;
                case HintOfImprovement.IncompleteRelease:
                    _imageHintsOfImprovement.SetImageBitmap(_iconTipsReleaseCompletely);
                    _textHintsOfImprovement.Text = SELDETOTranslation.AppResources.Localization.EnsureReleaseCompletely;
                    break;
                case HintOfImprovement.FlowFraction:
                    _imageHintsOfImprovement.SetImageBitmap(_iconTipsInterruptions);
                    // Compressions-only sessions get the wording about interruptions while
                    // compressing; every other session type gets the general wording.
                    if (sessionType == SessionType.CompressionsOnly)
                        _textHintsOfImprovement.Text = SELDETOTranslation.AppResources.Localization.MinimizeInterruptionsWhileCompress;
                    else
                        _textHintsOfImprovement.Text = SELDETOTranslation.AppResources.Localization.MinimizeInterruptions;
                    break;
                case HintOfImprovement.CompressionTooDeep:
                    _imageHintsOfImprovement.SetImageBitmap(_iconTipsTooDeep);
                    _textHintsOfImprovement.Text = SELDETOTranslation.AppResources.Localization.EnsureDoNotCompressDeep;
                    break;
                // Too high and too low rate share both the icon and the text, so the message does
                // not say which way to correct.
                case HintOfImprovement.TooHighRate:
                    _imageHintsOfImprovement.SetImageBitmap(_iconTipsRate);
                    _textHintsOfImprovement.Text = SELDETOTranslation.AppResources.Localization.AimForACompression;
                    break;
                case HintOfImprovement.TooLowRate:
                    _imageHintsOfImprovement.SetImageBitmap(_iconTipsRate);
                    _textHintsOfImprovement.Text = SELDETOTranslation.AppResources.Localization.AimForACompression;
                    break;
                case HintOfImprovement.Good:
                    // There seems to be bug on Android where the 'icon_hints_thumbsup' image is displayed in original size when inflating layout,
                    // that's why we need to resize it here before giving it to image view ('SetImageBitmap' method)
                    if (MasterActivity.AndroidApplication.IsPhone)
                    {
                        // Phones get a 140 by 140 copy and tablets a 300 by 300 copy, scaled with
                        // filtering; the copy is made on every call and leaves _iconThumbsUp
                        // itself untouched.
                        Bitmap resizedIconThumbsUp = Bitmap.CreateScaledBitmap(_iconThumbsUp, 140, 140, true);
                        _imageHintsOfImprovement.SetImageBitmap(resizedIconThumbsUp);
                    }
                    else //tablet
                    {
                        Bitmap resizedIconThumbsUp = Bitmap.CreateScaledBitmap(_iconThumbsUp, 300, 300, true);
                        _imageHintsOfImprovement.SetImageBitmap(resizedIconThumbsUp);
                    }
                    _textHintsOfImprovement.Text = SELDETOTranslation.AppResources.Localization.GoodJob;
                    break;
                case HintOfImprovement.VentilationCycles:
                    _imageHintsOfImprovement.SetImageBitmap(_iconTipsNumberOfVentilations);
                    _textHintsOfImprovement.Text = SELDETOTranslation.AppResources.Localization.AimFor2Ventilations;
                    break;
                case HintOfImprovement.VentilationVolume:
                    _imageHintsOfImprovement.SetImageBitmap(_iconScoreTipVentilationVolume);
                    _textHintsOfImprovement.Text = SELDETOTranslation.AppResources.Localization.VentilateUntilChestRise;
                    break;
                case HintOfImprovement.WrongHandPosition:
                    _imageHintsOfImprovement.SetImageBitmap(_iconScoreTipHandPosition);
                    _textHintsOfImprovement.Text = SELDETOTranslation.AppResources.Localization.CorrectHandPlacementHint;
                    break;
                // Both pre-ventilation score reductions fall through to one case, reusing the
                // cycles icon with the text about initial breaths.
                case HintOfImprovement.PreVentsTooFewScoreReduction:
                case HintOfImprovement.PreVentsTooManyScoreReduction:
                    _imageHintsOfImprovement.SetImageBitmap(_iconTipsCycles);
                    _textHintsOfImprovement.Text = SELDETOTranslation.AppResources.Localization.EnsureFiveInitialBreaths;
                    break;
            }
        }

        public string GetAverageDepthTextValue(float depth)
        {
            // Depths above 50 are capped in the text, so 52.3 becomes ">50", while exactly 50
            // gives "50" and 48.5 gives "48.5"; the invariant culture keeps the decimal point a
            // '.' whatever the device locale.
            return depth > 50 ? ">50" : depth.ToString(CultureInfo.InvariantCulture);
        }

        public void GoBack(object sender, EventArgs args)
        {
            // Pops the top back stack entry synchronously instead of scheduling it; the returned
            // flag is not used.
            FragmentManager.PopBackStackImmediate();
        }

        public override void OnDestroy()
        {
            // Each bitmap is checked for null because InitializeHintOfImprovementImages may never
            // have run for this instance.
            base.OnDestroy();

            if (_iconCompressDeeper != null)
                SELDETO.Droid.Helpers.BitmapHelper.ReleaseBitmap(_iconCompressDeeper);

            if (_iconTipsCycles != null)
                SELDETO.Droid.Helpers.BitmapHelper.ReleaseBitmap(_iconTipsCycles);

            if (_iconTipsInterruptions != null)
                SELDETO.Droid.Helpers.BitmapHelper.ReleaseBitmap(_iconTipsInterruptions);

            if (_iconTipsTooDeep != null)
                SELDETO.Droid.Helpers.BitmapHelper.ReleaseBitmap(_iconTipsTooDeep);

            if (_iconTipsRate != null)
                SELDETO.Droid.Helpers.BitmapHelper.ReleaseBitmap(_iconTipsRate);
            
            if (_iconTipsReleaseCompletely != null)
                SELDETO.Droid.Helpers.BitmapHelper.ReleaseBitmap(_iconTipsReleaseCompletely);
            
            if (_iconThumbsUp != null)
                SELDETO.Droid.Helpers.BitmapHelper.ReleaseBitmap(_iconThumbsUp);

            if (_iconTipsNumberOfVentilations != null)
                SELDETO.Droid.Helpers.BitmapHelper.ReleaseBitmap(_iconTipsNumberOfVentilations);

            if (_iconScoreTipVentilationVolume != null)
                SELDETO.Droid.Helpers.BitmapHelper.ReleaseBitmap(_iconScoreTipVentilationVolume);

            if (_iconScoreTipHandPosition != null)
                SELDETO.Droid.Helpers.BitmapHelper.ReleaseBitmap(_iconScoreTipHandPosition);


            // free image resources
            if (_imageHintsOfImprovement != null)
            {
                // The image view first drops its bitmap, which may be one of the icons just
                // released or a scaled thumbs-up copy, and only then is handed to CleanUpView.
                _imageHintsOfImprovement.SetImageBitmap(null);
                SELDETO.Droid.Helpers.ViewHelper.CleanUpView(_imageHintsOfImprovement);
            }

            // free text resources
            if (_textHintsOfImprovement != null)
                SELDETO.Droid.Helpers.ViewHelper.CleanUpView(_textHintsOfImprovement);
        }

    }
}
