/*
 * Fills and switches the score card of one device in the results view. The constructor decodes
 * every hint and battery bitmap and looks up the child views of the DeviceViewHolder's score
 * layout, so CreateView relies on those fields already being set. CreateView builds a
 * SaveableSessionEvent from the finished session, writes device name, duration and score, colours
 * the card by rating, picks the improvement hint, sets a low-battery icon and starts a background
 * upload of the device's lifetime data. The learner-name methods swap the hint for an EditText
 * whose text is copied into RescuerName when the user presses Done or leaves the field. The
 * remaining methods change only visibility.
 */
using System;
using Android.Graphics;
using SELDETO.Droid.Common;
using SELDETO.Droid.Multimanikin.Fragments;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Zalrevel.Common.PCL;
using Zalrevel.PCL.Common;
using Zalrevel.PCL.Common.Helpers;
using SELDETO.Droid.Helpers;
using SELDETO.Logging;
using SELDETO.PCL;
using SELDETO.PCL.Common;
using SELDETO.PCL.Forms.Common.Settings;
using SELDETO.PCL.Models;
using ScoreRating = SELDETO.PCL.Common.ScoreRating;
using Log = Zalrevel.PCL.Common.Helpers.Log;
using System.Linq;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using AppResources = SELDETOTranslation.AppResources;

namespace SELDETO.Droid.Multimanikin
{
    public class SimpleScoreViewHelper
    {
        /// <summary>
        /// Holder whose _scoreLayout, _scoreViewFront and _mainLayout this helper fills and shows
        /// or hides.
        /// </summary>
        private DeviceViewHolder _view;
        private BaseActionBarActivity _mainActivity;
        /// <summary>
        /// Decoded once at construction and reused each time a hint or battery state is shown.
        /// </summary>
        private Bitmap _iconCompressDeeper, _iconTipsCycles, _iconTipsInterruptions,
            _iconTipsTooDeep, _iconTipsRate, _iconTipsReleaseCompletely, _iconThumbsUp, _iconTipsNumberOfVentilations, _iconScoreTipVentilationVolume, _iconScoreTipHandPosition,
            _batteryLow, _batteryGood;
        private ImageView _imageHintsOfImprovement;
        private TextView _textHintsOfImprovement;
        public TextView _textDeviceName;
        private TextView _textTimeTaken;
        private TextView _overallScore;
        private ImageView _imageBattery;
        /// <summary>
        /// Taken from the device in CreateView, replaced by the learner-name field on Done or focus
        /// loss, and emptied by _textLearnerNameClear.
        /// </summary>
        public string RescuerName { get; set; }
        private EditText _textLearnerName;
        private RelativeLayout _saveScorelayout;

        /// <summary>
        /// Built in CreateView; the improvement hint is read from its ScoreDetail.
        /// </summary>
        private SaveableSessionEvent _score;

        /// <summary>
        /// _mainActivity must be assigned before the initializer runs, because it decodes resources
        /// and checks the phone flag through it.
        /// </summary>
        public SimpleScoreViewHelper(DeviceViewHolder view, BaseActionBarActivity mainActivity)
        {
            _view = view;
            _mainActivity = mainActivity;
            InitializeHintOfImprovementImages(_view);
        }

        /// <summary>
        /// The battery icon follows deviceCollection.LowBattery, and only the low state changes the
        /// image; otherwise it keeps whatever the layout already shows.
        /// </summary>
        public void CreateView(bool isMultiManikin, SessionEvent sessionEvent, bool lowBattery, DeviceCollection deviceCollection)
        {
            var sessionType = sessionEvent.SessionType;

            _score = new SaveableSessionEvent(_mainActivity.AndroidApplication.Guidelines)
            {
                Type = sessionType,
                ScoreDetail = sessionEvent.Scoring,
                ManikinName = deviceCollection.Device.DisplayName,
                DeviceType = deviceCollection.Device.ManufacturerData.DeviceType,
                Use5PreVents = Settings.Use5PreVents
            };

            if (deviceCollection != null)
            {
                RescuerName = deviceCollection.Device.RescuerName;
            }

            _textDeviceName.Text = deviceCollection.DeviceName;
            // TotalTime is treated as milliseconds, so 95000 becomes 95 seconds before it is
            // formatted as minutes and seconds.
            var formatted = TimeSpan.FromMilliseconds(sessionEvent.Scoring.TotalTime).TotalSeconds;
            _textTimeTaken.Text = Formatter.FormatSecondsToMinutesAndSeconds(formatted);
            _overallScore.Text = $"{sessionEvent.Scoring.TotalScore} %";
            SetTotalScore(_overallScore, sessionEvent);

            // The hint comes from the saved event's ScoreDetail, which is the same Scoring object
            // the session passed in.
            var hintOfImprovement = _score.ScoreDetail.GetHintOfImprovement();
            SetHintOfImprovement(hintOfImprovement, _score.Type);

            if (deviceCollection.LowBattery)
            {
                _imageBattery.SetImageBitmap(_batteryLow);
            }

            // Started and not awaited, so the score card is drawn without waiting for the upload.
            // If no connected collection has this device's ID, First throws and the catch logs the
            // error, so the task never faults unobserved.
            _ = Task.Run(async () =>
              {
                  try
                  {
                      var connectedDeviceCollection = _mainActivity.AndroidApplication.ConnectedDeviceCollections.First(o => o.Key == deviceCollection.ID);
                      await LifetimeLogger.ReadLifetimeDataAndLogToCloud(connectedDeviceCollection.Value.Device);
                  }
                  catch (Exception e)
                  {
                      Log.Error("Error while reading and sending lifetime data to cloud", e, "LTD01", null);
                  }
              });
        }

        /// <summary>
        /// Writes the formatted score and, by rating, puts a red, yellow or green smiley left of
        /// the text and gives both the score layout and its front view the matching background. A
        /// rating outside the three cases keeps the previous text icon and colours.
        /// </summary>
        protected void SetTotalScore(TextView overallScore, SessionEvent sessionEvent)
        {
            _overallScore.Text = Formatter.ConvertValueToPercentString(sessionEvent.Scoring.TotalScore);
            switch (sessionEvent.Scoring.ScoreRating)
            {
                case ScoreRating.Low:
                    // The four arguments are the left, top, right and bottom drawables, so only
                    // the left slot is filled and any other slots are cleared.
                    overallScore.SetCompoundDrawablesWithIntrinsicBounds(_mainActivity.Resources.GetDrawable(Resource.Drawable._5_smiley_red), null, null, null);
                    _view._scoreLayout.SetBackgroundResource(Resource.Drawable.BackgroundRed);
                    _view._scoreViewFront.SetBackgroundResource(Resource.Drawable.BackgroundRed);
                    break;
                case ScoreRating.Medium:
                    overallScore.SetCompoundDrawablesWithIntrinsicBounds(_mainActivity.Resources.GetDrawable(Resource.Drawable._3_smiley_yellow), null, null, null);
                    _view._scoreLayout.SetBackgroundResource(Resource.Drawable.BackgroundYellow);
                    _view._scoreViewFront.SetBackgroundResource(Resource.Drawable.BackgroundYellow);
                    break;
                case ScoreRating.High:
                    overallScore.SetCompoundDrawablesWithIntrinsicBounds(_mainActivity.Resources.GetDrawable(Resource.Drawable._1_smiley_green), null, null, null);
                    _view._scoreLayout.SetBackgroundResource(Resource.Drawable.BackgroundGreen);
                    _view._scoreViewFront.SetBackgroundResource(Resource.Drawable.BackgroundGreen);
                    break;
            }
        }

        /// <summary>
        /// Sets the hint icon and localized text for the hint chosen by the scoring; a value not
        /// listed leaves the previous icon and text in place.
        /// </summary>
        public void SetHintOfImprovement(HintOfImprovement hintOfImprovement, SessionType sessionType)
        {
            switch (hintOfImprovement)
            {
                case HintOfImprovement.CompressDeeper:
                    _imageHintsOfImprovement.SetImageBitmap(_iconCompressDeeper);
                    _textHintsOfImprovement.Text = AppResources.Localization.EnsureYouCompressDeepEnough;
                    break;
                case HintOfImprovement.CompressionCycles:
                    _imageHintsOfImprovement.SetImageBitmap(_iconTipsCycles);

                    // Only 15:2 sessions get the 15-compression wording; every other session type
                    // gets the general cycle wording.
                    if (sessionType == SessionType.FifteenTwo)
                        _textHintsOfImprovement.Text = AppResources.Localization.AimFor15CompressionsPerCycle;
                    else
                        _textHintsOfImprovement.Text = AppResources.Localization.AimForCompressionsPerCycle;
                    break;
                case HintOfImprovement.FlowFraction:
                    _imageHintsOfImprovement.SetImageBitmap(_iconTipsInterruptions);

                    // Compressions-only sessions get wording about interruptions while
                    // compressing, all others the general wording.
                    if (sessionType == SessionType.CompressionsOnly)
                        _textHintsOfImprovement.Text = AppResources.Localization.MinimizeInterruptionsWhileCompress;
                    else
                        _textHintsOfImprovement.Text = AppResources.Localization.MinimizeInterruptions;
                    break;
                case HintOfImprovement.CompressionTooDeep:
                    _imageHintsOfImprovement.SetImageBitmap(_iconTipsTooDeep);
                    _textHintsOfImprovement.Text = AppResources.Localization.EnsureDoNotCompressDeep;
                    break;
                // Too high and too low rate share the same icon and text.
                case HintOfImprovement.TooHighRate:
                    _imageHintsOfImprovement.SetImageBitmap(_iconTipsRate);
                    _textHintsOfImprovement.Text = AppResources.Localization.AimForACompression;
                    break;
                case HintOfImprovement.TooLowRate:
                    _imageHintsOfImprovement.SetImageBitmap(_iconTipsRate);
                    _textHintsOfImprovement.Text = AppResources.Localization.AimForACompression;
                    break;
                case HintOfImprovement.IncompleteRelease:
                    _imageHintsOfImprovement.SetImageBitmap(_iconTipsReleaseCompletely);
                    _textHintsOfImprovement.Text = AppResources.Localization.EnsureReleaseCompletely;
                    break;
                case HintOfImprovement.Good:
                    // The thumbs-up is scaled to 130 by 130 pixels on phones and 250 by 250
                    // otherwise, making a new bitmap on each call.
                    if (_mainActivity.AndroidApplication.IsPhone)
                    {
                        var resizedbmp = Bitmap.CreateScaledBitmap(_iconThumbsUp, 130, 130, true);
                        _imageHintsOfImprovement.SetImageBitmap(resizedbmp);
                    }
                    else
                    {
                        var resizedbmp = Bitmap.CreateScaledBitmap(_iconThumbsUp, 250, 250, true);
                        _imageHintsOfImprovement.SetImageBitmap(resizedbmp);
                    }
                    _textHintsOfImprovement.Text = AppResources.Localization.GoodJob;
                    break;
                case HintOfImprovement.VentilationCycles:
                    _imageHintsOfImprovement.SetImageBitmap(_iconTipsNumberOfVentilations);
                    _textHintsOfImprovement.Text = AppResources.Localization.AimFor2Ventilations;
                    break;
                case HintOfImprovement.VentilationVolume:
                    _imageHintsOfImprovement.SetImageBitmap(_iconScoreTipVentilationVolume);
                    _textHintsOfImprovement.Text = AppResources.Localization.VentilateUntilChestRise;
                    break;
                // Both pre-ventilation hints fall through to the same cycles icon and
                // five-initial-breaths text.
                case HintOfImprovement.PreVentsTooFewScoreReduction:
                case HintOfImprovement.PreVentsTooManyScoreReduction:
                    _imageHintsOfImprovement.SetImageBitmap(_iconTipsCycles);
                    _textHintsOfImprovement.Text = AppResources.Localization.EnsureFiveInitialBreaths;
                    break;
                case HintOfImprovement.WrongHandPosition:
                    _imageHintsOfImprovement.SetImageBitmap(_iconScoreTipHandPosition);
                    _textHintsOfImprovement.Text = AppResources.Localization.CorrectHandPlacementHint;
                    break;
            }
        }

        /// <summary>
        /// Decodes the hint icons and finds every child view inside view._scoreLayout. The
        /// learner-name field starts hidden and gets its editor and focus handlers here with +=, so
        /// each extra call would attach another pair.
        /// </summary>
        public void InitializeHintOfImprovementImages(DeviceViewHolder view)
        {
            _iconCompressDeeper = BitmapHelper.DecodeResource(_mainActivity.Resources, Resource.Drawable.tip_scoring_compressdeeper);
            _iconTipsCycles = BitmapHelper.DecodeResource(_mainActivity.Resources, Resource.Drawable.tip_scoring_cycles);
            _iconTipsInterruptions = BitmapHelper.DecodeResource(_mainActivity.Resources, Resource.Drawable.tip_scoring_interruptions);
            _iconTipsTooDeep = BitmapHelper.DecodeResource(_mainActivity.Resources, Resource.Drawable.tip_scoring_toodeep);
            _iconTipsRate = BitmapHelper.DecodeResource(_mainActivity.Resources, Resource.Drawable.tip_scoring_rate);
            _iconTipsReleaseCompletely = BitmapHelper.DecodeResource(_mainActivity.Resources, Resource.Drawable.tip_scoring_releasecompletely);
            _iconThumbsUp = BitmapHelper.DecodeResource(_mainActivity.Resources, Resource.Drawable.ThumbsUp);
            _iconTipsNumberOfVentilations = BitmapHelper.DecodeResource(_mainActivity.Resources, Resource.Drawable.tip_scoring_number_of_ventilations);
            _iconScoreTipVentilationVolume = BitmapHelper.DecodeResource(_mainActivity.Resources, Resource.Drawable.tip_scoring_ventilationvolume);
            _iconScoreTipHandPosition = BitmapHelper.DecodeResource(_mainActivity.Resources, Resource.Drawable.tip_scoring_handposition);

            _textHintsOfImprovement = view._scoreLayout.FindViewById<TextView>(Resource.Id.HintTextViewSimpleReadout);

            if (_mainActivity.AndroidApplication.IsPhone)
            {
                // Phones get a 12 sp hint text so the longer hints fit the smaller card.
                _textHintsOfImprovement.SetTextSize(ComplexUnitType.Sp, 12f);
            }

            _imageHintsOfImprovement = view._scoreLayout.FindViewById<ImageView>(Resource.Id.HintImageView);
            _textDeviceName = view._scoreLayout.FindViewById<TextView>(Resource.Id.TextDeviceName);
            _overallScore = view._scoreLayout.FindViewById<TextView>(Resource.Id.OverallScoreText);
            _textLearnerName = view._scoreLayout.FindViewById<EditText>(Resource.Id.EditTextLearnerName);
            _textLearnerName.Hint = AppResources.Localization.Name;
            _textLearnerName.Visibility = ViewStates.Gone;
            _textLearnerName.EditorAction += _textLearnerName_EditorAction;
            _textLearnerName.FocusChange += _textLearnerName_FocusChange;
            _saveScorelayout = view._scoreLayout.FindViewById<RelativeLayout>(Resource.Id.SaveScorelayout);
            _textTimeTaken = view._scoreLayout.FindViewById<TextView>(Resource.Id.TextSessionLength);
            _imageBattery = view._scoreLayout.FindViewById<ImageView>(Resource.Id.ImageBatteryState);
            _batteryLow = BitmapHelper.DecodeResource(_mainActivity.Resources, Resource.Drawable.battery_full_low);
            _batteryGood = BitmapHelper.DecodeResource(_mainActivity.Resources, Resource.Drawable.battery_full);
        }

        /// <summary>
        /// Copies the field text into RescuerName when the field exists and returns RescuerName,
        /// which keeps its earlier value if the field is missing.
        /// </summary>
        public string _textLearnerNameForSave()
        {
            if (_textLearnerName != null)
            {
                RescuerName = _textLearnerName.Text;
            }

            return RescuerName;
        }

        /// <summary>
        /// Empties the field and RescuerName together so both hold the same empty string.
        /// </summary>
        public string _textLearnerNameClear()
        {
            RescuerName = _textLearnerName.Text = "";
            return RescuerName;
        }

        private void _textLearnerName_FocusChange(object sender, View.FocusChangeEventArgs e) //this handles when user moves off of learner name field and saves in RescuerName member in SimpleScoreViewHelper instance
        {
            if (!e.HasFocus)
            {
                _textLearnerNameForSave();
                // After the name is saved, the soft keyboard is hidden using the field's window
                // token with no flags.
                InputMethodManager imm = (InputMethodManager)_mainActivity.GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(_textLearnerName.WindowToken, 0);
            }
        }

        private void _textLearnerName_EditorAction(object sender, TextView.EditorActionEventArgs e) //this handles when user hits 'done' and saves in RescuerName member in SimpleScoreViewHelper instance
        {
            if (e.ActionId == ImeAction.Done)
            {
                _textLearnerNameForSave();
                // Same keyboard hiding as on focus loss, so both exits from the field behave
                // alike.
                InputMethodManager imm = (InputMethodManager)_mainActivity.GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(_textLearnerName.WindowToken, 0);
            }
        }

        /// <summary>
        /// Hides the score front and the hint and shows the name field. A stored RescuerName is
        /// copied into the field and false is returned; with no name and setActive true the field
        /// takes focus and true is returned, so true means focus was requested. Errors are shown
        /// and logged and give false.
        /// </summary>
        public bool ShowLearnerNames(bool setActive) 
        {
            try
            {
                _view._scoreViewFront.Visibility = ViewStates.Gone;
                _textHintsOfImprovement.Visibility = ViewStates.Gone;
                _imageHintsOfImprovement.Visibility = ViewStates.Gone;
                _textLearnerName.Visibility = ViewStates.Visible;

                if (RescuerName != null && RescuerName != "")
                {
                    _textLearnerName.Text = RescuerName;
                }
                else if (setActive)
                {
                    _textLearnerName.RequestFocus();
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem showing learner names", ex, _mainActivity,"IC70");
                return false;
            }
        }

        /// <summary>
        /// Puts the hint back and hides the name field, showing the score front only when
        /// IsShowScore is true. The field text is not copied here; RescuerName changes only through
        /// the Done and focus handlers. Returns true, or false after showing an error.
        /// </summary>
        public bool HideLearnerNames(bool IsShowScore)
        {
            try
            {
                if (IsShowScore)
                {
                    _view._scoreViewFront.Visibility = ViewStates.Visible;

                }
                else
                {
                    _view._scoreViewFront.Visibility = ViewStates.Gone;
                }
                _textHintsOfImprovement.Visibility = ViewStates.Visible;
                _imageHintsOfImprovement.Visibility = ViewStates.Visible;
                _textLearnerName.Visibility = ViewStates.Gone;
                return true;
            }
            catch (Exception ex)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem hiding learner names", ex, _mainActivity,"IC70");
                return false;
            }
        }

        /// <summary>
        /// Shows the save overlay and returns true, or false after showing an error.
        /// </summary>
        public bool ShowSaveOverlay()
        {
            try
            {
                _saveScorelayout.Visibility = ViewStates.Visible;
                return true;
            }
            catch (Exception ex)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem hiding learner names", ex, _mainActivity,"IC70");
                return false;
            }
        }

        /// <summary>
        /// Hides the save overlay and returns true, or false after showing an error.
        /// </summary>
        public bool HideSaveOverlay()
        {
            try
            {
                _saveScorelayout.Visibility = ViewStates.Gone;
                return true;
            }
            catch (Exception ex)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem hiding learner names", ex, _mainActivity,"IC70");
                return false;
            }
        }

        /// <summary>
        /// Hides the score front, the score layout and the main layout, so nothing of this device's
        /// card stays visible.
        /// </summary>
        public void SetAsDisconnected()
        {
            _view._scoreViewFront.Visibility = ViewStates.Gone;
            _view._scoreLayout.Visibility = ViewStates.Gone;
            _view._mainLayout.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Keeps the score front and score layout visible and hides only the main layout, so the
        /// last score stays on screen.
        /// </summary>
        public void SetAsScoreDisconnected()
        {
            _view._scoreViewFront.Visibility = ViewStates.Visible;
            _view._scoreLayout.Visibility = ViewStates.Visible;
            _view._mainLayout.Visibility = ViewStates.Gone;
        }
    }
}
