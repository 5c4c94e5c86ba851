/*
 * Shows the compression breakdown for one session: total compressions, the shares fully released,
 * deep enough and at an adequate rate, average depth and rate, and hand-position accuracy for
 * SELDETO devices. OnCreateView restores the score if needed. InitializeView then binds either the
 * phone or the tablet set of views to the same fields and sets their labels. InitializeScore fills
 * those fields from _score.ScoreDetail.CompressionStatistics, and OnDestroy logs the page close
 * and cleans up the value views inside its own try block.
 */
using System;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using JsonEvents.CPREvents.Enums;
using Zalrevel.Common.PCL;
using Zalrevel.PCL.Bluetooth.BLE;
using Zalrevel.PCL.Common.JsonEventHub;
using SELDETO.Droid.Common;
using SELDETO.Droid.Helpers;
using SELDETO.PCL.Models;
using AppResources = SELDETOTranslation.AppResources;

namespace SELDETO.Droid.Multimanikin.Fragments
{
    public class ScoreMoreDetailsCompsFragment : ScoreBaseFragment
    {
        private SaveableSessionEvent _score;
        private TextView _totalNumberOfCompressions;
        private TextView _compressionsFullyReleased;
        private TextView _compressionsDeepEnough;
        private TextView _compressionsAdequateRate;
        private TextView _averageDepth;
        private TextView _averageRate;
        private TextView _compressionsTotal;
        private TextView _adequateDepthText;
        private TextView _adequateRatetext;
        private TextView _averageDepthText;
        private TextView _averageRateText;
        private LinearLayout _phoneLayout;
        private LinearLayout _tabletLayout;
        private LinearLayout _handPositionLayout;
        private TextView _handPositionCorrectHandPlacement;
        private TextView _handPositionGoodPercentage;
        private bool _isHandPositionActive;

        /// <summary>
        /// Read from the score on each access; InitializeView uses it to decide whether the
        /// average-depth row is shown.
        /// </summary>
        private int _averageCompressionDepthValue => _score.ScoreDetail.CompressionStatistics.AverageCompressionDepth;

        /// <summary>
        /// Keeps the score through KeepScore so OnCreateView can restore it with KeptScore when the
        /// fragment comes back without one.
        /// </summary>
        public ScoreMoreDetailsCompsFragment(SaveableSessionEvent score)
        {
            _score = score; //score = total score of the session
            KeepScore(score);
        }

        public ScoreMoreDetailsCompsFragment() { }
        public ScoreMoreDetailsCompsFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            // Falls back to KeptScore only when no score was passed in, as with the parameterless
            // and JNI-handle constructors.
            _score ??= KeptScore();
            var view = inflater.Inflate(Resource.Layout.layout_total_score_comps, container, false);
            try
            {

                // Must be set before InitializeView, which reads it to decide whether to show the
                // hand-position row.
                _isHandPositionActive = _score.DeviceType == BleConstants.DeviceType.SELDETO;

                EventHubHandler.LogEvents(JsonEventDataFactory.GetUserInteractionData("Compressions explanatory debrief Page", null, "Page Open"), EventType.ElementInteraction);

                // Assigned before InitializeView because that method checks
                // MasterActivity.AndroidApplication.IsPhone; the error handler in the catch uses
                // it too.
                MasterActivity = (BaseActionBarActivity)Activity;

                InitializeView(view);

                InitializeScore();
            }
            catch (Exception ex)
            {
                // On failure the error is shown and logged, and the inflated view is still
                // returned.
                ErrorHandling.ShowErrorMessageAndLog("There was a problem creating ScoreMoreDetailsCompsFragment", ex, MasterActivity, "DDA1008");
            }
            return view;
        }

        /// <summary>
        /// Both layouts exist in the inflated view. IsPhone picks one, binds its views to the
        /// shared fields and sets the other Gone, so the rest of the class works on the fields
        /// without knowing which layout was chosen.
        /// </summary>
        private void InitializeView(View view)
        {
            _phoneLayout = view.FindViewById<LinearLayout>(Resource.Id.layoutPhone);
            _tabletLayout = view.FindViewById<LinearLayout>(Resource.Id.layoutTablet);
            // The total-compressions text has one id for both layouts, so it is bound outside the
            // phone/tablet branch.
            _totalNumberOfCompressions = view.FindViewById<TextView>(Resource.Id.totalScoreText);

            if (MasterActivity.AndroidApplication.IsPhone)
            {
                _compressionsFullyReleased = view.FindViewById<TextView>(Resource.Id.compressionsFullyReleased);
                _compressionsDeepEnough = view.FindViewById<TextView>(Resource.Id.compressionsDeepEnough);
                _compressionsAdequateRate = view.FindViewById<TextView>(Resource.Id.compressionsAdequateRate);
                _averageDepth = view.FindViewById<TextView>(Resource.Id.averageDepth);
                _averageRate = view.FindViewById<TextView>(Resource.Id.averageRate);
                _compressionsTotal = view.FindViewById<TextView>(Resource.Id.compressionsTotal);
                _adequateDepthText = view.FindViewById<TextView>(Resource.Id.adequateDepthText);
                _adequateRatetext = view.FindViewById<TextView>(Resource.Id.adequateRateText);
                _averageDepthText = view.FindViewById<TextView>(Resource.Id.averageDepthText);
                _averageRateText = view.FindViewById<TextView>(Resource.Id.averageRateText);
                _handPositionLayout = view.FindViewById<LinearLayout>(Resource.Id.layout_handPosition);
                _handPositionCorrectHandPlacement = view.FindViewById<TextView>(Resource.Id.textViewHandPosition);
                _handPositionGoodPercentage = view.FindViewById<TextView>(Resource.Id.textViewHandPositionPercentage);

                _phoneLayout.Visibility = ViewStates.Visible;
                _tabletLayout.Visibility = ViewStates.Gone;

            }
            else
            {
                _compressionsFullyReleased = view.FindViewById<TextView>(Resource.Id.compressionsFullyReleasedTablet);
                _compressionsDeepEnough = view.FindViewById<TextView>(Resource.Id.compressionsDeepEnoughTablet);
                _compressionsAdequateRate = view.FindViewById<TextView>(Resource.Id.compressionsAdequateRateTablet);
                _averageDepth = view.FindViewById<TextView>(Resource.Id.averageDepthTablet);
                _averageRate = view.FindViewById<TextView>(Resource.Id.averageRateTablet);
                _compressionsTotal = view.FindViewById<TextView>(Resource.Id.compressionsTotalTablet);
                _adequateDepthText = view.FindViewById<TextView>(Resource.Id.adequateDepthTextTablet);
                _adequateRatetext = view.FindViewById<TextView>(Resource.Id.adequateRateTextTablet);
                _averageDepthText = view.FindViewById<TextView>(Resource.Id.averageDepthTextTablet);
                _averageRateText = view.FindViewById<TextView>(Resource.Id.averageRateTextTablet);
                _handPositionLayout = view.FindViewById<LinearLayout>(Resource.Id.layout_handPositionTablet);
                _handPositionCorrectHandPlacement = view.FindViewById<TextView>(Resource.Id.textViewHandPositionTablet);
                _handPositionGoodPercentage = view.FindViewById<TextView>(Resource.Id.textViewHandPositionPercentageTablet);

                _phoneLayout.Visibility = ViewStates.Gone;
                _tabletLayout.Visibility = ViewStates.Visible;
            }

            // Uses the same threshold of 60 as MAXAVERAGEDEPTHVALUE in ScoreDetailFragment, but
            // here both the label and the value are removed from layout; an average of 62 hides
            // them, 60 keeps them.
            if (_averageCompressionDepthValue > 60)
            {
                _averageDepthText.Visibility = ViewStates.Gone;
                _averageDepth.Visibility = ViewStates.Gone;
            }

            // Labels are set from localization at runtime instead of coming from the layout.
            _compressionsTotal.Text = AppResources.Localization.CompressionsReleased;
            _adequateDepthText.Text = AppResources.Localization.AdequateDepth;
            _adequateRatetext.Text = AppResources.Localization.AdequateRate;
            _averageDepthText.Text = AppResources.Localization.AverageDepth;
            _averageRateText.Text = AppResources.Localization.AverageRate;

            if (_isHandPositionActive)
            {
                _handPositionLayout.Visibility = ViewStates.Visible;
            }

            InitializeBackButton(view);
        }

        /// <summary>
        /// For 240 compressions the total reads the localized compressions word, then ": 240"; a
        /// depth of 52 reads "52" plus the mm unit; a rate of 110 reads "110/" plus the minute
        /// unit.
        /// </summary>
        private void InitializeScore()
        {
            _totalNumberOfCompressions.Text = $"{AppResources.Localization.CompOnly}: {_score.ScoreDetail.CompressionStatistics.NumberOfCompressions}";
            _compressionsFullyReleased.Text = Formatter.ConvertValueToPercentString(_score.ScoreDetail.CompressionStatistics.PercentCompressionsWithCompleteRelease);
            _compressionsDeepEnough.Text = Formatter.ConvertValueToPercentString(_score.ScoreDetail.CompressionStatistics.PercentAdequateDepth);
            _compressionsAdequateRate.Text = Formatter.ConvertValueToPercentString(_score.ScoreDetail.CompressionStatistics.PercentAdequateRate);
            _averageDepth.Text = $"{_score.ScoreDetail.CompressionStatistics.AverageCompressionDepth}{AppResources.Localization.Mm}";
            _averageRate.Text = $"{_score.ScoreDetail.CompressionStatistics.AverageCompressionRate}/{AppResources.Localization.Min}";

            _handPositionCorrectHandPlacement.Text = AppResources.Localization.CorrectHandPlacement;
            _handPositionGoodPercentage.Text = Formatter.ConvertValueToPercentString(_score.ScoreDetail.CompressionStatistics.PercentCompressionsWithCorrectHandPosition);
        }

        /// <summary>
        /// The page-close log runs before the try, so it is already sent when a cleanup failure is
        /// caught and reported.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            EventHubHandler.LogEvents(JsonEventDataFactory.GetUserInteractionData("Compressions explanatory debrief Page", null, "Page Close"), EventType.ElementInteraction);
            try
            {
                ViewHelper.CleanUpView(_totalNumberOfCompressions);
                ViewHelper.CleanUpView(_compressionsFullyReleased);
                ViewHelper.CleanUpView(_compressionsDeepEnough);
                ViewHelper.CleanUpView(_compressionsAdequateRate);
                ViewHelper.CleanUpView(_averageDepth);
                ViewHelper.CleanUpView(_averageRate);
                ViewHelper.CleanUpView(_handPositionGoodPercentage);
                ViewHelper.CleanUpView(_handPositionCorrectHandPlacement);
                ViewHelper.CleanUpView(_handPositionLayout);

                Java.Lang.JavaSystem.Gc(); // Explicitly calls the java garbage collector
            }
            catch (Exception e)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem on destroying the more comps fragment", e, MasterActivity, "QD70");
            }
        }
    }
}
