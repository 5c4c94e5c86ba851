/*
 * Shows the overall result of a saved session: the total score text and a hint of improvement
 * chosen from the score details and the session type. OnCreateView restores the score, inflates
 * the layout into _view and prepares the hint images. It then looks up the result TextView, fills
 * it and sets the hint, in that order.
 */
using System;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Zalrevel.Common.PCL;
using SELDETO.Droid.Common;
using SELDETO.Droid.Helpers;
using SELDETO.PCL.Common;
using SELDETO.PCL.Helpers;
using SELDETO.PCL.Models;

namespace SELDETO.Droid.Fragments
{
    public class ScoreMoreDetailsOverallFragment: ScoreBaseFragment
    {
        #region Fields
        private SaveableSessionEvent _score;
        /// <summary>
        /// The inflated root is kept as a field so that InitializeView can look up its children
        /// without a parameter.
        /// </summary>
        private View _view;
        private TextView _totalResult;
        #endregion

        public ScoreMoreDetailsOverallFragment() { }

        public ScoreMoreDetailsOverallFragment(SaveableSessionEvent score)
        {
            _score = score;
            KeepScore(score);
        }

        #region Overrides
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            _score ??= KeptScore();
            _view = inflater.Inflate(Resource.Layout.ScoreMoreDetailsOverallFragment, container, false);
            // The cast and the hint-image setup sit outside the try, so an exception here is not
            // reported by this method and goes on to Android.
            MasterActivity = (BaseActionBarActivity)Activity;

            // get hint of improvement images
            InitializeHintOfImprovementImages(_view);

            try
            {
                InitializeView();
                InitializeScore();
                SetHintOfImprovement();
            }
            catch (Exception e)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem initializing the view on the ScoreMoreDetailsOverallFragment", e, MasterActivity, "DDA1007");
            }

            return _view;
        }

        /// <summary>
        /// Asks ScoreDetail for the hint and passes it, with the session type, to the base class
        /// overload that displays it.
        /// </summary>
        private void SetHintOfImprovement()
        {
            var hintOfImprovement = _score.ScoreDetail.GetHintOfImprovement();
            SetHintOfImprovement(hintOfImprovement, _score.Type);
        }
        #endregion

        #region Methods
        private void InitializeView()
        {
            _totalResult = _view.FindViewById<TextView>(Resource.Id.totalResult);

            // back button
            InitializeBackButton(_view);
        }

        private void InitializeScore()
        {
            // This try of its own lets a failure in SetTotalScore be reported with its own code,
            // while OnCreateView still goes on to SetHintOfImprovement.
            try
            {
                // set score text
                SetTotalScore(_totalResult, _score.ScoreDetail);
            }
            catch (Exception e)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem intializing the score", e, MasterActivity, "AT610");
            }
        }
        #endregion
    }
}
