/*
 * Shows the ventilation part of a saved session's score: the ventilation percentage, the total
 * number of ventilations, and the shares with adequate and too high volume. OnCreateView restores
 * the score, inflates the layout, caches four TextViews and fills them. For a junior manikin using
 * five pre-ventilations, the total line gains an initial breaths count. OnDestroy releases the
 * four views and requests a Java garbage collection.
 */
using System;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Zalrevel.Common.PCL;
using SELDETO.Droid.Common;
using SELDETO.Droid.Helpers;
using SELDETO.PCL.Helpers;
using SELDETO.PCL.Models;
using Java.Lang;

namespace SELDETO.Droid.Fragments
{
    public class ScoreMoreDetailsVentsFragment: ScoreBaseFragment
    {
        #region Fields

        private SaveableSessionEvent _score;
        private TextView _ventilationScore;
        private TextView _totalNumberOfVentilations;
        private TextView _ventOk;
        private TextView _ventTooMuch;

        #endregion

        /// <summary>
        /// Leaves _score null, so OnCreateView restores it from KeptScore.
        /// </summary>
        public ScoreMoreDetailsVentsFragment() { }

        public ScoreMoreDetailsVentsFragment(SaveableSessionEvent score)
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
            var view = inflater.Inflate(Resource.Layout.ScoreMoreDetailsFragment_Vent, container, false);
            MasterActivity = (BaseActionBarActivity)Activity;

            // The catch spells out System.Exception because Java.Lang is imported and also
            // declares an Exception type. Errors are reported with the code below, and the view is
            // still returned.
            try
            {
                // intialize view
                InitializeView(view);
                
                // initalize scores
                InitializeScore();
            }
            catch (System.Exception e)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem creating ScoreMoreDetailsVentsFragment", e, MasterActivity, "DDA1010");
            }

            return view;
        }
        #endregion

        #region Methods
        private void InitializeView(View view)
        {
            // tv
            _ventilationScore   = view.FindViewById<TextView>(Resource.Id.ventilationScore);
            _totalNumberOfVentilations = view.FindViewById<TextView>(Resource.Id.totalNumberOfVentilations);
            _ventOk             = view.FindViewById<TextView>(Resource.Id.ventOk);
            _ventTooMuch        = view.FindViewById<TextView>(Resource.Id.ventTooMuch);

            // back button
            InitializeBackButton(view);
        }

        private void InitializeScore()
        {
            // set the score
            _ventilationScore.Text = Formatter.ConvertValueToPercentString(_score.ScoreDetail.VentilationScore);

            // Keeps the text the layout already gives this view as its label and appends the
            // count, e.g. label: 24. The view is freshly inflated on each OnCreateView, so the
            // label is not repeated.
            _totalNumberOfVentilations.Text = $"{_totalNumberOfVentilations.Text}: {_score.ScoreDetail.VentilationStatistics.NumberOfVentilations}";

            // Both flags must hold. The extra line shows the pre-ventilations done against the
            // guideline minimum, e.g. Initial breaths: 4/5.
            if (_score.IsJuniorManikin && _score.Use5PreVents)
            {
                _totalNumberOfVentilations.Text += $"\n\nInitial breaths: {_score.ScoreDetail.VentilationStatistics.NumberOfPreVentilations}/{_score.Guidelines.MinimumPreVentilationCount}";

                // HACK To fix issue where android will take an extra space between numbers and \n
                var stringWithSpaces = new SpannableString(_totalNumberOfVentilations.Text);

                // Assigning through TextFormatted sets the same characters as a SpannableString
                // rather than as a plain string; keep this step if the appended line changes.
                _totalNumberOfVentilations.TextFormatted = stringWithSpaces;
            }
            
            _ventOk.Text        = Formatter.ConvertValueToPercentString(_score.ScoreDetail.VentilationStatistics.PercentageAdequateVolume);
            _ventTooMuch.Text   = Formatter.ConvertValueToPercentString(_score.ScoreDetail.VentilationStatistics.PercentageTooHighVolume);
        }
        #endregion

        #region Cleanup
        /// <summary>
        /// base.OnDestroy runs first and outside the try, so only cleanup failures are reported.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            try
            {
                ViewHelper.CleanUpView(_ventilationScore);
                ViewHelper.CleanUpView(_totalNumberOfVentilations);
                ViewHelper.CleanUpView(_ventOk);
                ViewHelper.CleanUpView(_ventTooMuch);

                // call Garbage Collector to help with de-allocate memory
                JavaSystem.Gc();
                    
            }
            catch (System.Exception ex)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem when closing ScoreMoreDetailsTimeAndCPRFragment", ex, MasterActivity, "DDA1011");
            }
        }
        #endregion
    }
}
