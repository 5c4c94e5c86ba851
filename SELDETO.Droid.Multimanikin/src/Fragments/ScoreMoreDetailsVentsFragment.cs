/*
 * Builds the ventilation detail page for a saved session. It shows the ventilation score, the
 * total number of ventilations, and the share of ventilations with adequate volume and with too
 * much volume. For junior or baby manikin sessions that use the five pre-ventilation rule, it also
 * shows initial ventilations against the guideline minimum. InitializeView looks up the views and
 * sets the static labels. InitializeScore then writes the values into those views, so it depends
 * on InitializeView having run first.
 */
using System;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using JsonEvents.CPREvents.Enums;
using Zalrevel.Common.PCL;
using Zalrevel.PCL.Common.JsonEventHub;
using SELDETO.Droid.Common;
using SELDETO.Droid.Helpers;
using SELDETO.PCL.Models;
using AppResources = SELDETOTranslation.AppResources;

namespace SELDETO.Droid.Multimanikin.Fragments
{
    public class ScoreMoreDetailsVentsFragment : ScoreBaseFragment
    {
        private SaveableSessionEvent _score;
        private TextView _ventilationScore;
        private TextView _totalNumberOfVentilations;
        private TextView _ventOk;
        private TextView _ventTooMuch;
        private TextView _ventilationScoreText;
        private TextView _totalNumbeOfText;
        private TextView _ventilationsWithAdequateChestRiseText;
        private TextView _tooMuchText;

        public ScoreMoreDetailsVentsFragment() { }
        public ScoreMoreDetailsVentsFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public ScoreMoreDetailsVentsFragment(SaveableSessionEvent score)
        {
            _score = score;
            KeepScore(score);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            // The parameterless and JNI constructors leave _score null, so the kept score is read
            // back here.
            _score ??= KeptScore();
            var view = inflater.Inflate(Resource.Layout.layout_total_score_vents, container, false);

            // This is assigned outside the try, so a failed cast is not handled by the catch
            // below.
            MasterActivity = (BaseActionBarActivity)(Activity);

            EventHubHandler.LogEvents(JsonEventDataFactory.GetUserInteractionData("Ventilations explanatory debrief Page", null, "Page Open"), EventType.ElementInteraction);

            try
            {
                InitializeView(view);
                InitializeScore();
            }
            catch (Exception e)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem creating ScoreMoreDetailsVentsFragment", e, MasterActivity, "DDA1010");
            }
            return view;
        }

        private void InitializeView(View view)
        {
            _ventilationScore = view.FindViewById<TextView>(Resource.Id.ventilationScoreText);
            // This layout reuses the totalScoreText id for the ventilation count, so this field
            // holds that view.
            _totalNumberOfVentilations = view.FindViewById<TextView>(Resource.Id.totalScoreText);
            _ventOk = view.FindViewById<TextView>(Resource.Id.ventOK);
            _ventTooMuch = view.FindViewById<TextView>(Resource.Id.ventTooMuch);

            _ventilationScoreText = view.FindViewById<TextView>(Resource.Id.ventilationScoreTextView);
            _ventilationScoreText.Text = AppResources.Localization.VentilationScore;

            _totalNumbeOfText = view.FindViewById<TextView>(Resource.Id.TotalNumberOfTextView);
            _totalNumbeOfText.Text = AppResources.Localization.TotanNumberOf;

            _ventilationsWithAdequateChestRiseText = view.FindViewById<TextView>(Resource.Id.ventilationsWithAdequateChestRiseText);
            _ventilationsWithAdequateChestRiseText.Text = AppResources.Localization.VentilationAdequateChestRise;

            _tooMuchText = view.FindViewById<TextView>(Resource.Id.TooMuchTextTextView);
            _tooMuchText.Text = AppResources.Localization.TooMuch;

            InitializeBackButton(view);
        }

        private void InitializeScore()
        {
            _ventilationScore.Text = Formatter.ConvertValueToPercentString(_score.ScoreDetail.VentilationScore);
            // The count follows the localized label after a space, for example the label then "12"
            // when NumberOfVentilations is 12.
            _totalNumberOfVentilations.Text = $"{AppResources.Localization.Ventilations} {_score.ScoreDetail.VentilationStatistics.NumberOfVentilations}";

            // Only junior or baby manikin sessions that also use five pre-ventilations get a
            // second paragraph. For example, with 4 pre-ventilations and a guideline minimum of 5
            // it reads the initial-ventilations label followed by "4/5".
            if (_score.IsJuniorManikin || _score.IsBabyManikin)
            {
                if (_score.Use5PreVents)
                {
                    _totalNumberOfVentilations.Text += $"\n\n{AppResources.Localization.InitialVentilations} {_score.ScoreDetail.VentilationStatistics.NumberOfPreVentilations}/{_score.Guidelines.MinimumPreVentilationCount}";
                    // The combined text is wrapped in a SpannableString and assigned through
                    // TextFormatted. No spans are added here.
                    var spannable = new SpannableString(_totalNumberOfVentilations.Text);
                    _totalNumberOfVentilations.TextFormatted = spannable;
                }
            }

            // Both percentages come from the ventilation statistics and are formatted the same way
            // as the ventilation score.
            _ventOk.Text = Formatter.ConvertValueToPercentString(_score.ScoreDetail.VentilationStatistics.PercentageAdequateVolume);
            _ventTooMuch.Text = Formatter.ConvertValueToPercentString(_score.ScoreDetail.VentilationStatistics.PercentageTooHighVolume);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            EventHubHandler.LogEvents(JsonEventDataFactory.GetUserInteractionData("Ventilations explanatory debrief Page", null, "Page Close"), EventType.ElementInteraction);
            // Only the four value views are cleaned up. The label views are left as they are.
            try
            {
                ViewHelper.CleanUpView(_ventilationScore);
                ViewHelper.CleanUpView(_totalNumberOfVentilations);
                ViewHelper.CleanUpView(_ventOk);
                ViewHelper.CleanUpView(_ventTooMuch);

                Java.Lang.JavaSystem.Gc(); // Explicitly calls the java garbage collector
            }
            catch (Exception e)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem when closing ScoreMoreDetailsTimeAndCPRFragment", e, MasterActivity, "DDA1011");
            }
        }
    }
}
