/*
 * Shows the compression part of a saved session's score: the overall compression percentage, the
 * total number of compressions, the shares fully released, deep enough and at an adequate rate,
 * and the average depth and rate. OnCreateView restores the score, inflates the layout, caches the
 * TextViews in InitializeView and fills them in InitializeScore, in that order, because
 * InitializeScore writes to the cached fields. OnDestroy releases the same seven TextViews and
 * requests a Java garbage collection.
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

namespace SELDETO.Droid.Fragments
{
    public class ScoreMoreDetailsCompsFragment: ScoreBaseFragment
    {
        #region Fields

        /// <summary>
        /// Session event whose ScoreDetail supplies every value shown; it is set by the score
        /// constructor or restored in OnCreateView.
        /// </summary>
        private SaveableSessionEvent _score;
        private TextView _compressionScore;
        private TextView _totalNumberOfCompressions;
        private TextView _compressionsFullyReleased;
        private TextView _compressionsDeepEnough;
        private TextView _compressionsAdequateRate;
        private TextView _averageDepth;
        private TextView _averageRate;

        #endregion

        /// <summary>
        /// Leaves _score null, so OnCreateView takes the score from KeptScore instead.
        /// </summary>
        public ScoreMoreDetailsCompsFragment() { }

        public ScoreMoreDetailsCompsFragment(SaveableSessionEvent score)
        {
            _score = score;
            // Also passes the score to the base class's KeepScore, the counterpart of the
            // KeptScore call in OnCreateView.
            KeepScore(score);
        }

        #region Overrides
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            _score ??= KeptScore();
            var view = inflater.Inflate(Resource.Layout.ScoreMoreDetailsCompsFragment, container, false);

            // An exception from the cast or from either setup step is reported with the code
            // below, and the inflated view is still returned, possibly with some fields unfilled.
            try
            {
                MasterActivity = (BaseActionBarActivity)Activity;
                
                // inizialites text views
                InitializeView(view);
                
                // initialize score
                InitializeScore();
            }
            catch (Exception e)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem creating ScoreMoreDetailsCompsFragment", e, MasterActivity, "DDA1008");
            }

            return view;
        }
        #endregion
        
        #region Methods
        /// <summary>
        /// FindViewById returns null for an id missing from the layout; that null then surfaces as
        /// an exception in InitializeScore, which OnCreateView catches.
        /// </summary>
        private void InitializeView(View view)
        { 
            // tv
            _compressionScore                 = view.FindViewById<TextView>(Resource.Id.compressionScore);
            _totalNumberOfCompressions        = view.FindViewById<TextView>(Resource.Id.totalNumberOfCompressions);
            _compressionsFullyReleased        = view.FindViewById<TextView>(Resource.Id.compressionsFullyReleased);
            _compressionsDeepEnough           = view.FindViewById<TextView>(Resource.Id.compressionsDeepEnough);
            _compressionsAdequateRate         = view.FindViewById<TextView>(Resource.Id.compressionsAdequateRate);
            _averageDepth                     = view.FindViewById<TextView>(Resource.Id.averageDepth);
            _averageRate                      = view.FindViewById<TextView>(Resource.Id.averageRate);

            // back button
            InitializeBackButton(view);
        }

        /// <summary>
        /// Percent values go through Formatter.ConvertValueToPercentString. The count line is built
        /// as the localized label, a colon and the number, e.g. label: 120.
        /// </summary>
        private void InitializeScore()
        {
            _compressionScore.Text = Formatter.ConvertValueToPercentString(_score.ScoreDetail.CompressionScore);
            _totalNumberOfCompressions.Text = $"{Resources.GetString(Resource.String.TotalNumberOfCompressions)}: {_score.ScoreDetail.CompressionStatistics.NumberOfCompressions}";

            _compressionsFullyReleased.Text = Formatter.ConvertValueToPercentString(_score.ScoreDetail.CompressionStatistics.PercentCompressionsWithCompleteRelease);
            _compressionsDeepEnough.Text = Formatter.ConvertValueToPercentString(_score.ScoreDetail.CompressionStatistics.PercentAdequateDepth);
            _compressionsAdequateRate.Text = Formatter.ConvertValueToPercentString(_score.ScoreDetail.CompressionStatistics.PercentAdequateRate);

            // Depth is followed directly by the cm string resource with no separator. Rate gets a
            // slash and then the min string resource, so a rate of 110 reads 110/ followed by that
            // resource.
            _averageDepth.Text = $"{_score.ScoreDetail.CompressionStatistics.AverageCompressionDepth}{Resources.GetString(Resource.String.cm)}";
            _averageRate.Text = $"{_score.ScoreDetail.CompressionStatistics.AverageCompressionRate}/{Resources.GetString(Resource.String.min)}";
        }

        #endregion

        #region Cleanup

        /// <summary>
        /// base.OnDestroy runs before the cleanup and outside the try, so only failures in the
        /// cleanup itself are reported.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            try
            {
                ViewHelper.CleanUpView(_compressionScore);
                ViewHelper.CleanUpView(_totalNumberOfCompressions);
                ViewHelper.CleanUpView(_compressionsFullyReleased);
                ViewHelper.CleanUpView(_compressionsDeepEnough);
                ViewHelper.CleanUpView(_compressionsAdequateRate);
                ViewHelper.CleanUpView(_averageDepth);
                ViewHelper.CleanUpView(_averageRate); 

                // Requests a Java-side garbage collection after the views have been released.
                Java.Lang.JavaSystem.Gc();
            }
            catch (Exception ex)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem on destroying the more comps fragment", ex, MasterActivity, "QD70");
            }
        }
        #endregion
    }
}
