/*
 * Builds the time-and-CPR-sets detail page for a saved session. It always shows total time and
 * hands-on percentage. For 30:2 and 15:2 sessions it uses a larger layout that also shows
 * compressions and ventilations per cycle as max, average and min. OnCreateView picks the layout
 * from the session type, then InitializeView looks up the views and sets the labels, and
 * InitializeScore fills in the numbers. The per-cycle fields are only set for those session types,
 * and InitializeScore checks one of them to decide whether to fill that block. OnDestroy logs the
 * page close and cleans up the value views.
 */
using System;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using JsonEvents.CPREvents.Enums;
using Zalrevel.PCL.Common.JsonEventHub;
using SELDETO.Droid.Common;
using SELDETO.Droid.Helpers;
using SELDETO.PCL.Models;
using AppResources = SELDETOTranslation.AppResources;
using Formatter = Zalrevel.Common.PCL.Formatter;

namespace SELDETO.Droid.Multimanikin.Fragments
{
    public class ScoreMoreDetailsTimeAndCPRFragment : ScoreBaseFragment
    {
        private SaveableSessionEvent _score;
        private TextView _totalTime;
        private TextView _percentageHandsOnTime;
        private TextView _averageNumberOfVentilationsPerCycle;
        private TextView _averageNumberOfCompressionsPerCycle;
        private TextView _maxCompressionsPerCycle;
        private TextView _averageCompressionsPerCycle;
        private TextView _minimumCompressionsPerCycle;
        private TextView _maxVentilationsPerCycle;
        private TextView _averageVentilationsPerCycle;
        private TextView _minimumVentilationsPerCycle;
        private TextView _totalTimeText;
        private TextView _flowFractionText;
        private TextView _avgText;
        private TextView _compressionsPerCycleText;
        private TextView _ventilationsPerCycleText;
        private TextView _maxText;
        private TextView _averageText;
        private TextView _minText;
        private TextView _guidelinesTitle;
        private TextView _flowFractionCprText;
        private TextView _thirtyTwotext;

        public ScoreMoreDetailsTimeAndCPRFragment() { }
        public ScoreMoreDetailsTimeAndCPRFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public ScoreMoreDetailsTimeAndCPRFragment(SaveableSessionEvent score)
        {
            _score = score;
            KeepScore(score);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            // The parameterless and JNI constructors leave _score null, so the kept score is read
            // back here.
            _score ??= KeptScore();
            EventHubHandler.LogEvents(JsonEventDataFactory.GetUserInteractionData("CPR sets explanatory debrief Page", null, "Page Open"), EventType.ElementInteraction);
            View view;

            // A null score or any session type other than 30:2 or 15:2 gets the plain time layout.
            // The CPR layout holds the per-cycle view ids that InitializeView looks up. The null
            // check only affects which layout is chosen here.
            if (_score == null || !_score.IsSessionType30or15)
            {
                view = inflater.Inflate(Resource.Layout.layout_total_score_time, container, false);
            }
            else
            {
                view = inflater.Inflate(Resource.Layout.layout_total_score_time_cpr, container, false);
            }

            try
            {
                // This is set inside the try but before InitializeView, whose own catch block
                // passes MasterActivity to the error handler.
                MasterActivity = (BaseActionBarActivity)(Activity);

                InitializeView(view);
                InitializeScore();
            }
            catch (Exception e)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem creating the time view", e, MasterActivity, "AT61003");
            }
            return view;
        }

        private void InitializeView(View view)
        {
            // Exceptions are caught here rather than passed to OnCreateView, so InitializeScore is
            // still attempted after a lookup or label failure.
            try
            {
                _totalTime = view.FindViewById<TextView>(Resource.Id.totc_total_time);
                _percentageHandsOnTime = view.FindViewById<TextView>(Resource.Id.percentage_hands_on_time);

                InitializeBackButton(view);

                _totalTimeText = view.FindViewById<TextView>(Resource.Id.totc_total_timeTextView);
                _totalTimeText.Text = AppResources.Localization.TotalTime;

                _flowFractionText = view.FindViewById<TextView>(Resource.Id.flow_fraction_text);
                _flowFractionText.Text = AppResources.Localization.FlowFraction;

                // The per-cycle views exist only in the CPR layout, so they are looked up only for
                // those session types. For other sessions all these fields stay null.
                if (_score.IsSessionType30or15)
                {
                    _averageNumberOfVentilationsPerCycle = view.FindViewById<TextView>(Resource.Id.average_of_ventilations_per_cycle);
                    _averageNumberOfCompressionsPerCycle = view.FindViewById<TextView>(Resource.Id.average_of_compressions_per_cycle);

                    _maxCompressionsPerCycle = view.FindViewById<TextView>(Resource.Id.max_compressions_per_cycle);
                    _averageCompressionsPerCycle = view.FindViewById<TextView>(Resource.Id.average_compressions_per_cycle);
                    _minimumCompressionsPerCycle = view.FindViewById<TextView>(Resource.Id.minimum_compressions_per_cycle);

                    _maxVentilationsPerCycle = view.FindViewById<TextView>(Resource.Id.max_ventilations_per_cycle);
                    _averageVentilationsPerCycle = view.FindViewById<TextView>(Resource.Id.average_ventilations_per_cycle);
                    _minimumVentilationsPerCycle = view.FindViewById<TextView>(Resource.Id.minimum_ventilations_per_cycle);

                    _avgText = view.FindViewById<TextView>(Resource.Id.avgText);
                    _avgText.Text = AppResources.Localization.Average;

                    _compressionsPerCycleText = view.FindViewById<TextView>(Resource.Id.compressions_per_cycle_text);
                    _compressionsPerCycleText.Text = AppResources.Localization.CompressionPerCycle;

                    _ventilationsPerCycleText = view.FindViewById<TextView>(Resource.Id.text_ventilations_per_Cycle);
                    _ventilationsPerCycleText.Text = AppResources.Localization.VentilateTwoTimesPerCycle;

                    _maxText = view.FindViewById<TextView>(Resource.Id.maxText);
                    _maxText.Text = AppResources.Localization.MaxWithDot;

                    _averageText = view.FindViewById<TextView>(Resource.Id.averageText);
                    _averageText.Text = AppResources.Localization.Average;

                    _minText = view.FindViewById<TextView>(Resource.Id.minText);
                    _minText.Text = AppResources.Localization.Min;

                    _guidelinesTitle = view.FindViewById<TextView>(Resource.Id.guidelinesTitle);
                    _guidelinesTitle.Text = AppResources.Localization.Guidelines;

                    _thirtyTwotext = view.FindViewById<TextView>(Resource.Id.thirtytwotext);

                    _flowFractionCprText = view.FindViewById<TextView>(Resource.Id.flowFractionCprText);

                    // FifteenTwo gets the 15:2 flow-fraction and compression texts. Every other
                    // type that passed IsSessionType30or15 gets the default texts.
                    if (_score.Type == SessionType.FifteenTwo)
                    {
                        _flowFractionCprText.Text = AppResources.Localization.FlowfractionCPR15;
                        _thirtyTwotext.Text = AppResources.Localization.Compressions15And2Ventilations;
                    }
                    else
                    {
                        _flowFractionCprText.Text = AppResources.Localization.FlowfractionCPR;
                        _thirtyTwotext.Text = AppResources.Localization.CompressionsAndVentilations;
                    }
                }
            }
            catch (Exception e)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem initializing the view", e, MasterActivity, "AT610031");
            }
        }

        private void InitializeScore()
        {
            // TotalTime is in milliseconds and is turned into seconds for the formatter. For
            // example, 125000 ms becomes 125 seconds.
            var seconds = TimeSpan.FromMilliseconds(_score.ScoreDetail.TotalTime).TotalSeconds;
            _totalTime.Text = Formatter.FormatSecondsToMinutesAndSeconds(seconds);
            _percentageHandsOnTime.Text = Formatter.ConvertValueToPercentString(_score.ScoreDetail.CompressionStatistics.PercentHandsOnTime);
            // A non-null max-compressions view means the CPR block was looked up, so this check
            // stands in for the session-type test. Without it, the plain layout would hit null
            // fields.
            if (_maxCompressionsPerCycle != null)
            {
                // The same average-compressions value fills both this summary view and the average
                // column below. The ventilation average is likewise written twice.
                _averageNumberOfCompressionsPerCycle.Text = _score.ScoreDetail.CompressionStatistics.AverageNumberOfCompressionsPerCycle.ToString();
                _averageNumberOfVentilationsPerCycle.Text = _score.ScoreDetail.VentilationStatistics.AverageNumberOfVentilationsPerCycle.ToString();
                _maxCompressionsPerCycle.Text = _score.ScoreDetail.CompressionStatistics.MaximumCompressionsInACycle.ToString();
                _averageCompressionsPerCycle.Text = _score.ScoreDetail.CompressionStatistics.AverageNumberOfCompressionsPerCycle.ToString();
                _minimumCompressionsPerCycle.Text = _score.ScoreDetail.CompressionStatistics.MinimumCompressionsInCycle.ToString();
                _maxVentilationsPerCycle.Text = _score.ScoreDetail.VentilationStatistics.MaxNumberOfVentilationsInACycle.ToString();
                _averageVentilationsPerCycle.Text = _score.ScoreDetail.VentilationStatistics.AverageNumberOfVentilationsPerCycle.ToString();
                _minimumVentilationsPerCycle.Text = _score.ScoreDetail.VentilationStatistics.MinNumberOfVentilationsInACycle.ToString();
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            EventHubHandler.LogEvents(JsonEventDataFactory.GetUserInteractionData("CPR sets explanatory debrief Page", null, "Page Close"), EventType.ElementInteraction);
            // The cleanup and the forced Java collection are wrapped so that a failure while
            // closing is shown and logged as DDA1009 and does not escape OnDestroy.
            try
            {
                ViewHelper.CleanUpView(_totalTime);
                ViewHelper.CleanUpView(_percentageHandsOnTime);
                ViewHelper.CleanUpView(_averageNumberOfCompressionsPerCycle);
                ViewHelper.CleanUpView(_maxCompressionsPerCycle);
                ViewHelper.CleanUpView(_averageCompressionsPerCycle);
                ViewHelper.CleanUpView(_minimumCompressionsPerCycle);
                ViewHelper.CleanUpView(_averageNumberOfVentilationsPerCycle);
                ViewHelper.CleanUpView(_maxVentilationsPerCycle);
                ViewHelper.CleanUpView(_averageVentilationsPerCycle);
                ViewHelper.CleanUpView(_minimumVentilationsPerCycle);

                Java.Lang.JavaSystem.Gc(); // Explicitly calls the java garbage collector
            }
            catch (Exception e)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem when closing ScoreMoreDetailsTimeAndCPRFragment", e, MasterActivity, "DDA1009");
            }
        }
    }
}
