/*
 * Shows the detailed debrief for one finished or saved CPR session: total time, hands-on time,
 * compression and ventilation percentages and averages, plus hand-position and pre-ventilation
 * figures when they apply. OnCreateView restores the score and flags if needed and inflates the
 * layout. It binds every widget in InitializeView, then branches on _inSession to set up the
 * in-session or saved-results look, and finally fills the texts in InitializeScore. Four tappable
 * frames each push a more-details fragment built from the same score into the container held in
 * _cameFromFragment. OnDestroy undoes the setup: it logs the close, unlocks the drawer for saved
 * results, detaches handlers and releases bitmaps and views.
 */
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using JsonEvents.CPREvents.Enums;
using Zalrevel.Common.PCL;
using SELDETO.Droid.Common;
using SELDETO.Droid.Common.Fragments;
using SELDETO.Droid.Helpers;
using SELDETO.Droid.Multimanikin.Resources.Adapters;
using System;
using System.Collections.Generic;
using SELDETOTranslation;
using Android.Text;
using Zalrevel.PCL.Bluetooth.BLE;
using Zalrevel.PCL.Common.Helpers;
using Zalrevel.PCL.Common.JsonEventHub;
using SELDETO.PCL.Models;
using Localization = SELDETOTranslation.AppResources.Localization;

namespace SELDETO.Droid.Multimanikin.Fragments
{
    public class ScoreDetailFragment : ScoreBaseFragment
    {
        const string ActionString = "ACTION - ScoreDetailActivity - ScoreDetailFragment - {0}";
        const string PageString = "PAGE: ScoreDetailActivity - ScoreDetailFragment";
        /// <summary>
        /// True when the page is shown straight after a session; false when opened from saved
        /// results, which also turns on drawer locking and makes the battery and device-name views
        /// Invisible.
        /// </summary>
        private bool _inSession;
        /// <summary>
        /// The session whose figures are shown; set by the score-taking constructors, or restored
        /// through KeptScore in OnCreateView when still null.
        /// </summary>
        private SaveableSessionEvent _score;
        private TextView _totalResult;
        private TextView _totalTime;
        private TextView _percentageHandsOnTime;
        private TextView _compressionsFullyReleased;
        private TextView _compressionsAdequateDepth;
        private TextView _compressionsAdequateRate;
        private TextView _compressionsDepthMean;
        private TextView _compressionRateMean;
        private TextView _compressionsTotal;
        private FrameLayout _ventilationResult;
        private TextView _ventilationsSuccessfull;
        private TextView _ventilationsTooMuch;
        private TextView _ventilationsTotal;
        private FrameLayout _compressionsVentilations;
        private TextView _averageCompressionsPerCycle;
        private TextView _averageNumberOfVentilationsPerCycle;
        private ImageView _lowBatteryWarning;
        private TextView _compressionScore;
        private TextView _ventilationScore;
        private TextView _deviceNameFrame;
        private LinearLayout _handPositionLayout;
        private TextView _handPositionGoodPercentage;
        /// <summary>
        /// Set in OnCreateView when the score's device type is BleConstants.DeviceType.SELDETO;
        /// only then is the hand-position row made visible.
        /// </summary>
        private bool _isHandPositionActive;
        private readonly SavedResultsAdapter _savedResultsAdapter;

        /// <summary>
        /// Assigned only in the saved-results branch of OnCreateView, so it stays null for
        /// in-session pages; OnDestroy checks _inSession before calling unlockDrawer for that
        /// reason.
        /// </summary>
        private ILockDrawerInterface LockDrawer;

        /// <summary>
        /// Average depths above this hide the mean-depth text: 61 hides it, 60 still shows it.
        /// </summary>
        public const int MAXAVERAGEDEPTHVALUE = 60;
        private FrameLayout _overallScoreFrame;
        private FrameLayout _timeAndCPRFrame;
        private LinearLayout _compFrame;
        private FrameLayout _ventFrame;
        private Bitmap _iconExitImage;
        private Bitmap _iconLowBatteryImage;
        /// <summary>
        /// Container id passed to AddFragment for every more-details page; defaults to
        /// Resource.Id.AppFrame1 and is also written to Arguments so it can be read back after
        /// recreation.
        /// </summary>
        private int _cameFromFragment;

        /// <summary>
        /// The parameterless and JNI-handle constructors leave _score null, so OnCreateView must
        /// rebuild state from KeptScore and Arguments.
        /// </summary>
        public ScoreDetailFragment() { }
        public ScoreDetailFragment(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Stores the score both in the field and through KeepScore, and puts the flags in
        /// Arguments, so a fragment rebuilt through the parameterless constructor can recover them
        /// in OnCreateView.
        /// </summary>
        public ScoreDetailFragment(SaveableSessionEvent score, bool inSession,
            int cameFromFragment= Resource.Id.AppFrame1)
        {
            _score = score;
            _inSession = inSession;
            _cameFromFragment = cameFromFragment;
            KeepScore(score);
            Arguments.PutBoolean("InSession", inSession);
            Arguments.PutInt("CameFromFragment", cameFromFragment);
        }

        /// <summary>
        /// Same as the constructor above, but also keeps the given saved-results adapter in a
        /// readonly field.
        /// </summary>
        public ScoreDetailFragment(SaveableSessionEvent score, bool inSession,
            SavedResultsAdapter savedResultsAdapter, int cameFromFragment= Resource.Id.AppFrame1)
        {
            _score = score;
            _inSession = inSession;
            _savedResultsAdapter = savedResultsAdapter;
            _cameFromFragment = cameFromFragment;
            KeepScore(score);
            Arguments.PutBoolean("InSession", inSession);
            Arguments.PutInt("CameFromFragment", cameFromFragment);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
            Bundle savedInstanceState)
        {
            // A null score means the fragment was built without one; only in that case are the
            // flags read back from Arguments, otherwise the constructor values are used.
            if (_score == null)
            {
                _score = KeptScore();
                _inSession = Arguments.GetBoolean("InSession");
                _cameFromFragment = Arguments.GetInt("CameFromFragment");
            }
            var view = inflater.Inflate(Resource.Layout.ScoreDetailsLayout, container, false);

            try
            {
                // Set first because the view setup methods, the click handlers and the error
                // handler in the catch all go through MasterActivity.
                MasterActivity = (BaseActionBarActivity)Activity;
                EventHubHandler.LogEvents(JsonEventDataFactory.GetUserInteractionData("Detailed debrief Page", null, "Page Open"),
                    EventType.ElementInteraction);
                _isHandPositionActive = _score.DeviceType == BleConstants.DeviceType.SELDETO;
                // Decoded before InitializeView, which hands _iconLowBatteryImage to the warning
                // ImageView; both bitmaps are released in OnDestroy.
                _iconExitImage = BitmapHelper.DecodeResource(Resources, Resource.Drawable.icon_exit);
                _iconLowBatteryImage = BitmapHelper.DecodeResource(Resources, Resource.Drawable.icon_batterylow_small);
                
                // Binding has to come before the branch below and before InitializeScore, since
                // both write to the fields InitializeView fills.
                InitializeView(view);
                InitiateFrameClicking(view);
                if (_inSession)
                {
                    Log.Info(PageString,new Dictionary<string, string>(){{"NavigatedFrom","Session"}}, "OnCreateView");
                    InitiateSessionDetailedView(view);
                }
                else
                {
                    // The saved-results path requires the hosting activity to be a MainActivity,
                    // which provides the drawer lock and unlock calls.
                    LockDrawer = (MainActivity)Activity;
                    InitiateScoreDetailedView(view);
                    LockDrawer.lockDrawer();
                    Log.Info(PageString, new Dictionary<string, string>() { { "NavigatedFrom", "SavedResults" } }, "OnCreateView");
                }
                
                InitializeScore();
                InitializeToasts();
                InitializeBackButton(view);
               
            }
            catch (Exception ex)
            {
                // On any failure the error is shown and logged, and the view is still returned,
                // possibly with only some fields filled.
                ErrorHandling.ShowErrorMessageAndLog("There was a problem creating the score detail fragment view", ex,
                    MasterActivity, "AT6093");
            }

            return view;

        }

        /// <summary>
        /// Looks up each widget in the inflated layout, then hides the sections that do not apply
        /// to this score.
        /// </summary>
        private void InitializeView(View view)
        {
            _totalResult = view.FindViewById<TextView>(Resource.Id.totalResult);
            _totalTime = view.FindViewById<TextView>(Resource.Id.totalTime);
            _percentageHandsOnTime = view.FindViewById<TextView>(Resource.Id.handsOnTimeResult);
            _compressionsFullyReleased = view.FindViewById<TextView>(Resource.Id.compressionsFullyReleased);
            _compressionsAdequateDepth = view.FindViewById<TextView>(Resource.Id.compressionsAdequateDepth);
            _compressionsAdequateRate = view.FindViewById<TextView>(Resource.Id.compressionsAdequateRate);
            _compressionsDepthMean = view.FindViewById<TextView>(Resource.Id.compressionsDepthMean);
            _compressionRateMean = view.FindViewById<TextView>(Resource.Id.compRateMean);
            _compressionsTotal = view.FindViewById<TextView>(Resource.Id.totalCompressions);
            _ventilationResult = view.FindViewById<FrameLayout>(Resource.Id.ventilationResult);
            _ventilationsSuccessfull = view.FindViewById<TextView>(Resource.Id.ventilationsSuccessfull);
            _ventilationsTooMuch = view.FindViewById<TextView>(Resource.Id.ventilationsTooMuch);
            _ventilationsTotal = view.FindViewById<TextView>(Resource.Id.ventilationsTotal);
            _compressionsVentilations = view.FindViewById<FrameLayout>(Resource.Id.compressionsVentilations);
            _averageCompressionsPerCycle = view.FindViewById<TextView>(Resource.Id.averageCompressionsPerCycle);
            _averageNumberOfVentilationsPerCycle = view.FindViewById<TextView>(Resource.Id.averageVentilationsPerCycle);
            _compressionScore = view.FindViewById<TextView>(Resource.Id.compressionResult);
            _ventilationScore = view.FindViewById<TextView>(Resource.Id.ventilationScore);
            _handPositionLayout = view.FindViewById<LinearLayout>(Resource.Id.handPositionLayout);
            _handPositionGoodPercentage = view.FindViewById<TextView>(Resource.Id.compressionRightHandResult);
            _lowBatteryWarning = view.FindViewById<ImageView>(Resource.Id.LowBatteryWarning);
            _lowBatteryWarning.SetImageBitmap(_iconLowBatteryImage);
            _deviceNameFrame = view.FindViewById<TextView>(Resource.Id.frame2result);

            // When IsSessionType30or15 is false, the ventilation frame and the per-cycle block are
            // removed from layout; the ventilation frame is the same view as _ventFrame, so its
            // click is then unreachable.
            if (!_score.IsSessionType30or15)
            {
                _ventilationResult.Visibility = ViewStates.Gone;
                _compressionsVentilations.Visibility = ViewStates.Gone;
            }

            // Shown only for SELDETO devices; otherwise the layout's own visibility stays in
            // effect.
            if (_isHandPositionActive)
                _handPositionLayout.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Each of the four frames opens a different more-details page; the same handlers are
        /// removed again in OnDestroy.
        /// </summary>
        private void InitiateFrameClicking(View view)
        {
            try
            {
                _overallScoreFrame = view.FindViewById<FrameLayout>(Resource.Id.appBarLayout2);
                _overallScoreFrame.Click += OnOverallScoreButtonClick;

                _timeAndCPRFrame = view.FindViewById<FrameLayout>(Resource.Id.appBarLayout1);
                _timeAndCPRFrame.Click += OnMoreDetailsTimeAndCPRButtonClick;

                _compFrame = view.FindViewById<LinearLayout>(Resource.Id.compressionFrame);
                _compFrame.Click += OnMoreDetailsCompsButtonClick;

                // Same resource id as _ventilationResult, so this is the frame InitializeView may
                // already have set Gone.
                _ventFrame = view.FindViewById<FrameLayout>(Resource.Id.ventilationResult);
                _ventFrame.Click += OnMoreDetailsVentsButtonClick;
            }
            catch (Exception ex)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem initiatin the frame clicking", ex,
                    MasterActivity, "AT612021");
            }

        }

        private void InitiateSessionDetailedView(View view)
        {
            // The battery warning reflects the application's BatteryLevelLow flag at the moment
            // the view is built; this fragment does not refresh it later.
            _lowBatteryWarning.Visibility = MasterActivity.AndroidApplication.BatteryLevelLow ? ViewStates.Visible : ViewStates.Gone;
            _deviceNameFrame.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Saved-results look: the toolbar is hidden, and the battery and device-name views are set
        /// Invisible, which unlike Gone keeps their space in the layout.
        /// </summary>
        private void InitiateScoreDetailedView(View view)
        {
            MasterActivity.HideToolbar();
            _lowBatteryWarning.Visibility = ViewStates.Invisible;
            _deviceNameFrame.Visibility = ViewStates.Invisible;

            
        }

        public override void OnResume()
        {
            base.OnResume();
             
        }

        /// <summary>
        /// Copies each figure from _score.ScoreDetail into the bound views; percentages go through
        /// Formatter.ConvertValueToPercentString, counts and averages are formatted inline.
        /// </summary>
        private void InitializeScore()
        {
            SetTotalScore(_totalResult, _score.ScoreDetail);

            var average = _score.ScoreDetail.CompressionStatistics.AverageCompressionDepth;

            // TotalTime is in milliseconds; for example 125000 becomes 125.0 seconds before being
            // formatted as minutes and seconds.
            var time = TimeSpan.FromMilliseconds(_score.ScoreDetail.TotalTime).TotalSeconds;
            _deviceNameFrame.Text = _score.ManikinName;
            _totalTime.Text = Formatter.FormatSecondsToMinutesAndSeconds(time);
            _percentageHandsOnTime.Text = Formatter.ConvertValueToPercentString(_score.ScoreDetail.CompressionStatistics.PercentHandsOnTime);
            _compressionsFullyReleased.Text = Formatter.ConvertValueToPercentString(_score.ScoreDetail.CompressionStatistics.PercentCompressionsWithCompleteRelease);
            _compressionsAdequateDepth.Text = Formatter.ConvertValueToPercentString(_score.ScoreDetail.CompressionStatistics.PercentAdequateDepth);
            _compressionsAdequateRate.Text = Formatter.ConvertValueToPercentString(_score.ScoreDetail.CompressionStatistics.PercentAdequateRate);

            // Only visibility changes here; the mean-depth text is still assigned below even when
            // it is hidden.
            if (average > MAXAVERAGEDEPTHVALUE)
            {
                _compressionsDepthMean.Visibility = ViewStates.Invisible;
            }

            _compressionsDepthMean.Text = string.Format("{0}{1}", _score.ScoreDetail.CompressionStatistics.AverageCompressionDepth, Localization.Mm);
            // For an average rate of 110 this yields the localized Avg word, a space, "110/" and
            // the localized minute unit.
            _compressionRateMean.Text = string.Format("{0} {1}/{2}", Localization.Avg, _score.ScoreDetail.CompressionStatistics.AverageCompressionRate, Localization.Min);
            _compressionsTotal.Text = string.Format("{0}: {1}", Localization.CompOnly, _score.ScoreDetail.CompressionStatistics.NumberOfCompressions);
            _compressionScore.Text = Formatter.ConvertValueToPercentString(_score.ScoreDetail.CompressionScore);
            _handPositionGoodPercentage.Text = Formatter.ConvertValueToPercentString(_score.ScoreDetail.CompressionStatistics.PercentCompressionsWithCorrectHandPosition);
            _ventilationScore.Text = Formatter.ConvertValueToPercentString(_score.ScoreDetail.VentilationScore);
            _ventilationsTotal.Text = string.Format("{0} {1}", Localization.Ventilations, _score.ScoreDetail.VentilationStatistics.NumberOfVentilations);

            // Junior and baby manikins that use 5 pre-ventilations get the pre-ventilation count
            // against the guideline minimum appended; 4 done with a minimum of 5 adds " (4/5)".
            if (_score.IsJuniorManikin || _score.IsBabyManikin)
            {
                if (_score.Use5PreVents)
                {
                    _ventilationsTotal.Text +=
                        $" ({_score.ScoreDetail.VentilationStatistics.NumberOfPreVentilations}/{_score.Guidelines.MinimumPreVentilationCount})";
                    // Reassigns the same text as a SpannableString through TextFormatted; the
                    // content itself does not change.
                    var word = new SpannableString(_ventilationsTotal.Text);
                    _ventilationsTotal.TextFormatted = word;
                }
            }
            _ventilationsSuccessfull.Text = Formatter.ConvertValueToPercentString(_score.ScoreDetail.VentilationStatistics.PercentageAdequateVolume);
            _ventilationsTooMuch.Text = Formatter.ConvertValueToPercentString(_score.ScoreDetail.VentilationStatistics.PercentageTooHighVolume);
            _averageCompressionsPerCycle.Text = _score.ScoreDetail.CompressionStatistics.AverageNumberOfCompressionsPerCycle.ToString();
            _averageNumberOfVentilationsPerCycle.Text = _score.ScoreDetail.VentilationStatistics.AverageNumberOfVentilationsPerCycle.ToString();
        }



        private void InitializeToasts()
        {
        }

        /// <summary>
        /// Each of these handlers logs the tap through ActionString and opens a closable statement
        /// dialog holding the matching localized explanation.
        /// </summary>
        private void TotalTimeClick(object sender, EventArgs e)
        {
            Log.Info(string.Format(ActionString, "Total time icon clicked"), new Dictionary<string, string>() { { "", "" } });
            ShowDisappearingNotification(Localization.TotalTime);
        }

        private void HandsOnTimeClick(object sender, EventArgs e)
        {
            Log.Info(string.Format(ActionString, "Hands on time icon clicked"), new Dictionary<string, string>() { { "", "" } });
            ShowDisappearingNotification(Localization.FlowFraction);
        }

        private void FullyReleasedClick(object sender, EventArgs e)
        {
            Log.Info(string.Format(ActionString, "Fully released icon clicked"), new Dictionary<string, string>() { { "", "" } });
            ShowDisappearingNotification(Localization.CompressionsReleased);
        }

        private void AdequateDepthClick(object sender, EventArgs e)
        {
            Log.Info(string.Format(ActionString, "Adequate depth icon clicked"), new Dictionary<string, string>() { { "", "" } });
            ShowDisappearingNotification(Localization.CompressionsDeepEnough);
        }

        private void AdequateRateClick(object sender, EventArgs e)
        {
            Log.Info(string.Format(ActionString, "Adequate rate icon clicked"), new Dictionary<string, string>() { { "", "" } });
            ShowDisappearingNotification(Localization.AdequateRate);
        }

        /// <summary>
        /// Wraps the single text in a DialogContinueCancel marked as a statement with a close
        /// button, and hands it to the activity to show.
        /// </summary>
        private void ShowDisappearingNotification(string content)
        {
            var fragment = new DialogContinueCancel(new[] { content })
            {
                ShowCloseButton = true,
                IsStatement = true
            };

            MasterActivity.ShowNotification(fragment);
        }

        /// <summary>
        /// Opens the overall-score breakdown for the same score in the _cameFromFragment container.
        /// </summary>
        private void OnOverallScoreButtonClick(object sender, EventArgs e)
        {
            Log.Info(string.Format(ActionString, "Overall score button clicked"), new Dictionary<string, string>() { { "", "" } });
            MasterActivity.AddFragment(new ScoreMoreDetailsOverallFragment(_score), _cameFromFragment, true);
        }

        private void OnMoreDetailsCompsButtonClick(object sender, EventArgs e)
        {
            Log.Info(string.Format(ActionString, "More details compressions button clicked"), new Dictionary<string, string>() { { "", "" } });
            MasterActivity.AddFragment(new ScoreMoreDetailsCompsFragment(_score), _cameFromFragment, true);
        }

        private void OnMoreDetailsVentsButtonClick(object sender, EventArgs e)
        {
            Log.Info(string.Format(ActionString, "More details ventilations button clicked"), new Dictionary<string, string>() { { "", "" } });
            MasterActivity.AddFragment(new ScoreMoreDetailsVentsFragment(_score), _cameFromFragment, true);
        }

        private void OnMoreDetailsTimeAndCPRButtonClick(object sender, EventArgs e)
        {
            Log.Info(string.Format(ActionString, "More details Time and CPR button clicked"), new Dictionary<string, string>() { { "", "" } });
            MasterActivity.AddFragment(new ScoreMoreDetailsTimeAndCPRFragment(_score), _cameFromFragment, true);
        }

        /// <summary>
        /// Teardown follows OnCreateView in reverse: log the close, unlock the drawer, detach
        /// handlers, free bitmaps and views, then ask for a Java garbage collection.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();

            EventHubHandler.LogEvents(JsonEventDataFactory.GetUserInteractionData("Detailed debrief Page", null, "Page Close"),
                EventType.ElementInteraction);
            // LockDrawer is assigned only when not in session, so this check keeps the in-session
            // path from touching it.
            if (!_inSession)
            {
                LockDrawer.unlockDrawer();
            }
            // Detaching the handlers drops the frames' references to this fragment's methods.
            _overallScoreFrame.Click -= OnOverallScoreButtonClick;
            _timeAndCPRFrame.Click -= OnMoreDetailsTimeAndCPRButtonClick;
            _compFrame.Click -= OnMoreDetailsCompsButtonClick;
            _ventFrame.Click -= OnMoreDetailsVentsButtonClick;
            _ventilationResult.Dispose();
            _compressionsVentilations.Dispose();
            BitmapHelper.ReleaseBitmap(_iconExitImage);
            BitmapHelper.ReleaseBitmap(_iconLowBatteryImage);
            // Clears the ImageView's reference to the low-battery bitmap released just above.
            _lowBatteryWarning.SetImageBitmap(null);

            ViewHelper.CleanUpView(_totalResult);
            ViewHelper.CleanUpView(_totalTime);
            ViewHelper.CleanUpView(_percentageHandsOnTime);
            ViewHelper.CleanUpView(_ventilationScore);
            ViewHelper.CleanUpView(_compressionScore);
            ViewHelper.CleanUpView(_compressionsFullyReleased);
            ViewHelper.CleanUpView(_compressionsAdequateDepth);
            ViewHelper.CleanUpView(_compressionsAdequateRate);
            ViewHelper.CleanUpView(_compressionsDepthMean);
            ViewHelper.CleanUpView(_compressionRateMean);
            ViewHelper.CleanUpView(_ventilationResult);
            ViewHelper.CleanUpView(_ventilationsSuccessfull);
            ViewHelper.CleanUpView(_ventilationsTooMuch);
            ViewHelper.CleanUpView(_ventilationsTotal);
            ViewHelper.CleanUpView(_compressionsVentilations);
            ViewHelper.CleanUpView(_averageCompressionsPerCycle);
            ViewHelper.CleanUpView(_averageNumberOfVentilationsPerCycle);
            ViewHelper.CleanUpView(_lowBatteryWarning);
            ViewHelper.CleanUpView(_deviceNameFrame);
            ViewHelper.CleanUpView(_handPositionGoodPercentage);
            ViewHelper.CleanUpView(_handPositionLayout);
            
            // Requests a Java-side collection once all views and bitmaps have been handed back.
            Java.Lang.JavaSystem.Gc();
        }
    }
}
