/*
 * Hosts the compression screen for several manikins and, per manikin, builds the score view shown
 * after a session. The activity places one MultimanikinCompressionFragment in the settings layout,
 * passes it the "Previous_Page" extra it was started with, and decides what the back button does.
 * MultiManikinScoreHelper is created with a finished SessionEvent: its constructor logs the
 * scoring statistics, sends a session-end event to the event hub and then builds the view through
 * SimpleScoreViewHelper. Its remaining methods pass calls through to that view helper, except
 * SetRescuerName, which writes to the device.
 */
using Android.App;
using System.Linq;
using Android.OS;
using Android.Widget;
using Zalrevel.PCL.Bluetooth.BLE;
using Zalrevel.PCL.Common.Helpers;
using JsonEvents.CPREvents.Enums;
using SELDETO.Droid.Bluetooth.LE;
using SELDETO.Droid.Common;
using SELDETO.Droid.Multimanikin.Fragments;
using SELDETO.PCL.Forms.Common.Settings;
using SELDETO.PCL.Models;
using System;
using AndroidView = Android.Views.View;
using Android.Media;
using AndroidX.Fragment.App;
using Zalrevel.Droid.Common;
using Android.Views;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;
using SELDETO.Droid.Common.Fragments;
using Android.Content;
using System.Collections.Generic;
using SELDETO.PCL.JsonEventHub;
using Zalrevel.PCL.Common.JsonEventHub;

namespace SELDETO.Droid.Multimanikin
{
    /// <summary>
    /// Because orientation and keyboard changes are listed, Android does not recreate the activity
    /// for them, so the fragment and the fields below survive those changes.
    /// </summary>
    [Activity(Theme = "@style/Theme.Zalrevel", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.Keyboard)]
    public class MultimanikinCompressionActivity : BaseActionBarActivity
    {
        /// <summary>
        /// Set in OnCreate; OnBackPressed reads DeviceCells from it to decide whether the activity
        /// may close.
        /// </summary>
        private AndroidApplication _androidApplication;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            _androidApplication = ApplicationContext as AndroidApplication;

            // Copied into the fragment's arguments unchanged; if the starting intent carries no
            // such extra, null is stored.
            var previousPage = Intent.GetStringExtra("Previous_Page");
            MultimanikinCompressionFragment fragment = new MultimanikinCompressionFragment();
            Bundle args = new Bundle();

            args.PutString("Previous_Page", previousPage);

            // Arguments are attached here, before the fragment is handed to the fragment manager.
            fragment.Arguments = args;

            base.OnCreate(savedInstanceState);

            // The layout must be set before ReplaceFragment, because it supplies the
            // settings_content container the fragment goes into.
            SetContentView(Resource.Layout.settings);

            ReplaceFragment(fragment, Resource.Id.settings_content, true);
        }

       /// <summary>
       /// OnBackPressed treats one back-stack entry as the root screen. With more than one entry it
       /// pops the top one. At the root, it finishes only when every device cell is WaitingToStart;
       /// otherwise the press does nothing, since base is never called. Example: with 3 cells of
       /// which 2 are waiting, 2 != 3, so nothing happens. With no cells, 0 == 0, so the activity
       /// finishes.
       /// </summary>
       public override void OnBackPressed()
        {
            // If you are on score page and manikins are not started. It goes to the start screen.
            var isWaitingToStart = _androidApplication.DeviceCells.Count(x => x.SessionStatus == IndividualSessionStatus.WaitingToStart) == _androidApplication.DeviceCells.Count;
            if (SupportFragmentManager.BackStackEntryCount > 1)
            {
                // Pops synchronously, so the previous fragment is on screen before this method
                // returns.
                SupportFragmentManager.PopBackStackImmediate();
            }
            else if (isWaitingToStart)
            {
                Finish();
            }
        }
    }

    /// <summary>
    /// Wraps the score view for one manikin's finished session and keeps the data needed to name
    /// and save it.
    /// </summary>
    public class MultiManikinScoreHelper
    {
        private SessionEvent _sessionEvent;
        private readonly DeviceViewHolder _view;
        private readonly DeviceCollection _device;
        /// <summary>
        /// The name as passed in by the caller; GetManikinName returns it unchanged.
        /// </summary>
        private readonly string _manikinNameInclLitAn;
        private readonly SimpleScoreViewHelper _scoreViewHelper;
        private readonly BaseActionBarActivity _mainActivity;

        /// <summary>
        /// The order of steps matters. Logging comes first and reads sessionEvent.Scoring directly,
        /// so a null event or Scoring throws before any field is stored. The view and activity
        /// fields must be set before SimpleScoreViewHelper is constructed, because it receives
        /// them.
        /// </summary>
        public MultiManikinScoreHelper(SessionEvent sessionEvent, DeviceViewHolder view, DeviceCollection device, string deviceName, BaseActionBarActivity mainActivity)
        {
            // LOGGING (ALL):
            var title1 = "Page - Training Score compressions";
            // Dictionary.Add throws on a repeated key, so each label within one group must stay
            // distinct.
            Dictionary<string, string> values1 = new Dictionary<string, string>();
            values1.Add("Compression Score", sessionEvent.Scoring.CompressionScore.ToString());
            values1.Add("Average Compression Depth", sessionEvent.Scoring.CompressionStatistics.AverageCompressionDepth.ToString());
            values1.Add("Average Compression Rate", sessionEvent.Scoring.CompressionStatistics.AverageCompressionRate.ToString());
            values1.Add("Average Number of Compressions per Cycle", sessionEvent.Scoring.CompressionStatistics.AverageNumberOfCompressionsPerCycle.ToString());
            values1.Add("Percent adequate Depth", sessionEvent.Scoring.CompressionStatistics.PercentAdequateDepth.ToString());
            values1.Add("Percent adequate Rate", sessionEvent.Scoring.CompressionStatistics.PercentAdequateRate.ToString());
            Log.Info(title1, values1);

            var title2 = "Page - Training Score ventilations";
            Dictionary<string, string> values2 = new Dictionary<string, string>();
            values2.Add("Ventilation Score", sessionEvent.Scoring.VentilationScore.ToString());
            values2.Add("Average Volume", sessionEvent.Scoring.VentilationStatistics.AverageVolume.ToString());
            values2.Add("Ventilations Per Cycle Statistics", sessionEvent.Scoring.VentilationStatistics.AverageNumberOfVentilationsPerCycle.ToString());
            values2.Add("Max Number Of Ventilations In Cycle", sessionEvent.Scoring.VentilationStatistics.MaxNumberOfVentilationsInACycle.ToString());
            values2.Add("Min Number Of Ventilations In Cycle", sessionEvent.Scoring.VentilationStatistics.MinNumberOfVentilationsInACycle.ToString());
            values2.Add("Number Of Ventilation Cycles", sessionEvent.Scoring.VentilationStatistics.NumberOfVentilationCycles.ToString());
            values2.Add("Number Of Ventilations", sessionEvent.Scoring.VentilationStatistics.NumberOfVentilations.ToString());
            values2.Add("PercentAdequateDepth", sessionEvent.Scoring.VentilationStatistics.PercentAdequateDepth.ToString());
            values2.Add("Percent Adequate Rate", sessionEvent.Scoring.VentilationStatistics.PercentAdequateRate.ToString());
            values2.Add("Percentage Adequate Volume", sessionEvent.Scoring.VentilationStatistics.PercentageAdequateVolume.ToString());
            values2.Add("Percentage Too High Volume", sessionEvent.Scoring.VentilationStatistics.PercentageTooHighVolume.ToString());
            values2.Add("Percentage Too Low Volume", sessionEvent.Scoring.VentilationStatistics.PercentageTooLowVolume.ToString());
            values2.Add("Percent Compressions Too Fast", sessionEvent.Scoring.VentilationStatistics.PercentCompressionsTooFast.ToString());
            values2.Add("Percent Compressions Too Slow", sessionEvent.Scoring.VentilationStatistics.PercentCompressionsTooSlow.ToString());
            values2.Add("Percent Compressions With Complete Release", sessionEvent.Scoring.VentilationStatistics.PercentCompressionsWithCompleteRelease.ToString());
            values2.Add("Percent Compressions With Correct HandPosition", sessionEvent.Scoring.VentilationStatistics.PercentCompressionsWithCorrectHandPosition.ToString());
            values2.Add("Percent Hands On Time", sessionEvent.Scoring.VentilationStatistics.PercentHandsOnTime.ToString());
            values2.Add("Percent TooDeepDepth", sessionEvent.Scoring.VentilationStatistics.PercentTooDeepDepth.ToString());
            values2.Add("Percent TooShallowDepth", sessionEvent.Scoring.VentilationStatistics.PercentTooShallowDepth.ToString());
            values2.Add("Standard DeviationOnVolume", sessionEvent.Scoring.VentilationStatistics.StandardDeviationOnVolume.ToString());
            values2.Add("Standard DeviationCompressionRate", sessionEvent.Scoring.VentilationStatistics.StandardDeviationCompressionRate.ToString());
            values2.Add("Number Of Compression Cycles", sessionEvent.Scoring.VentilationStatistics.NumberOfCompressionCycles.ToString());
            Log.Info(title2, values2);

            var title3 = "Page - Training Score various";
            Dictionary<string, string> values3 = new Dictionary<string, string>();
            // GetHintOfImprovement is called for its result alone, which is logged together with
            // the totals below.
            values3.Add("Hint For Improvement", sessionEvent.Scoring.GetHintOfImprovement().ToString());
            values3.Add("Total Time", sessionEvent.Scoring.TotalTime.ToString());
            values3.Add("Total Score", sessionEvent.Scoring.TotalScore.ToString());
            values3.Add("Average No Flow Time", sessionEvent.Scoring.MeanNoFlowTime.ToString());
            Log.Info(title3, values3);

            _sessionEvent = sessionEvent;


            _view = view;
            _device = device;
            _mainActivity = mainActivity;

            // Runs before the view is built. LogEventHub catches its own exceptions, so a failed
            // event-hub call does not stop the score view from being created.
            LogEventHub(sessionEvent, device.Device);

            _scoreViewHelper = new SimpleScoreViewHelper(_view, _mainActivity);
            _manikinNameInclLitAn = deviceName;
            // The device's LowBattery flag is passed in here, so the score view gets the battery
            // state at the moment of construction.
            _scoreViewHelper.CreateView(true, sessionEvent, _device.LowBattery, device);
        }

        /// <summary>
        /// Turns the session and device into session-end data and sends it as a TrainingSessionEnd
        /// event. Any exception, whether from building the data or from sending it, is logged under
        /// code "LOG0002" and not rethrown.
        /// </summary>
        private void LogEventHub(SessionEvent sessionEvent, IDevice device)
        {
            try
            {
                var session = TrainingSessionEventData.TrainingSessionEndData(sessionEvent, device);
                EventHubHandler.LogEvents(session, EventType.TrainingSessionEnd);
            }
            catch (Exception e)
            {
                Log.Error("Errro to log of session end data", e, "LOG0002");
            }
        }

        /// <summary>
        /// Reads the name held by the score view. SetRescuerName writes to the device instead, so
        /// the two can differ.
        /// </summary>
        internal string GetRescuerName()
        {
                return _scoreViewHelper.RescuerName;
        }

        /// <summary>
        /// Returns whatever the view helper yields as the learner name for saving.
        /// </summary>
        internal string GetRescuerNameForSave()
        {
            return _scoreViewHelper._textLearnerNameForSave();
        }

        /// <summary>
        /// Delegates to the view helper's clearing method and returns the string it gives back.
        /// </summary>
        internal string clearResucerName()
        {
            return _scoreViewHelper._textLearnerNameClear();
        }

        internal string GetManikinName()
        {
            return _manikinNameInclLitAn;
        }

        /// <summary>
        /// Returns the view helper's bool result unchanged; the flag is passed straight through.
        /// </summary>
        internal bool ShowSetLearnerNames(bool setActive)
        {
            return _scoreViewHelper.ShowLearnerNames(setActive);
        }

        /// <summary>
        /// Same pass-through as ShowSetLearnerNames, for hiding the learner names.
        /// </summary>
        internal bool HideSetLearnerNames(bool IsShowScore)
        {
            return _scoreViewHelper.HideLearnerNames(IsShowScore);
        }

        /// <summary>
        /// Writes straight onto the device object, not through the score view, so the name shown on
        /// the score view is not changed here.
        /// </summary>
        internal void SetRescuerName(string rescuerName)
        {
            _device.Device.RescuerName = rescuerName;
        }

        /// <summary>
        /// Overlay state is kept by the view helper; this method and HideSaveOverlay only forward
        /// its results.
        /// </summary>
        internal bool ShowSaveOverlay()
        {
            return _scoreViewHelper.ShowSaveOverlay();
        }

        public bool HideSaveOverlay()
        {
            return _scoreViewHelper.HideSaveOverlay();
        }

        /// <summary>
        /// Both disconnect methods only forward to the view helper; which one is called decides the
        /// disconnected look the view shows.
        /// </summary>
        internal void ShowAsDisconnected()
        {
            _scoreViewHelper.SetAsDisconnected();
        }

        internal void SetAsScoreDisconnected()
        {
            _scoreViewHelper.SetAsScoreDisconnected();
        }
    }
}
