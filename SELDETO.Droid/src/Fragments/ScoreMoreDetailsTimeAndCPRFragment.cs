/*
 * Shows timing and per-cycle statistics for a saved session. OnCreateView picks one of two layouts
 * by IsSessionType30or15, and the cycle layout carries eight extra TextViews for average, maximum
 * and minimum compressions and ventilations per cycle. InitializeView looks those up only for that
 * session type, and InitializeScore fills them only when they were found, using
 * _maxCompressionsPerCycle as the marker. Total time and the hands-on percentage are filled for
 * both layouts. OnDestroy releases all ten TextViews and requests a Java garbage collection.
 */
using System;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Zalrevel.Common.PCL;
using SELDETO.Droid.Common;
using SELDETO.Droid.Helpers;
using SELDETO.PCL.Helpers;
using SELDETO.PCL.Models;
using Log = Android.Util.Log;

namespace SELDETO.Droid.Fragments
{
    public class ScoreMoreDetailsTimeAndCPRFragment: ScoreBaseFragment
    {
        #region Fields
        private SaveableSessionEvent _score;
        /// <summary>
        /// Total time and hands-on share exist in both layouts. The eight fields after them are
        /// looked up only for IsSessionType30or15 sessions and stay null otherwise.
        /// </summary>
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
        #endregion
        
        /// <summary>
        /// Leaves _score null, so OnCreateView restores it from KeptScore.
        /// </summary>
        public ScoreMoreDetailsTimeAndCPRFragment() { }

        public ScoreMoreDetailsTimeAndCPRFragment(SaveableSessionEvent score)
        {
            _score = score;
            // Also stores the score through the base class's KeepScore, the counterpart of
            // KeptScore in OnCreateView.
            KeepScore(score);
        }

        #region Overrides
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            _score ??= KeptScore();
            View view;
            // The layout is chosen before the try, so _score must be non-null here; a null from
            // KeptScore would throw outside the error handling.
            if (!_score.IsSessionType30or15)
            { view = inflater.Inflate(Resource.Layout.ScoreMoreDetailsTimeAndCprFragment, container, false); }
            else
            { view = inflater.Inflate(Resource.Layout.ScoreMoreDetailsTimeAndCprFragmentType30, container, false); }

            // Errors from the cast or from the setup steps are reported with the code below, and
            // the view is still returned.
            try
            {
                MasterActivity = (BaseActionBarActivity)Activity;

                // initalize the text views
                InitializeView(view);
                
                // fill in the score values
                InitializeScore();
            }
            catch (Exception e)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem creating the time view", e, MasterActivity, "AT61003");
            }
            return view;
        }
        #endregion
        
        #region Methods
        private void InitializeView(View view)
        {
            // A failure during the lookups is reported here with its own code and does not stop
            // OnCreateView from calling InitializeScore afterwards.
            try
            {
                _totalTime                    = view.FindViewById<TextView>(Resource.Id.totalTime);
                _percentageHandsOnTime        = view.FindViewById<TextView>(Resource.Id.percentageHandsOnTime);

                // back button
                InitializeBackButton(view);

                // Only the cycle layout holds these ids, so these lookups are guarded by the same
                // session type check that chose the layout in OnCreateView.
                if (_score.IsSessionType30or15)
                {
                    _averageNumberOfVentilationsPerCycle = view.FindViewById<TextView>(Resource.Id.averageNumberOfVentilationsPerCycle);
                    _averageNumberOfCompressionsPerCycle = view.FindViewById<TextView>(Resource.Id.averageNumberOfCompressionsPerCycle);
                    _maxCompressionsPerCycle             = view.FindViewById<TextView>(Resource.Id.maxCompressionsPerCycle);

                    _averageCompressionsPerCycle         = view.FindViewById<TextView>(Resource.Id.averageCompressionsPerCycle);
                    _minimumCompressionsPerCycle         = view.FindViewById<TextView>(Resource.Id.minimumCompressionsPerCycle);
                    _maxVentilationsPerCycle             = view.FindViewById<TextView>(Resource.Id.maxVentilationsPerCycle);

                    _averageVentilationsPerCycle         = view.FindViewById<TextView>(Resource.Id.averageVentilationsPerCycle);
                    _minimumVentilationsPerCycle         = view.FindViewById<TextView>(Resource.Id.minimumVentilationsPerCycle);
                }
            }
            catch (Exception e)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem initializing the view", e, MasterActivity, "AT610031");
            }
        }

        private void InitializeScore()
        {
            // ScoreDetail.TotalTime is read as milliseconds: 125000 becomes 125 seconds, which
            // FormatSecondsToMinutesAndSeconds then turns into a minutes-and-seconds string.
            var total = TimeSpan.FromMilliseconds(_score.ScoreDetail.TotalTime);
            double totalTimeInSeconds = total.TotalSeconds;

            _totalTime.Text = Formatter.FormatSecondsToMinutesAndSeconds(totalTimeInSeconds);
            _percentageHandsOnTime.Text = Formatter.ConvertValueToPercentString(_score.ScoreDetail.CompressionStatistics.PercentHandsOnTime);
            // This field is non-null only when InitializeView ran the cycle lookups, so for other
            // session types the eight cycle fields are left untouched.
            if (_maxCompressionsPerCycle != null)
            {
                // AverageNumberOfCompressionsPerCycle feeds both this view and
                // _averageCompressionsPerCycle. Likewise, AverageNumberOfVentilationsPerCycle
                // feeds both the next view and _averageVentilationsPerCycle.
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
        #endregion

        #region Cleanup

        public override void OnDestroy()
        {
            // base.OnDestroy runs first and outside the try. The cleanup below covers all ten
            // fields, whether or not the cycle views were looked up.
            base.OnDestroy();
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

                Java.Lang.JavaSystem.Gc();

            }
            catch (Exception ex)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem when closing ScoreMoreDetailsTimeAndCPRFragment", ex, MasterActivity, "DDA1009");
            }
        }
        #endregion
    }
}
