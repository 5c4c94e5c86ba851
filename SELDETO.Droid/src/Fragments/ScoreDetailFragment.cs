using System;
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using SELDETO.Droid.Adapters;
using SELDETO.Droid.Common;
using SELDETO.Droid.Common.Fragments;
using SELDETO.Droid.Helpers;
using SELDETO.PCL.Models;
using Zalrevel.Common.PCL;
using Zalrevel.PCL.Common.Helpers;

namespace SELDETO.Droid.Fragments
{
	/// <summary>
	/// Shows one session's score (a SaveableSessionEvent), either right after a live session or
	/// opened from the saved results list. The constructors store the score through KeepScore and
	/// write InSession and CameFromFragment into Arguments; if the fragment was built with the
	/// parameterless constructor, OnCreateView restores these from KeptScore and Arguments.
	/// OnCreateView then looks up the views and wires four frame taps that open more-detail
	/// fragments in the _cameFromFragment container. It sets up the base class's three buttons for
	/// the chosen mode and fills the text from ScoreDetail. Deleting asks for confirmation, calls
	/// the activity's DeleteResult, removes the entry from a shared adapter if one was given, and
	/// goes back once the completion dialog closes. OnDestroy unhooks the handlers and releases the
	/// bitmaps and views.
	/// </summary>
	public class ScoreDetailFragment : ScoreBaseFragment
	{
		#region Fields

		private const string ActionString = "ACTION - ScoreDetailActivity - ScoreDetailFragment - {0}";
		private const string PageString = "PAGE: ScoreDetailActivity - ScoreDetailFragment";
		/// <summary>
		/// Chooses the mode: true after a live session (Try again, Save and Close buttons; closing
		/// goes home), false for a saved result (only Delete; closing goes back).
		/// </summary>
		private bool _inSession;
		/// <summary>
		/// Null after the parameterless constructor until OnCreateView restores it through
		/// KeptScore.
		/// </summary>
		private SaveableSessionEvent _score;

		// View layout
		private TextView _manikinName;
		private TextView _totalResult;
		private TextView _totalTime;
		private TextView _percentageHandsOnTime;
		private TextView _compressionsFullyReleased;
		private TextView _compressionsAdequateDepth;
		private TextView _compressionsAdequateRate;
		private TextView _compressionsDepthMean;
		private TextView _compressionRateMean;
		private TextView _compressionsTotal;
		private TextView _timestamp;
		private ImageView _closeButton;
		private FrameLayout _ventilationResult;
		private TextView _ventilationsSuccessfull;
		private TextView _ventilationsTooMuch;
		private TextView _ventilationsTotal;
		private FrameLayout _compressionsVentilations;
		private TextView _averageCompressionsPerCycle;
		private TextView _averageNumberOfVentilationsPerCycle;
		private ImageView _lowBatteryWarning;
		private TextView _compressionScore;
		private TextView _ventilationScore;

		/// <summary>
		/// Set only by the second constructor; null otherwise, so the delete path uses a
		/// null-conditional call on it.
		/// </summary>
		private readonly SavedResultsAdapter _savedResultsAdapter;
		private FrameLayout _overallScoreFrame;
		private FrameLayout _timeAndCPRFrame;
		private LinearLayout _compFrame;
		private FrameLayout _ventFrame;
		private Bitmap _iconExitImage;
		private Bitmap _iconLowBatteryImage;

		/// <summary>
		/// Container id that the more-detail fragments are placed into; it defaults to the home
		/// menu container.
		/// </summary>
		private int _cameFromFragment = Resource.Id.homeMenuFragmentContainer;
		private DialogContinueCancel _deleteConfirmedDialog;

		#endregion

		#region Constructors

		/// <summary>
		/// Leaves _score null, which makes OnCreateView take its state from KeptScore and
		/// Arguments.
		/// </summary>
		public ScoreDetailFragment() { }

		public ScoreDetailFragment(SaveableSessionEvent score, bool inSession, int cameFromFragment = -1)
		{
			// -1 means no container was given and maps to the home menu container;
			// SavedResultsFragment passes SavedResultsHeaderLayout instead.
			if(cameFromFragment == -1)
				cameFromFragment = Resource.Id.homeMenuFragmentContainer;

			_score = score;
			_inSession = inSession;
			_cameFromFragment = cameFromFragment;
			// Paired with KeptScore in OnCreateView, which reads the score back when the field is
			// empty.
			KeepScore(score);
			Arguments.PutBoolean("InSession", inSession);
			Arguments.PutInt("CameFromFragment", cameFromFragment);
		}

		/// <summary>
		/// Same as the constructor above, and also keeps the list adapter so a delete here also
		/// removes the row from the saved results list.
		/// </summary>
		public ScoreDetailFragment(SaveableSessionEvent score, bool inSession, SavedResultsAdapter savedResultsAdapter, int cameFromFragment = -1)
		{
			if(cameFromFragment == -1)
				cameFromFragment = Resource.Id.homeMenuFragmentContainer;

			_score = score;
			_inSession = inSession;
			_savedResultsAdapter = savedResultsAdapter;
			_cameFromFragment = cameFromFragment;
			KeepScore(score);
			Arguments.PutBoolean("InSession", inSession);
			Arguments.PutInt("CameFromFragment", cameFromFragment);
		}

		#endregion

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// Only the parameterless path reaches this branch; the other constructors already
			// filled these fields.
			if(_score == null)
			{
				_score = KeptScore();
				_inSession = Arguments.GetBoolean("InSession");
				_cameFromFragment = Arguments.GetInt("CameFromFragment");
			}
			var view = inflater.Inflate(Resource.Layout.scorescreen, container, false);

			#region try/catch
			try
			{
				MasterActivity = (BaseActionBarActivity)Activity;

				// Decoded before InitializeView, which puts them into the close and battery
				// images; both are released in OnDestroy.
				_iconExitImage = BitmapHelper.DecodeResource(Resources, Resource.Drawable.icon_exit);
				_iconLowBatteryImage = BitmapHelper.DecodeResource(Resources, Resource.Drawable.icon_low_battery);

				InitializeView(view);
				InitiateFrameClicking(view);

				// Only one of the two setups runs, so each button gets handlers for one mode.
				if(_inSession)
				{
					Log.Info(PageString, new Dictionary<string, string> { { "NavigatedFrom", "Session" } });
					InitiateSessionDetailedView(view);
				}
				else
				{
					InitiateScoreDetailedView(view);
					Log.Info(PageString, new Dictionary<string, string> { { "NavigatedFrom", "SavedResults" } });
				}

				// The close image runs EndSessionClick in both modes; OnResume hides it in session
				// mode.
				_closeButton.Click += EndSessionClick;

				// InitializeScore runs after the mode setup and sets the timestamp's visibility
				// again, so its rule takes effect last.
				InitializeScore();
				InitializeToasts();
			}
			catch(Exception e)
			{
				ErrorHandling.ShowErrorMessageAndLog("There was a problem creating the score detail fragment view", e, MasterActivity, "AT6093");
			}
			#endregion

			return view;
		}

		#region Init

		private void InitializeView(View view)
		{
			_manikinName = view.FindViewById<TextView>(Resource.Id.scoreManikinIdTextView);
			_totalResult = view.FindViewById<TextView>(Resource.Id.totalScoreTextView);

			_totalTime = view.FindViewById<TextView>(Resource.Id.totalTimeTextView);
			_percentageHandsOnTime = view.FindViewById<TextView>(Resource.Id.percentageHandsOnTimeTextView);

			_compressionsFullyReleased = view.FindViewById<TextView>(Resource.Id.compressionsFullyReleasedTextView);
			_compressionsAdequateDepth = view.FindViewById<TextView>(Resource.Id.compressionsAdequateDepthTextView);
			_compressionsAdequateRate = view.FindViewById<TextView>(Resource.Id.compressionsAdequateRateTextView);
			_compressionsDepthMean = view.FindViewById<TextView>(Resource.Id.compressionsDepthMeanTextView);
			_compressionRateMean = view.FindViewById<TextView>(Resource.Id.compressionRateMeanTextView);
			_timestamp = view.FindViewById<TextView>(Resource.Id.scorePreviousSessionSavedimestampTextView);
			_compressionsTotal = view.FindViewById<TextView>(Resource.Id.compressionsTotalTextView);
			_ventilationResult = view.FindViewById<FrameLayout>(Resource.Id.ventilationResultFrameLayout);

			_ventilationsSuccessfull = view.FindViewById<TextView>(Resource.Id.ventilationsSuccessfullTextView);
			_ventilationsTooMuch = view.FindViewById<TextView>(Resource.Id.ventilationsTooMuchTextView);
			_ventilationsTotal = view.FindViewById<TextView>(Resource.Id.ventilationsTotalTextView);

			_compressionsVentilations = view.FindViewById<FrameLayout>(Resource.Id.compressionsVentilationsFrameLayout);

			_averageCompressionsPerCycle = view.FindViewById<TextView>(Resource.Id.averageCompressionsPerCycleTextView);
			_averageNumberOfVentilationsPerCycle = view.FindViewById<TextView>(Resource.Id.averageNumberOfVentilationsPerCycleTextView);

			_compressionScore = view.FindViewById<TextView>(Resource.Id.compressionScoreTextView);
			_ventilationScore = view.FindViewById<TextView>(Resource.Id.ventilationScoreTextView);

			_closeButton = view.FindViewById<ImageView>(Resource.Id.closeImageView);
			_closeButton.SetImageBitmap(_iconExitImage);

			_lowBatteryWarning = view.FindViewById<ImageView>(Resource.Id.LowBatteryWarningImage);
			_lowBatteryWarning.SetImageBitmap(_iconLowBatteryImage);
			// When IsSessionType30or15 is false, both ventilation frames are removed from the
			// layout; the ventilation tap target found in InitiateFrameClicking is one of them.
			if(!_score.IsSessionType30or15)
			{
				_ventilationResult.Visibility = ViewStates.Gone;
				_compressionsVentilations.Visibility = ViewStates.Gone;
			}
		}

		private void InitiateFrameClicking(View view)
		{
			#region try / catc
			try
			{
				// Each score frame opens its own more-detail fragment; errors here are reported
				// and logged without stopping the rest of OnCreateView.
				_overallScoreFrame = view.FindViewById<FrameLayout>(Resource.Id.percentageScoreFragment);
				_overallScoreFrame.Click += OnOverallScoreButtonClick;
				_timeAndCPRFrame = view.FindViewById<FrameLayout>(Resource.Id.totalTimeFragment);
				_timeAndCPRFrame.Click += OnMoreDetailsTimeAndCPRButtonClick;
				_compFrame = view.FindViewById<LinearLayout>(Resource.Id.compressionFragment);
				_compFrame.Click += OnMoreDetailsCompsButtonClick;
				_ventFrame = view.FindViewById<FrameLayout>(Resource.Id.ventilationResultFrameLayout);
				_ventFrame.Click += OnMoreDetailsVentsButtonClick;
			}
			catch(Exception e)
			{
				ErrorHandling.ShowErrorMessageAndLog("There was a problem initiatin the frame clicking", e, MasterActivity, "AT612021");
			}
			#endregion
		}

		private void InitiateSessionDetailedView(View view)
		{
			InitializeButtons(view);

			_timestamp.Visibility = ViewStates.Invisible;
			// The battery warning is shown only in session mode, and only while BatteryLevelLow is
			// set.
			_lowBatteryWarning.Visibility = MasterActivity.AndroidApplication.BatteryLevelLow ? ViewStates.Visible : ViewStates.Gone;

			#region Left button
			LeftButton.Text = Resources.GetString(Resource.String.TRY_AGAIN_TITLE);
			LeftButton.Click += OnTryAgainButtonClick;

			// Try again stays disabled while the activity reports it is disconnected.
			if(MasterActivity.IsDisconnected)
				LeftButton.Enabled = false;
			#endregion

			#region Middle button
			MiddleButton.Click += OnSaveButtonButtonClick;
			MiddleButton.Text = Resources.GetString(Resource.String.SAVE_TITLE);
			// Save is disabled once the current session event is saved; OnResume checks this
			// again.
			MiddleButton.Enabled = !MasterActivity.AndroidApplication.SessionEvent.Saved;
			#endregion

			#region Right button
			RightButton.Text = Resources.GetString(Resource.String.CLOSE_TITLE);
			RightButton.Click += EndSessionClick;
			#endregion
		}

		private void EndSessionClick(object sender, EventArgs e)
		{
			// In session mode closing returns to the home screen; for a saved result it goes back
			// through the base class's GoBack.
			if(_inSession)
			{
				MasterActivity.GoHome();
			}
			else
			{
				GoBack(this, e);
			}
		}

		private void InitiateScoreDetailedView(View view)
		{
			InitializeButtons(view);

			// The saved-result view hides the toolbar; only the Delete button stays visible.
			MasterActivity.HideToolbar();

			_timestamp.Visibility = ViewStates.Visible;
			_lowBatteryWarning.Visibility = ViewStates.Invisible;

			#region Left button
			LeftButton.Visibility = ViewStates.Invisible;
			#endregion

			#region Middle button
			MiddleButton.Visibility = ViewStates.Invisible;
			#endregion

			#region Right button
			RightButton.Click += OnDeleteButtonClick;
			RightButton.Text = Resources.GetString(Resource.String.DELETE_TITLE);
			// Delete is shown in the red colour resource.
			RightButton.SetTextColor(Resources.GetColor(Resource.Color.zalrevel_red));
			#endregion
		}

		public override void OnResume()
		{
			base.OnResume();

			// The saved state can change while the fragment is away, so Save is disabled again on
			// resume once the event is saved.
			if(_inSession)
			{
				if(MasterActivity.AndroidApplication.SessionEvent.Saved && MiddleButton != null)
					MiddleButton.Enabled = false;

				Activity.RunOnUiThread(() => { _closeButton.Visibility = ViewStates.Invisible; });
			}
			else
			{
				Activity.RunOnUiThread(() => { _closeButton.Visibility = ViewStates.Visible; });
			}
		}

		private void OnDeleteButtonClick(object sender, EventArgs e)
		{
			// Cancel is the left button and Delete the right one; only the right button gets a
			// handler.
			var statements = new DialogContinueCancel(Resources.GetStringArray(Resource.Array.Scoring_Delete))
			{
				ShowLeftButton = true,
				ShowRightButton = true,
				LeftButtonText = Resources.GetString(Resource.String.CANCEL_TITLE),
				RightButtonText = Resources.GetString(Resource.String.DELETE_TITLE),
				IsStatement = true
			};

			// A new completion dialog that closes itself is built for each delete request.
			_deleteConfirmedDialog = new DialogContinueCancel(Resources.GetStringArray(Resource.Array.Scoring_DeleteConfirmed))
				{
					ShowCloseButton = true,
					IsStatement = true,
					AutoClose = true
				}
				;
			_deleteConfirmedDialog.Dismissed += OnDeleteDialogDismissed;

			statements.RightButtonClick += async (o, b) =>
										   {
											   // If DeleteResult returns false nothing else happens
											   // and the view stays open.
											   if(await MasterActivity.DeleteResult(_score))
											   {
												   // Null when the fragment was not opened from the
												   // saved results list, so only the stored result is
												   // deleted.
												   _savedResultsAdapter?.RemoveItem(_score);
												   MasterActivity.ShowNotification(_deleteConfirmedDialog);
											   }
										   };

			MasterActivity.ShowNotification(statements);
		}

		private void OnDeleteDialogDismissed(object sender, bool e)
		{
			// Unhooks first so the handler runs once, then leaves the view only after the
			// completion dialog is dismissed.
			_deleteConfirmedDialog.Dismissed -= OnDeleteDialogDismissed;
			GoBack(this, null);
		}

		private void InitializeScore()
		{
			_manikinName.Text = _score.ManikinName;

			SetTotalScore(_totalResult, _score.ScoreDetail);

			// TotalTime is in milliseconds and the formatter takes seconds, e.g. 95000 ms gives 95
			// seconds.
			var totalScore = TimeSpan.FromMilliseconds(_score.ScoreDetail.TotalTime).TotalSeconds;
			_totalTime.Text = Formatter.FormatSecondsToMinutesAndSeconds(totalScore);
			_percentageHandsOnTime.Text = Formatter.ConvertValueToPercentString(_score.ScoreDetail.CompressionStatistics.PercentHandsOnTime);
			_compressionsFullyReleased.Text = Formatter.ConvertValueToPercentString(_score.ScoreDetail.CompressionStatistics.PercentCompressionsWithCompleteRelease);
			_compressionsAdequateDepth.Text = Formatter.ConvertValueToPercentString(_score.ScoreDetail.CompressionStatistics.PercentAdequateDepth);
			_compressionsAdequateRate.Text = Formatter.ConvertValueToPercentString(_score.ScoreDetail.CompressionStatistics.PercentAdequateRate);
			// The mean depth and mean rate put their value directly before the unit text, with no
			// space between them.
			_compressionsDepthMean.Text = string.Format("{0} {1}{2}", Resources.GetString(Resource.String.MEAN_TITLE), _score.ScoreDetail.CompressionStatistics.AverageCompressionDepth,
				Resources.GetString(Resource.String.SIZE_MM_SHORT));
			_compressionRateMean.Text = string.Format("{0} {1}/{2}", Resources.GetString(Resource.String.MEAN_TITLE), _score.ScoreDetail.CompressionStatistics.AverageCompressionRate,
				Resources.GetString(Resource.String.MIN_TITLE));
			_compressionsTotal.Text = string.Format("Comp: {0}", _score.ScoreDetail.CompressionStatistics.NumberOfCompressions);
			_compressionScore.Text = Formatter.ConvertValueToPercentString(_score.ScoreDetail.CompressionScore);
			_ventilationScore.Text = Formatter.ConvertValueToPercentString(_score.ScoreDetail.VentilationScore);
			_ventilationsTotal.Text = string.Format("Vent: {0}", _score.ScoreDetail.VentilationStatistics.NumberOfVentilations);

			// For a junior manikin using 5 pre-ventilations, the pre-ventilation count and the
			// guideline minimum are added, e.g. 12 ventilations with 3 of 5 pre-ventilations gives
			// "Vent: 12 (3/5)".
			if(_score.IsJuniorManikin
			   && _score.Use5PreVents)
			{
			    _ventilationsTotal.Text +=
			        $" ({_score.ScoreDetail.VentilationStatistics.NumberOfPreVentilations}/{_score.Guidelines.MinimumPreVentilationCount})";
			    // The text is set again as a SpannableString with the same content; no spans are
			    // added here.
			    SpannableString spannableString = new SpannableString(_ventilationsTotal.Text);
			    _ventilationsTotal.TextFormatted = spannableString;
			}

			_ventilationsSuccessfull.Text = Formatter.ConvertValueToPercentString(_score.ScoreDetail.VentilationStatistics.PercentageAdequateVolume);
			_ventilationsTooMuch.Text = Formatter.ConvertValueToPercentString(_score.ScoreDetail.VentilationStatistics.PercentageTooHighVolume);

			_averageCompressionsPerCycle.Text = _score.ScoreDetail.CompressionStatistics.AverageNumberOfCompressionsPerCycle.ToString();
			_averageNumberOfVentilationsPerCycle.Text = _score.ScoreDetail.VentilationStatistics.AverageNumberOfVentilationsPerCycle.ToString();

			_timestamp.Text = _score.Date.ToShortDateString();
			// The timestamp is hidden when Date is DateTime.MinValue or in session mode.
			_timestamp.Visibility = _score.Date != DateTime.MinValue && !_inSession ? ViewStates.Visible : ViewStates.Gone;
		}

		private void InitializeToasts()
		{
		}

		/// <summary>
		/// Each info handler logs its action and shows the matching string-array help text.
		/// </summary>
		private void TotalTimeClick(object sender, EventArgs e)
		{
			Log.Info(string.Format(ActionString, "Total time icon clicked"));
			ShowDisappearingNotification(Resources.GetStringArray(Resource.Array.Scoring_TotalTime));
		}

		private void HandsOnTimeClick(object sender, EventArgs e)
		{
			Log.Info(string.Format(ActionString, "Hands on time icon clicked"));
			ShowDisappearingNotification(Resources.GetStringArray(Resource.Array.Scoring_HandsOnTime));
		}

		private void FullyReleasedClick(object sender, EventArgs e)
		{
			Log.Info(string.Format(ActionString, "Fully released icon clicked"));
			ShowDisappearingNotification(Resources.GetStringArray(Resource.Array.Scoring_CompressionsFullyReleased));
		}

		private void AdequateDepthClick(object sender, EventArgs e)
		{
			Log.Info(string.Format(ActionString, "Adequate depth icon clicked"));
			ShowDisappearingNotification(Resources.GetStringArray(Resource.Array.Scoring_CompressionsAdequateDepth));
		}

		private void AdequateRateClick(object sender, EventArgs e)
		{
			Log.Info(string.Format(ActionString, "Adequate rate icon clicked"));
			ShowDisappearingNotification(Resources.GetStringArray(Resource.Array.Scoring_CompressionsAdequateRate));
		}

		private void ShowDisappearingNotification(string[] content)
		{
			// Has a close button but no AutoClose, so it stays open until the user closes it.
			var notification = new DialogContinueCancel(content)
			{ ShowCloseButton = true, IsStatement = true };
			MasterActivity.ShowNotification(notification);
		}
		#endregion

		#region Session view

		private void OnSaveButtonButtonClick(object sender, EventArgs e)
		{
			Log.Info(string.Format(ActionString, "Save button clicked"));

			// The button is passed along with the score to the activity's SaveResult.
			MasterActivity.SaveResult(MiddleButton, _score);
		}

		private void OnTryAgainButtonClick(object sender, EventArgs e)
		{
			Log.Info(string.Format(ActionString, "Try again button clicked"));

			// Try again starts a new session in CompressionActivity.
			MasterActivity.NavigateToActivity(typeof(CompressionActivity));
		}
		#endregion

		#region Score detailed view
		private void OnOverallScoreButtonClick(object sender, EventArgs e)
		{
			Log.Info(string.Format(ActionString, "Overall score button clicked"));
			// Each more-detail view replaces the content of the _cameFromFragment container, so it
			// opens in the list's container when reached from saved results.
			MasterActivity.ReplaceFragment(new ScoreMoreDetailsOverallFragment(_score), _cameFromFragment, true);
		}

		private void OnMoreDetailsCompsButtonClick(object sender, EventArgs e)
		{
			Log.Info(string.Format(ActionString, "More details compressions button clicked"));
			MasterActivity.ReplaceFragment(new ScoreMoreDetailsCompsFragment(_score), _cameFromFragment, true);
		}

		private void OnMoreDetailsVentsButtonClick(object sender, EventArgs e)
		{
			Log.Info(string.Format(ActionString, "More details ventilations button clicked"));
			MasterActivity.ReplaceFragment(new ScoreMoreDetailsVentsFragment(_score), _cameFromFragment, true);
		}

		private void OnMoreDetailsTimeAndCPRButtonClick(object sender, EventArgs e)
		{
			Log.Info(string.Format(ActionString, "More details Time and CPR button clicked"));
			MasterActivity.ReplaceFragment(new ScoreMoreDetailsTimeAndCPRFragment(_score), _cameFromFragment, true);
		}
		#endregion

		public override void OnDestroy()
		{
			base.OnDestroy();

			#region Buttons
			// The base class buttons are null-checked because they exist only after
			// InitializeButtons has run.
			if(LeftButton != null)
				LeftButton.Click -= OnTryAgainButtonClick;

			if(MiddleButton != null)
				MiddleButton.Click -= OnSaveButtonButtonClick;

			if(RightButton != null)
			{
				// Both handlers are removed because which one was added depends on the mode;
				// removing a handler that was never added has no effect.
				RightButton.Click -= EndSessionClick;
				RightButton.Click -= OnDeleteButtonClick;
			}

			#endregion

			#region ImageViews
			_closeButton.Click -= EndSessionClick;
			#endregion

			#region Frames
			_overallScoreFrame.Click -= OnOverallScoreButtonClick;
			_timeAndCPRFrame.Click -= OnMoreDetailsTimeAndCPRButtonClick;
			_compFrame.Click -= OnMoreDetailsCompsButtonClick;
			_ventFrame.Click -= OnMoreDetailsVentsButtonClick;
			#endregion

			#region Dispose
			_ventilationResult.Dispose();
			_compressionsVentilations.Dispose();
			#endregion

			#region Memory
			// The bitmaps are released first, then the image views drop their references to them.
			BitmapHelper.ReleaseBitmap(_iconExitImage);
			BitmapHelper.ReleaseBitmap(_iconLowBatteryImage);

			_closeButton.SetImageBitmap(null);
			_lowBatteryWarning.SetImageBitmap(null);

			// Each view that was filled or shown here is passed to ViewHelper.CleanUpView.
			ViewHelper.CleanUpView(_totalResult);
			ViewHelper.CleanUpView(_totalTime);
			ViewHelper.CleanUpView(_percentageHandsOnTime);
			ViewHelper.CleanUpView(_ventilationScore);
			ViewHelper.CleanUpView(_compressionScore);
			ViewHelper.CleanUpView(_compressionsFullyReleased);
			ViewHelper.CleanUpView(_compressionsAdequateDepth);
			ViewHelper.CleanUpView(_compressionsAdequateRate);
			ViewHelper.CleanUpView(_compressionsDepthMean);
			ViewHelper.CleanUpView(_compressionRateMean);
			ViewHelper.CleanUpView(_timestamp);
			ViewHelper.CleanUpView(_ventilationResult);
			ViewHelper.CleanUpView(_ventilationsSuccessfull);
			ViewHelper.CleanUpView(_ventilationsTooMuch);
			ViewHelper.CleanUpView(_ventilationsTotal);
			ViewHelper.CleanUpView(_compressionsVentilations);
			ViewHelper.CleanUpView(_averageCompressionsPerCycle);
			ViewHelper.CleanUpView(_averageNumberOfVentilationsPerCycle);
			ViewHelper.CleanUpView(_closeButton);
			ViewHelper.CleanUpView(_lowBatteryWarning);
			#endregion
		}
	}
}
