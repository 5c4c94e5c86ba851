/*
 * Shows the stored session results in a list with a sortable header, or a message when there are
 * none. The adapter is built once from the host activity's Results and reused across view
 * rebuilds. Tapping an item opens its detail fragment, and a long click offers to delete that
 * result. Delete-all and single delete each confirm with a yes/no dialog, delete through the host
 * activity, update the adapter and Results, then show an auto-closing notice. When that notice
 * closes with Results empty, delete-all is disabled.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Zalrevel.PCL.Common;
using Zalrevel.PCL.Common.Helpers;
using Zalrevel.PCL.Common.JsonEventHub;
using SELDETO.Droid.Common;
using SELDETO.Droid.Common.Fragments;
using SELDETO.Droid.Multimanikin.Helpers;
using SELDETO.Droid.Multimanikin.Resources.Adapters;
using SELDETO.PCL.Common;
using JsonEvents.CPREvents.Enums;
using SELDETO.PCL.Models;
using System.ComponentModel.DataAnnotations;
using AndroidX.Fragment.App;
using Fragment = AndroidX.Fragment.App.Fragment;

namespace SELDETO.Droid.Multimanikin.Fragments
{
    public class SavedResultsFragment : Fragment
    {
        /// <summary>
        /// {0} is filled with the action name, as OnDeleteFile does.
        /// </summary>
        private const string ActionString = "ACTION - MainActivity - SavedResultsFragment - {0}";
        private const string PageString = "PAGE: MainActivity - SavedResultsFragment";

        private BaseActionBarActivity _masterActivity;

        private ImageView _filterArrowScore;
        private ImageView _filterArrowType;
        private ImageView _filterArrowDate;
        private ImageView _filterArrowName;
        private Button _filterScore;
        private Button _filterType;
        private Button _filterDate;
        private Button _filterName;

        private AnimationHelper _animationHelper;
        private SavedResultsAdapter _savedResultsAdapter;

        private LayoutInflater _inflater;
        private ViewGroup _container;
        private View _view;
        private View _headerView;

        private Button _deleteScoreAll;
        private TextView _noStoredResults;

        private DialogContinueCancel _deleteConfirmedDialog;

        public SavedResultsFragment()
        {
        }

        /// <summary>
        /// Lets the Android runtime create the managed wrapper for an existing Java fragment
        /// object.
        /// </summary>
        public SavedResultsFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            _inflater = inflater;
            _container = container;
            _masterActivity = (BaseActionBarActivity) Activity;
            _animationHelper = new AnimationHelper(_masterActivity);

            EventHubHandler.LogEvents(JsonEventDataFactory.GetUserInteractionData("Saved Results Page", null, "Page Open", null), EventType.ElementInteraction);

            try
            {
                // The adapter survives between OnCreateView calls, so coming back to this fragment
                // keeps its items and sort order.
                if (_savedResultsAdapter == null)
                {
                    _savedResultsAdapter = new SavedResultsAdapter(_masterActivity, _masterActivity.Results);
                }

                // Added each time the view is created and removed in OnDestroyView, so each live
                // view holds one subscription.
                _savedResultsAdapter.OnItemClick += _savedResultsAdapter_OnItemClick;
                _savedResultsAdapter.OnLongClick += OnDeleteFile;

                // With items, a list layout with a sort header is used and sorted by score at
                // once. With none, a separate layout shows only a message, and the header and
                // delete-all fields stay unset.
                if (_savedResultsAdapter.ItemsAny)
                {
                    _view = _inflater.Inflate(Resource.Layout.SavedResultsFragment, _container, false);
                    // Inflated without a parent because AddHeaderView attaches the header to the
                    // list.
                    _headerView = _inflater.Inflate(Resource.Layout.ListHeader, null);
                    var listView = _view.FindViewById<ListView>(Resource.Id.savedResultsListView);

                    _deleteScoreAll = _view.FindViewById<Button>(Resource.Id.deleteAllButton);
                    _deleteScoreAll.Text = SELDETOTranslation.AppResources.Localization.DeleteAll;
                    _deleteScoreAll.Click += DeleteScoreAll_Click;

                    InitializeHeader();

                    listView.AddHeaderView(_headerView);
                    listView.Adapter = _savedResultsAdapter;

                    FilterScores();
                }
                else
                {
                    _view = _inflater.Inflate(Resource.Layout.SavedResultsNotFragment, _container, false);
                    _noStoredResults = _view.FindViewById<TextView>(Resource.Id.notUploadedText);
                    _noStoredResults.Text = SELDETOTranslation.AppResources.Localization.NoSavedResults;
                    _view.Invalidate();
                }
            }
            catch (Exception e)
            {
                // A failure is reported with the DDA1005 code, and the method still returns
                // whatever _view holds at that point.
                ErrorHandling.ShowErrorMessageAndLog("There was a problem initializing the view on the saved results fragment", e, _masterActivity, "DDA1005");
            }

            Log.Info($"{PageString}", new Dictionary<string, string>() { { "", "" } });

            return _view;
        }

        private void DeleteScoreAll_Click(object sender, EventArgs e)
        {
            OnDeleteFile();
        }

        public override void OnResume()
        {
            base.OnResume();
            _masterActivity.SetToolbarTitle(SELDETOTranslation.AppResources.Localization.SavedResults);
        }

        /// <summary>
        /// The view IDs do not match the sort they drive: filterLatestResult sorts by score,
        /// filterDate by type, and filterMachine by date.
        /// </summary>
        public void InitializeHeader()
        {
            _filterArrowScore = _headerView.FindViewById<ImageView>(Resource.Id.filterDropDown);
            _filterArrowType = _headerView.FindViewById<ImageView>(Resource.Id.filterDropDownOne);
            _filterArrowDate = _headerView.FindViewById<ImageView>(Resource.Id.filterDropDownTwo);
            _filterArrowName = _headerView.FindViewById<ImageView>(Resource.Id.filterDropDownThree);

            _filterScore = _headerView.FindViewById<Button>(Resource.Id.filterLatestResult);
            _filterScore.Text = SELDETOTranslation.AppResources.Localization.Score;
            _filterType = _headerView.FindViewById<Button>(Resource.Id.filterDate);
            _filterType.Text = SELDETOTranslation.AppResources.Localization.Type;
            _filterDate = _headerView.FindViewById<Button>(Resource.Id.filterMachine);
            _filterDate.Text = SELDETOTranslation.AppResources.Localization.Date;
            _filterName = _headerView.FindViewById<Button>(Resource.Id.filterName);
            _filterName.Text = SELDETOTranslation.AppResources.Localization.Name;

            _filterArrowScore.Visibility = ViewStates.Visible;
            _filterArrowType.Visibility = ViewStates.Visible;
            _filterArrowDate.Visibility = ViewStates.Visible;
            _filterArrowName.Visibility = ViewStates.Visible;

            _filterScore.Click += FilterScore;
            _filterType.Click += FilterType;
            _filterDate.Click += FilderDate;
            _filterName.Click += FilterName;
        }

        /// <summary>
        /// Each sort follows the same pattern. The adapter reorders, then its direction flag is
        /// read: the arrow is mirrored when the order is not descending and mirrored back when it
        /// is.
        /// </summary>
        private void FilterScores()
        {
            _savedResultsAdapter.OrderByScore();
            _animationHelper.SetAnimation(_filterArrowScore);

            if (!_savedResultsAdapter.ScoreDescending)
                _animationHelper.Mirror(_filterArrowScore);
            else
                _animationHelper.MirrorBack(_filterArrowScore);
        }

        private void FilterScore(object sender, EventArgs e)
        {
            FilterScores();
        }

        private void FilterType(object sender, EventArgs e)
        {
            _savedResultsAdapter.OrderByType();
            _animationHelper.SetAnimation(_filterArrowType);

            if (!_savedResultsAdapter.TypeDescending)
            {
                _animationHelper.Mirror(_filterArrowType);
            }
            else
                _animationHelper.MirrorBack(_filterArrowType);
        }

        private void FilderDate(object sender, EventArgs e)
        {
            _savedResultsAdapter.OrderByDate();
            _animationHelper.SetAnimation(_filterArrowDate);

            if (!_savedResultsAdapter.DateDescending)
            {
                _animationHelper.Mirror(_filterArrowDate);
            }
            else
                _animationHelper.MirrorBack(_filterArrowDate);
        }

        private void FilterName(object sender, EventArgs e)
        {
            _savedResultsAdapter.OrderByName();
            _animationHelper.SetAnimation(_filterArrowName);

            if (!_savedResultsAdapter.NameDescending)
            {
                _animationHelper.Mirror(_filterArrowName);
            }
            else
                _animationHelper.MirrorBack(_filterArrowName);
        }

        /// <summary>
        /// Delete-all path. The confirmation notice is built before the question is shown, so its
        /// Dismissed handler is in place when it appears.
        /// </summary>
        private void OnDeleteFile()
        {
            var title = string.Format(ActionString, "Delete saved result");

            Log.Info(title, new Dictionary<string, string>() { { "Delete", "Clicked" } });

            var dialog = new DialogContinueCancel(SELDETOTranslation.AppResources.Localization.DeleteallResults)
            {
                ShowLeftButton = true,
                ShowRightButton = true,
                LeftButtonText = SELDETOTranslation.AppResources.Localization.No,
                RightButtonText = SELDETOTranslation.AppResources.Localization.Yes,
                IsStatement = true
            };

            _deleteConfirmedDialog = new DialogContinueCancel(SELDETOTranslation.AppResources.Localization.Scoredeleted)
            {
                ShowCloseButton = true,
                IsStatement = true,
                AutoClose = true
            };
            _deleteConfirmedDialog.Dismissed += OnDeleteDialogDismissed;

            dialog.RightButtonClick += async (o, b) =>
            {
                // Blocks a second delete-all while one is awaiting, for example after a double tap
                // on Yes. The flag is cleared once the call returns, whether it returned true or
                // false.
                if (_isDeleteAllClicked)
                {
                    return;
                }
                _isDeleteAllClicked = true;

                if (await _masterActivity.DeleteAllResult(_masterActivity.Results))
                {
                    Log.Info("Action - Delete all");
                    // The button stays visible but disabled, since nothing is left to delete.
                    _deleteScoreAll.Visibility = ViewStates.Visible;
                    _deleteScoreAll.Enabled = false;
                    // Adapter items are removed before Results is cleared, because RemoveAllItem
                    // is given the Results list itself.
                    _savedResultsAdapter.RemoveAllItem(_masterActivity.Results);
                    _masterActivity.Results.Clear();

                    _masterActivity.ShowNotification(_deleteConfirmedDialog);
                }

                _isDeleteAllClicked = false;
            };

            _masterActivity.ShowNotification(dialog);
        }

        /// <summary>
        /// Single delete from a long click. It uses the same dialog flow, but only the chosen score
        /// is removed from the adapter and from Results.
        /// </summary>
        private void OnDeleteFile(object sender, SaveableSessionEvent score)
        {
            var title = string.Format(ActionString, "Delete saved result");

            Log.Info(title, new Dictionary<string, string>() { { "Delete", "Clicked" } });

            var dialog = new DialogContinueCancel(SELDETOTranslation.AppResources.Localization.DeleteYourResult)
            {
                ShowLeftButton = true,
                ShowRightButton = true,
                LeftButtonText = SELDETOTranslation.AppResources.Localization.No,
                RightButtonText = SELDETOTranslation.AppResources.Localization.Yes,
                IsStatement = true
            };


            _deleteConfirmedDialog = new DialogContinueCancel(SELDETOTranslation.AppResources.Localization.Scoredeleted)
            {
                ShowCloseButton = true,
                IsStatement = true,
                AutoClose = true
            };
            _deleteConfirmedDialog.Dismissed += OnDeleteDialogDismissed;

            dialog.RightButtonClick += async (o, b) =>
            {
                if (await _masterActivity.DeleteResult(score))
                {
                    Log.Info("Action - Delete single score");
                    _savedResultsAdapter.RemoveItem(score);
                    _masterActivity.Results.Remove(score);
                    _masterActivity.ShowNotification(_deleteConfirmedDialog);
                }
            };

            _masterActivity.ShowNotification(dialog);

        }

        private void _savedResultsAdapter_OnItemClick(object sender, SaveableSessionEvent score)
        {
            var title = "Page: Score Details";
            Log.Info(title, new Dictionary<string, string>() { { "Started from", "Saved Results" } });

            // Replaces the content area with a detail fragment for the tapped score and hands it
            // the shared adapter.
            _masterActivity.ReplaceFragment(new ScoreDetailFragment(score, false, _savedResultsAdapter, Resource.Id.content), Resource.Id.content, true);
        }

        private bool _isDeleteAllClicked;

        /// <summary>
        /// Unsubscribes itself because each delete builds a new notice and subscription. If no
        /// results remain, the delete-all button is disabled.
        /// </summary>
        private void OnDeleteDialogDismissed(object sender, bool e)
        {
            _deleteConfirmedDialog.Dismissed -= OnDeleteDialogDismissed;
            if (_masterActivity.Results.Count == 0)
            {
                _deleteScoreAll.Visibility = ViewStates.Visible;
                _deleteScoreAll.Enabled = false;
            }
        }

        /// <summary>
        /// Unhooks the adapter events added in OnCreateView, so the reused adapter no longer calls
        /// into this view after it is destroyed, and logs the page close.
        /// </summary>
        public override void OnDestroyView()
        {
            base.OnDestroyView();

            EventHubHandler.LogEvents(JsonEventDataFactory.GetUserInteractionData("Saved Results Page", null, "Page Close", null), EventType.ElementInteraction);

            try
            {
                if (_savedResultsAdapter != null)
                {
                    _savedResultsAdapter.OnItemClick -= _savedResultsAdapter_OnItemClick;
                    _savedResultsAdapter.OnLongClick -= OnDeleteFile;
                }
            }
            catch (Exception e)
            {
                ErrorHandling.ShowErrorMessageAndLog("There was a problem when disposing the saved results fragment", e, _masterActivity, "DDA1006");
            }
        }

        public void InitializeView()
        {

        }
    }
}
