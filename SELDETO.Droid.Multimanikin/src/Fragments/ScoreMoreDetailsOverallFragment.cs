/*
 * Builds the overall-score detail page for one saved session: it inflates the layout, fills the
 * labels and the total score, and picks the "based on" wording and an improvement hint from the
 * session. The score comes either from the constructor that takes it or, when the fragment is
 * built through the parameterless or JNI constructor, from KeptScore. InitializeView must run
 * before the score and text steps, because it looks up the text views they write to. Page open and
 * close are logged as user-interaction events under the same page label.
 */
using System;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using JsonEvents.CPREvents.Enums;
using Zalrevel.PCL.Common.JsonEventHub;
using SELDETO.Droid.Common;
using SELDETO.PCL.Common;
using SELDETO.PCL.Models;
using AppResources = SELDETOTranslation.AppResources;

namespace SELDETO.Droid.Multimanikin.Fragments
{
    public class ScoreMoreDetailsOverallFragment : ScoreBaseFragment
    {
        private View _view;
        private TextView _totalResult;
        private TextView _textbasedOn;
        private TextView _overallScoreText;
        private SaveableSessionEvent _score;
        private bool isTab;
        private TextView _hintOfImprovement;
        private TextView _goalText;

        public ScoreMoreDetailsOverallFragment() { }
        public ScoreMoreDetailsOverallFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public ScoreMoreDetailsOverallFragment(SaveableSessionEvent score)
        {
            _score = score;
            KeepScore(score);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            // Both the parameterless and the JNI constructors leave _score null, so the kept score
            // is read back here before anything uses it.
            _score ??= KeptScore();
            _view = inflater.Inflate(Resource.Layout.layout_total_score_overall, container, false);
            // This is assigned before InitializeView, which reads
            // MasterActivity.AndroidApplication, and before the catch block, which passes it to
            // the error handler.
            MasterActivity = (BaseActionBarActivity)Activity;
            InitializeHintOfImprovementImages(_view);
            EventHubHandler.LogEvents(JsonEventDataFactory.GetUserInteractionData("Overall-score explanatory debrief Page", null, "Page Open"), EventType.ElementInteraction);

            // Any failure here shows and logs an error, and the partly filled view is still
            // returned.
            try
            {
                InitializeView();
                InitializeScore();
                // Only 30:2 and 15:2 sessions replace the default wording that InitializeView set,
                // so this must run after InitializeView.
                if (_score.Type == SessionType.ThirtyTwo || _score.Type == SessionType.FifteenTwo)
                {
                    SetBasedOn();
                }
                SetHintOfImprovement();
            }
            catch (Exception e)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem initializing the view on the ScoreMoreDetailsOverallFragment", e, MasterActivity, "DDA1007");
            }
            return _view;
        }

        private void SetBasedOn()
        {
            _textbasedOn.Text = AppResources.Localization.CompressionsVentilationsFlowfraction;
        }

        private void SetHintOfImprovement()
        {
            var hintImprovement = _score.ScoreDetail.GetHintOfImprovement();
            SetHintOfImprovement(hintImprovement, _score.Type);
        }

        private void InitializeView()
        {
            _hintOfImprovement = _view.FindViewById<TextView>(Resource.Id.hint_of_improvement);
            _hintOfImprovement.Text = AppResources.Localization.HintOfImprovement;

            _totalResult = _view.FindViewById<TextView>(Resource.Id.totalScoreText);
            _textbasedOn = _view.FindViewById<TextView>(Resource.Id.total_score_is_based_on);
            _textbasedOn.Text = AppResources.Localization.CompressionsAndFlowfraction;

            _overallScoreText = _view.FindViewById<TextView>(Resource.Id.overallScoreText);
            _overallScoreText.Text = AppResources.Localization.OverallScore;

            _goalText = _view.FindViewById<TextView>(Resource.Id.goal_line);
            // With the localized strings, this gives the goal label, a space, then 75 followed by
            // the "percent or higher" text.
            _goalText.Text = AppResources.Localization.Goal + " " + "75" + AppResources.Localization.PercentOrHigher;

            InitializeBackButton(_view);
            // Tablets get 20sp for the overall-score title and phones get 16sp.
            isTab = !MasterActivity.AndroidApplication.IsPhone;

            _overallScoreText.SetTextSize(ComplexUnitType.Sp, isTab ? 20 : 16);
        }

        private void InitializeScore()
        {
            // This try has its own catch, so a failing score step reports AT610, and SetBasedOn
            // and SetHintOfImprovement still run.
            try
            {
                SetTotalScore(_totalResult, _score.ScoreDetail);
            }
            catch (Exception e)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem intializing the score", e, MasterActivity, "AT610");
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            EventHubHandler.LogEvents(JsonEventDataFactory.GetUserInteractionData("Overall-score explanatory debrief Page", null, "Page Close"), EventType.ElementInteraction);
        }
    }
}
