/*
 * Serves as the base for score screens. It finds the three bottom buttons and the back button,
 * shows the total score with an icon for its rating, and shows one improvement hint image and text
 * chosen by hint kind and session type. InitializeHintOfImprovementImages decodes every hint
 * bitmap up front and finds the hint views, and SetHintOfImprovement only assigns those bitmaps
 * and strings, so it must run first. InitializeButtons must also run before a cycles hint is
 * shown, since those cases read the session event through the activity stored there. KeepScore and
 * KeptScore carry the score as JSON in the fragment arguments, and OnDestroy releases the decoded
 * bitmaps and cleans the hint views.
 */
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using Zalrevel.Common.PCL;
using SELDETO.Droid.Common;
using SELDETO.Droid.Helpers;
using SELDETO.PCL.Common;
using SELDETO.PCL.Models;
using Statistics = SELDETO.PCL.Models.Statistics;

namespace SELDETO.Droid.Fragments
{
    public class ScoreBaseFragment : BaseSessionFragment
    {
        /// <summary>
        /// Public so that derived screens can set the labels and click handlers of the three bottom
        /// buttons.
        /// </summary>
        public Button LeftButton;
        public Button MiddleButton;
        public Button RightButton;

        private ImageButton _backButton;
        /// <summary>
        /// Set in InitializeButtons; SetHintOfImprovement reads the current SessionEvent through it
        /// for the 15-compression flag.
        /// </summary>
        private BaseActionBarActivity _scoreActivity;
        private Bitmap _iconCompressDeeper;
        private Bitmap _iconTipsCycles;
        private Bitmap _iconTipsInterruptions;
        private Bitmap _iconTipsTooDeep;
        private Bitmap _iconTipsRate;
        private Bitmap _iconTipsReleaseCompletely;
        private Bitmap _iconThumbsUp;
        private Bitmap _iconTipsNumberOfVentilations;
        private Bitmap _iconScoreTipVentilationVolume;
        private ImageView _imageHintsOfImprovement;
        private TextView _textHintsOfImprovement;

        protected void InitializeButtons(View view)
        {
            LeftButton = view.FindViewById<Button>(Resource.Id.button_score_left);
            MiddleButton = view.FindViewById<Button>(Resource.Id.button_score_middle);
            RightButton = view.FindViewById<Button>(Resource.Id.button_score_right);
            _scoreActivity = (BaseActionBarActivity)Activity;
        }

        // The score goes into the arguments as well: Android keeps them when it builds the fragment anew, by the
        // constructor without parameters, after a rotation or a restored process.
        protected void KeepScore(SaveableSessionEvent score)
        {
            // This replaces any earlier arguments bundle, so call it before the fragment is added;
            // Android rejects new arguments once the fragment's state has been saved.
            Arguments = new Android.OS.Bundle();
            // The key must match the one read in KeptScore.
            Arguments.PutString("Score", score.ToJson());
        }

        /// <summary>
        /// Reverses KeepScore; call it only after KeepScore has run on this instance or on the one
        /// Android recreated it from, because otherwise the stored string is missing.
        /// </summary>
        protected SaveableSessionEvent KeptScore() => Newtonsoft.Json.JsonConvert.DeserializeObject<SaveableSessionEvent>(Arguments.GetString("Score"));

        protected void InitializeBackButton(View view)
        {
            _backButton = view.FindViewById<ImageButton>(Resource.Id.image_score_refresh);
            // The handler is removed again in OnDestroyView.
            _backButton.Click += GoBack;
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();

            // The null check covers derived screens that never call InitializeBackButton.
            if (_backButton != null)
            {
                _backButton.Click -= GoBack;
            }
        }

        protected void SetTotalScore(TextView overallScore, Statistics scoreDetail)
        {
            overallScore.Text = scoreDetail.TotalScore.ConvertValueToPercentString();

            // A rating not listed here leaves the text's compound drawable unchanged.
            switch (scoreDetail.ScoreRating)
            {
                case ScoreRating.Nice:
                    overallScore.SetCompoundDrawablesWithIntrinsicBounds(Resources.GetDrawable(Resource.Drawable.score_rating_nice), null, null, null);
                    break;
                case ScoreRating.Good:
                    overallScore.SetCompoundDrawablesWithIntrinsicBounds(Resources.GetDrawable(Resource.Drawable.score_rating_good), null, null, null);
                    break;
                case ScoreRating.NeedsImprovement:
                    overallScore.SetCompoundDrawablesWithIntrinsicBounds(Resources.GetDrawable(Resource.Drawable.score_rating_needs_improvement), null, null, null);
                    break;
            }
        }

        // assigns the values to our variable fields
        public void InitializeHintOfImprovementImages(View view)
        {
            // Each bitmap is decoded once per fragment, whether or not its hint is shown, and is
            // released in OnDestroy.
            _iconCompressDeeper = BitmapHelper.DecodeResource(Resources, Resource.Drawable.ic_tips_compress_deeper);
            _iconTipsCycles = BitmapHelper.DecodeResource(Resources, Resource.Drawable.ic_tips_cycles);
            _iconTipsInterruptions = BitmapHelper.DecodeResource(Resources, Resource.Drawable.ic_tips_interruptions);
            _iconTipsTooDeep = BitmapHelper.DecodeResource(Resources, Resource.Drawable.ic_tips_too_deep);
            _iconTipsRate = BitmapHelper.DecodeResource(Resources, Resource.Drawable.ic_tips_rate);
            _iconTipsReleaseCompletely = BitmapHelper.DecodeResource(Resources, Resource.Drawable.ic_tips_release_completely);
            _iconThumbsUp = BitmapHelper.DecodeResource(Resources, Resource.Drawable.ic_thumbs_up);
            _iconTipsNumberOfVentilations = BitmapHelper.DecodeResource(Resources, Resource.Drawable.ic_tips_number_of_ventilations);
            _iconScoreTipVentilationVolume = BitmapHelper.DecodeResource(Resources, Resource.Drawable.ic_score_tip_ventilation_volume);

            _textHintsOfImprovement = view.FindViewById<TextView>(Resource.Id.text_technique);
            _imageHintsOfImprovement = view.FindViewById<ImageView>(Resource.Id.image_technique_score);
        }

        // sets the view to display the appropriate hint
        public void SetHintOfImprovement(HintOfImprovement hintOfImprovement, SessionType sessionType)
        {
            // Values not listed here, and FirstCompressionHandPosition, leave the image and text
            // as they were.
            switch (hintOfImprovement)
            {
                case HintOfImprovement.CompressionDepth:
                    _imageHintsOfImprovement.SetImageBitmap(_iconCompressDeeper);
                    _textHintsOfImprovement.Text = Resources.GetString(Resource.String.score_text_hints_of_improvement_deeper);
                    break;
                case HintOfImprovement.NumberOfCycles:
                    _imageHintsOfImprovement.SetImageBitmap(_iconTipsCycles);

					// The 2015 wording is used only for a compressions with 2 breaths session
					// whose SessionEvent recorded a device supporting 15 compressions; every other
					// case gets the standard text.
					if (sessionType == SessionType.ThirtyCompressionsWith2Breaths
							&&
							_scoreActivity.AndroidApplication.SessionEvent.is15CompressionsPerCycleSupported)
					{
						// we need to show different message
						_textHintsOfImprovement.Text = Resources.GetString(Resource.String.score_text_hints_of_improvement_number_of_cycles_2015);
					}
					else
					{
						_textHintsOfImprovement.Text = Resources.GetString(Resource.String.score_text_hints_of_improvement_number_of_cycles);
					}
                    break;
                case HintOfImprovement.ChestRecoil:
                    // The recoil hint uses the interruptions icon; compressions only sessions get
                    // the recoil text, and every other type gets the combined ventilation and
                    // recoil text.
                    _imageHintsOfImprovement.SetImageBitmap(_iconTipsInterruptions);
					if (sessionType == SessionType.Compressions)
					{
						_textHintsOfImprovement.Text = Resources.GetString(Resource.String.score_text_hints_of_improvement_chest_recoil);
					}
					else
					{
						_textHintsOfImprovement.Text = Resources.GetString(Resource.String.score_text_hints_of_improvement_ventilation_and_recoil);
					}
					break;
                case HintOfImprovement.CompressionTooDeep:
                    _imageHintsOfImprovement.SetImageBitmap(_iconTipsTooDeep);
                    _textHintsOfImprovement.Text = Resources.GetString(Resource.String.score_text_hints_of_improvement_too_deep);
                    break;
                case HintOfImprovement.CompressionIncorrectRate:
                    _imageHintsOfImprovement.SetImageBitmap(_iconTipsRate);
                    _textHintsOfImprovement.Text = Resources.GetString(Resource.String.score_text_hints_of_improvement_rate);
                    break;
                // A rate that is too fast shows the same icon and text as an incorrect rate.
                case HintOfImprovement.CompressionTooFast:
                    _imageHintsOfImprovement.SetImageBitmap(_iconTipsRate);
                    _textHintsOfImprovement.Text = Resources.GetString(Resource.String.score_text_hints_of_improvement_rate);
                    break;
                case HintOfImprovement.CompressionHandPosition:
                    _imageHintsOfImprovement.SetImageBitmap(_iconTipsReleaseCompletely);
                    _textHintsOfImprovement.Text = Resources.GetString(Resource.String.score_text_hints_of_improvement_release_completely);
                    break;
                case HintOfImprovement.AllGood:
                    _imageHintsOfImprovement.SetImageBitmap(_iconThumbsUp);
                    // The text is hidden for AllGood, and nothing in this method sets it back to
                    // Visible for a later hint.
                    _textHintsOfImprovement.Visibility = ViewStates.Gone;
                    break;
                case HintOfImprovement.Ventilation:
                    _imageHintsOfImprovement.SetImageBitmap(_iconTipsNumberOfVentilations);
                    _textHintsOfImprovement.Text = Resources.GetString(Resource.String.score_text_hints_of_improvement_number_of_ventilations);
                    break;
                case HintOfImprovement.VentilationVolume:
                    _imageHintsOfImprovement.SetImageBitmap(_iconScoreTipVentilationVolume);
					_textHintsOfImprovement.Text = Resources.GetString(Resource.String.score_text_hints_of_improvement_ventilation_volume);
					break;
				case HintOfImprovement.FirstCompressionHandPosition:
					break;
				// Both values fall through to the cycles icon and choose between the standard and
				// 2015 F15 texts by the same rule as NumberOfCycles.
				case HintOfImprovement.DeliverFewerBreaths:
				case HintOfImprovement.F15_NumberOfCycles:

					_imageHintsOfImprovement.SetImageBitmap(_iconTipsCycles);

					if (sessionType == SessionType.ThirtyCompressionsWith2Breaths &&
						_scoreActivity.AndroidApplication.SessionEvent.is15CompressionsPerCycleSupported)
					{
						_textHintsOfImprovement.Text = Resources.GetString(Resource.String.score_text_hints_of_improvement_f15_number_of_cycles_2015);
					}
					else
					{
						_textHintsOfImprovement.Text = Resources.GetString(Resource.String.score_text_hints_of_improvement_f15_number_of_cycles);
					}
					break;
			}
        }

        public void GoBack(object sender, System.EventArgs args)
        {
            // Pops synchronously, running any pending transactions first, so the previous screen
            // is restored before the handler returns.
            FragmentManager.PopBackStackImmediate();
        }

        /// <summary>
        /// Each null check covers a derived screen that never called
        /// InitializeHintOfImprovementImages.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();

            if (_iconCompressDeeper != null)
            {
                BitmapHelper.ReleaseBitmap(_iconCompressDeeper);
            }

            if (_iconTipsCycles != null)
            {
                BitmapHelper.ReleaseBitmap(_iconTipsCycles);
            }

            if (_iconTipsInterruptions != null)
            {
                BitmapHelper.ReleaseBitmap(_iconTipsInterruptions);
            }

            if (_iconTipsTooDeep != null)
            {
                BitmapHelper.ReleaseBitmap(_iconTipsTooDeep);
            }

            if (_iconTipsRate != null)
            {
                BitmapHelper.ReleaseBitmap(_iconTipsRate);
            }

            if (_iconTipsReleaseCompletely != null)
            {
                BitmapHelper.ReleaseBitmap(_iconTipsReleaseCompletely);
            }

            if (_iconThumbsUp != null)
            {
                BitmapHelper.ReleaseBitmap(_iconThumbsUp);
            }

            if (_iconTipsNumberOfVentilations != null)
            {
                BitmapHelper.ReleaseBitmap(_iconTipsNumberOfVentilations);
            }

            if (_iconScoreTipVentilationVolume != null)
            {
                BitmapHelper.ReleaseBitmap(_iconScoreTipVentilationVolume);
            }

            // The bitmap is detached from the view before cleanup, so the view no longer points at
            // a released bitmap.
            if (_imageHintsOfImprovement != null)
            {
                _imageHintsOfImprovement.SetImageBitmap(null);
                ViewHelper.CleanUpView(_imageHintsOfImprovement);
            }

            if (_textHintsOfImprovement != null)
            {
                ViewHelper.CleanUpView(_textHintsOfImprovement);
            }
        }
    }
}
