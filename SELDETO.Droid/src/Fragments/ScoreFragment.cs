/*
 * Shows the result of a finished session: overall percentage, manikin name and a hint of
 * improvement, with buttons to start a new session, save, end the session or open the details.
 * OnCreateView runs in a fixed order: InitializeView finds the views and wires the buttons,
 * InitializeScore builds _score from application state and fills the text, and only then are the
 * hint and the tracking log computed from _score. The score takes its manikin name, device type
 * and session type from the first connected device when there is one, otherwise from the stored
 * session event. OnResume disables saving once the session is saved, and OnDestroy unsubscribes
 * handlers and frees the battery bitmap.
 */
namespace SELDETO.Droid.Fragments
{
    using Android.Graphics;
    using Android.OS;
    using Android.Views;
    using Android.Widget;
    using Zalrevel.Common.PCL;
    using Zalrevel.PCL.Common.Helpers;
    using SELDETO.Droid.Common;
    using SELDETO.Droid.Helpers;
    using SELDETO.PCL.Common;
    using SELDETO.PCL.Converters;
    using SELDETO.PCL.Models;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class ScoreFragment : ScoreBaseFragment
    {
        /// <summary>
        /// Each click handler fills {0} with its action, e.g. "ACTION - ScoreActivity -
        /// ScoreFragment - Save button clicked".
        /// </summary>
        private const string ActionString = "ACTION - ScoreActivity - ScoreFragment - {0}";
        private const string PageString = "PAGE: ScoreActivity - ScoreFragment";

        /// <summary>
        /// Built once in InitializeScore and then shared by the hint, the tracking log, the details
        /// fragment and the save action.
        /// </summary>
        private SaveableSessionEvent _score;
        private TextView _overallScore;
        private View _view;
        private ImageView _lowBatteryWarning;
        private Button _detailsButton;
        private Bitmap _iconLowBatteryImage;
        private TextView _overallScoreManikinName;

        public override View OnCreateView(LayoutInflater inflater,
            ViewGroup container,
            Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            _view = inflater.Inflate(Resource.Layout.Fragment_Score, container, false);

            // Must be set before InitializeView, which reads IsDisconnected and the battery flag
            // from it.
            MasterActivity = (BaseActionBarActivity)Activity;

            InitializeHintOfImprovementImages(_view);
            // Runs before InitializeScore because that method writes into the text views found
            // here.
            InitializeView();
            InitializeScore();

            SetHintOfImprovement();

            // Tracking is best effort: a failure reading any score value is only logged, and the
            // screen is still returned.
            try
            {
                string pageName = $"PAGE: ScoreActivity - ScoreFragment";
                Dictionary<string, string> parameters = new Dictionary<string, string>()
                {
                    {"Compression Score", _score.ScoreDetail.CompressionScore.ToString()},
                    {"Average Compression Depth", _score.ScoreDetail.CompressionStatistics.AverageCompressionDepth.ToString()},
                    { "Hint For Improvement", _score.ScoreDetail.GetHintOfImprovement().ToString() },
                    { "Total Time", _score.ScoreDetail.TotalTime.ToString() },
                    { "Ventilation Score", _score.ScoreDetail.VentilationScore.ToString() },
                    { "Average Volume", _score.ScoreDetail.VentilationStatistics.AverageVolume.ToString() },
                    { "Total Score", _score.ScoreDetail.TotalScore.ToString() },
                };

                Log.Info(pageName, parameters);
            }
            catch (Exception ex)
            {
                Log.Error("EXCEPTION: PAGE: ScoreActivity - ScoreFragment- Failed to retrieve score for tracking", ex, "SF1000");
            }


            return _view;
        }

        private void InitializeView()
        {
            _overallScoreManikinName = _view.FindViewById<TextView>(Resource.Id.ScoreFragmentOverallScoreManikinName);
            _overallScore = _view.FindViewById<TextView>(Resource.Id.ScoreFragmentOverallScore);

            _iconLowBatteryImage = BitmapHelper.DecodeResource(Resources, Resource.Drawable.BatteryLowIcon);

            // LeftButton, MiddleButton and RightButton are used only after this call.
            InitializeButtons(_view);

            _detailsButton = _view.FindViewById<Button>(Resource.Id.ScoreFragmentDetailsButton);

            _detailsButton.Click += OnDetailsButtonClick;

            // Setting up the button
            LeftButton.Text = Resources.GetString(Resource.String.Start_New_Session);
            LeftButton.Click += OnTryAgainButtonClick;
            // With no device connected a new session can't start, so the button stays visible but
            // disabled.
            if (MasterActivity.IsDisconnected)
            {
                LeftButton.Enabled = false;
            }
            MiddleButton.Click += OnSaveButtonButtonClick;
            MiddleButton.Text = Resources.GetString(Resource.String.results_screen_save_results);
            RightButton.Click += OnEndSessionClick;
            RightButton.Text = Resources.GetString(Resource.String.results_screen_end_session);

            _lowBatteryWarning = _view.FindViewById<ImageView>(Resource.Id.BatteryLowWarning);
            _lowBatteryWarning.SetImageBitmap(_iconLowBatteryImage);
            _lowBatteryWarning.Visibility = MasterActivity.AndroidApplication.BatteryLevelLow ? ViewStates.Visible : ViewStates.Gone;
        }

        private void InitializeScore()
        {
            _score = GetScore();

            // The total score is written as a percentage string, then SetTotalScore is given the
            // same text view and score detail.
            _overallScore.Text = _score.ScoreDetail.TotalScore.ConvertValueToPercentString();
            _overallScoreManikinName.Text = _score.ManikinName;
            SetTotalScore(_overallScore, _score.ScoreDetail);
        }

        private void SetHintOfImprovement()
        {
            var hintOfImprovement = _score.ScoreDetail.GetHintOfImprovement();
            // The hint is passed together with the session type stored on the score.
            SetHintOfImprovement(hintOfImprovement, _score.Type);
        }

        private void OnDetailsButtonClick(object sender, EventArgs e)
        {
            var actionName = string.Format(ActionString, "Details button clicked");

            Log.Info(actionName);

            MasterActivity.ReplaceFragment(new ScoreDetailFragment(_score, true), Resource.Id.ScoreActivityFragment, true);
        }

        private void OnCloseButtonClick(object sender, EventArgs e)
        {
            var actionName = string.Format(ActionString, "Close button clicked");

            Log.Info(actionName);

            MasterActivity.GoHome();
        }

        private void OnEndSessionClick(object sender, EventArgs e)
        {
            var actionName = string.Format(ActionString, "End Session button clicked");

            Log.Info(actionName);

            // Unsubscribing first means a second tap before the screen closes does not call GoHome
            // again.
            RightButton.Click -= OnEndSessionClick;
            MasterActivity.GoHome();
        }

        private SaveableSessionEvent GetScore()
        {
            var sessionType = MasterActivity.AndroidApplication.SessionEvent.SessionType;
            // When no device is connected FirstOrDefault yields a default pair whose Value is
            // null; with several devices only the first enumerated one is used.
            var device = MasterActivity.AndroidApplication.Adapter.ConnectedDevices.FirstOrDefault().Value;

            // For example, with no device, Type, ManikinName and DeviceType all come from the
            // session event; with a device, its display name and manufacturer device type win, and
            // DeviceType still falls back when ManufacturerData yields null.
            return new SaveableSessionEvent(MasterActivity.AndroidApplication.Guidelines)
            {
                Type = device == null ? sessionType : new SeldetoDevice(device).GetDeviceSessionType(sessionType),
                ScoreDetail = MasterActivity.AndroidApplication.SessionEvent.Scoring,
                ManikinName = device?.DisplayName ?? MasterActivity.AndroidApplication.SessionEvent.ManikinName,
                DeviceType = device?.ManufacturerData.DeviceType ?? MasterActivity.AndroidApplication.SessionEvent.DeviceType,
                Use5PreVents = SELDETO.PCL.Forms.Common.Settings.Settings.Use5PreVents
            };
        }

        public override void OnResume()
        {
            base.OnResume();

            // Keeps a saved session from being saved twice when returning to this screen; the null
            // check covers a resume with no buttons set up.
            if (MasterActivity.AndroidApplication.SessionEvent.Saved && MiddleButton != null)
            {
                MiddleButton.Enabled = false;
            }
        }

        private void OnSaveButtonButtonClick(object sender, EventArgs e)
        {
            var actionName = string.Format(ActionString, "Save button clicked");

            Log.Info(actionName);

            // The button is passed along with the score so SaveResult can act on it.
            MasterActivity.SaveResult(MiddleButton, _score);
        }

        private void OnTryAgainButtonClick(object sender, EventArgs e)
        {
            var actionName = string.Format(ActionString, "Try again button clicked");

            Log.Info(actionName);

            MasterActivity.NavigateToActivity(typeof(CompressionActivity));
            // Finishing the host removes the score screen from the back stack, so Back does not
            // return to the old result.
            Activity.Finish();
        }

        /// <summary>
        /// Removes the handlers subscribed in InitializeView and frees the decoded battery bitmap.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            _detailsButton.Click -= OnDetailsButtonClick;
            LeftButton.Click -= OnTryAgainButtonClick;
            MiddleButton.Click -= OnSaveButtonButtonClick;
            _detailsButton.Click -= OnDetailsButtonClick;

            BitmapHelper.ReleaseBitmap(_iconLowBatteryImage);
            ViewHelper.CleanUpView(_lowBatteryWarning);
        }
    }
}
