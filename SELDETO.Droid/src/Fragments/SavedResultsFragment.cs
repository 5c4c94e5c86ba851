/*
 * Shows the host activity's saved results as a sortable list, or an empty-state layout when there
 * are none. OnCreateView builds one SavedResultsAdapter over the activity's Results, or reuses the
 * one it already has, and subscribes to its delete and item-click events. When the list is shown,
 * a header row with three buttons re-sorts it by score, type or date. Deleting an entry asks for
 * confirmation, calls the activity's DeleteResult, then removes the row and shows a completion
 * notice. Tapping an entry opens a ScoreDetailFragment that shares the same adapter, and
 * OnDestroyView removes the adapter subscriptions that OnCreateView added.
 */
namespace SELDETO.Droid.Fragments
{
    using Android.OS;
    using Android.Support.V4.App;
    using Android.Views;
    using Android.Widget;
    using Zalrevel.PCL.Common.Helpers;
    using SELDETO.Droid.Adapters;
    using SELDETO.Droid.Common;
    using SELDETO.Droid.Common.Fragments;
    using SELDETO.Droid.Common.Views;
    using SELDETO.PCL.Models;
    using System;
    using System.Collections.Generic;

    public class SavedResultsFragment : Fragment
    {
        /// <summary>
        /// Log template whose {0} takes the action name, e.g. "Delete saved result" gives "ACTION -
        /// MainActivity - SavedResultsFragment - Delete saved result".
        /// </summary>
        private const string ActionString = "ACTION - MainActivity - SavedResultsFragment - {0}";
        private const string PageString = "PAGE: MainActivity - SavedResultsFragment";

        /// <summary>
        /// Host activity, cast in OnCreateView; it supplies Results, DeleteResult,
        /// ShowNotification, ReplaceFragment and the toolbar and menu calls.
        /// </summary>
        private BaseActionBarActivity _masterActivity;

        private ImageView _filterArrowScore;
        private ImageView _filterArrowType;
        private ImageView _filterArrowDate;
        private Button _filterScore;
        private Button _filterType;
        private Button _filterDate;
        private AnimationHelper _animationHelper;
        /// <summary>
        /// Survives view recreation because it is created only while null; its events are added in
        /// each OnCreateView and removed in OnDestroyView, so one live view holds one subscription.
        /// </summary>
        private SavedResultsAdapter _savedResultsAdapter;

        private LayoutInflater _inflater;
        private ViewGroup _container;
        private View _view;
        private View _headerView;
        /// <summary>
        /// Completion dialog for the latest delete request, kept in a field so
        /// OnDeleteDialogDismissed can unhook itself from it.
        /// </summary>
        private DialogContinueCancel _deleteConfirmedDialog;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            _inflater = inflater;
            _container = container;
            _masterActivity = (BaseActionBarActivity)Activity;
            _animationHelper = new AnimationHelper(_masterActivity);

            try
            {
                // Reusing the adapter keeps any sort order and removals across returns to this
                // fragment.
                if (_savedResultsAdapter == null)
                {
                    _savedResultsAdapter = new SavedResultsAdapter(_masterActivity, _masterActivity.Results);
                }

                // Paired with the removals in OnDestroyView; without them each new view would add
                // another handler and a delete tap would open several dialogs.
                _savedResultsAdapter.OnDeleteFile += OnDeleteFile;
                _savedResultsAdapter.OnItemClick += _savedResultsAdapter_OnItemClick;

                // ItemsAny picks the layout: the list with header when there are entries, the
                // empty-state layout otherwise.
                if (_savedResultsAdapter.ItemsAny)
                {
                    _view = _inflater.Inflate(Resource.Layout.Fragment_SavedResults, _container, false);

                    // The header is inflated with no parent because AddHeaderView attaches it to
                    // the list below.
                    _headerView = _inflater.Inflate(Resource.Layout.SavedResults_Results_List_Header, null);

                    var listView = _view.FindViewById<ListView>(Resource.Id.SavedResultsListView);

                    // The header must be inflated before this call, which looks up the arrows and
                    // buttons inside it; in the empty layout these fields stay null.
                    InitializeHeader();
                    listView.AddHeaderView(_headerView);
                    listView.Adapter = _savedResultsAdapter;
                }
                else
                {
                    _view = _inflater.Inflate(Resource.Layout.Fragment_EmptySavedResults, _container, false);
                    _view.Invalidate();
                }
            }
            catch (Exception ex)
            {
                // Errors are reported to the user and logged but not rethrown, so _view is
                // returned as it stands, which can be null if inflation failed.
                ErrorHandling.ShowErrorMessageAndLog(
                    "There was a problem initializing the view on the saved results fragment",
                    ex,
                    _masterActivity,
                    "DDA1005");
            }


            Log.Info(PageString);

            return _view;
        }

        public override void OnResume()
        {
            base.OnResume();
            // Runs on every resume, including a return from the detail view, so the title and the
            // selected menu entry are restored each time.
            _masterActivity.SetToolbarTitle(Resources.GetString(Resource.String.General_Saved_Results));
            _masterActivity.MenuAdapter.SetSelectedItem(_masterActivity.SavedResultsItem.Value);
        }

        public void InitializeHeader()
        {
            // Score is the default column, so only its arrow starts visible.
            _filterArrowScore = _headerView.FindViewById<ImageView>(Resource.Id.filterArrowScore);
            _filterArrowType = _headerView.FindViewById<ImageView>(Resource.Id.filterArrowType);
            _filterArrowDate = _headerView.FindViewById<ImageView>(Resource.Id.filterArrowDate);

            _filterScore = _headerView.FindViewById<Button>(Resource.Id.FilterScore);
            _filterType = _headerView.FindViewById<Button>(Resource.Id.FilterType);
            _filterDate = _headerView.FindViewById<Button>(Resource.Id.FilterDate);

            _filterArrowScore.Visibility = ViewStates.Visible;
            _filterArrowType.Visibility = ViewStates.Invisible;
            _filterArrowDate.Visibility = ViewStates.Invisible;

            _filterScore.Click += FilterScore;
            _filterType.Click += FilterType;
            _filterDate.Click += FilderDate;
        }

        // When clicking in the score category
        private void FilterScore(object sender, EventArgs e)
        {
            // The order is changed first so the ScoreDescending read below already reflects the
            // new direction; ascending mirrors the arrow and descending mirrors it back.
            _savedResultsAdapter.OrderByScore();

            _animationHelper.SetAnimation(_filterArrowScore);

            if (!_savedResultsAdapter.ScoreDescending)
            {
                _animationHelper.Mirror(_filterArrowScore);
            }
            else
            {
                _animationHelper.MirrorBack(_filterArrowScore);
            }

            // Only the arrow of the active column stays visible.
            _filterArrowScore.Visibility = ViewStates.Visible;
            _filterArrowType.Visibility = ViewStates.Invisible;
            _filterArrowDate.Visibility = ViewStates.Invisible;
        }

        // When clicking in the type category
        private void FilterType(object sender, EventArgs e)
        {
            // Same steps as FilterScore, reading TypeDescending after the re-sort.
            _savedResultsAdapter.OrderByType();

            _animationHelper.SetAnimation(_filterArrowType);

            if (!_savedResultsAdapter.TypeDescending)
            {
                _animationHelper.Mirror(_filterArrowType);
            }
            else
            {
                _animationHelper.MirrorBack(_filterArrowType);
            }

            _filterArrowScore.Visibility = ViewStates.Invisible;
            _filterArrowType.Visibility = ViewStates.Visible;
            _filterArrowDate.Visibility = ViewStates.Invisible;
        }

        // When clicking in the date category
        private void FilderDate(object sender, EventArgs e)
        {
            // Same steps as FilterScore, reading DateDescending after the re-sort.
            _savedResultsAdapter.OrderByDate();

            _animationHelper.SetAnimation(_filterArrowDate);

            if (!_savedResultsAdapter.DateDescending)
            {
                _animationHelper.Mirror(_filterArrowDate);
            }
            else
            {
                _animationHelper.MirrorBack(_filterArrowDate);
            }

            _filterArrowScore.Visibility = ViewStates.Invisible;
            _filterArrowType.Visibility = ViewStates.Invisible;
            _filterArrowDate.Visibility = ViewStates.Visible;
        }

        private void OnDeleteFile(object sender, SaveableSessionEvent score)
        {
            // Logs the first tap; a second log with "Confirmed" follows only after a delete
            // succeeds.
            var actionName = string.Format(ActionString, "Delete saved result");
            var loggingParameters = new Dictionary<string, string>
            {
                { "Delete", "Clicked" }
            };

            Log.Info(actionName, loggingParameters);

            var statementItems = Resources.GetStringArray(Resource.Array.Saved_Delete_Confirm);

            // The left button is Delete and the right one Cancel; only the left button gets a
            // handler here.
            var dialog = new DialogContinueCancel(statementItems)
            {
                ShowLeftButton = true,
                ShowRightButton = true,
                LeftButtonText = Resources.GetString(Resource.String.General_Delete),
                RightButtonText = Resources.GetString(Resource.String.General_Cancel),
                IsStatement = true
            };

            // A fresh completion dialog is built for each request and replaces the previous one in
            // the field.
            _deleteConfirmedDialog = new DialogContinueCancel(Resources.GetStringArray(Resource.Array.Saved_Delete_Finished))
            {
                ShowCloseButton = true,
                IsStatement = true,
                AutoClose = true
            };
            // Removed again in OnDeleteDialogDismissed, so the handler runs once per dialog.
            _deleteConfirmedDialog.Dismissed += OnDeleteDialogDismissed;

            dialog.LeftButtonClick += async (o, b) =>
            {
                // When DeleteResult returns false nothing else happens and the row stays in the
                // list.
                if (await _masterActivity.DeleteResult(score))
                {
                    var confirmActionName = string.Format(ActionString, "Delete saved result");
                    var confirmLoggingParameters = new Dictionary<string, string>
                    {
                        { "Delete", "Confirmed" }
                    };

                    Log.Info(confirmActionName, confirmLoggingParameters);

                    // The row is removed only after the activity reports the delete succeeded.
                    _savedResultsAdapter.RemoveItem(score);
                    _masterActivity.ShowNotification(_deleteConfirmedDialog);
                }
            };

            _masterActivity.ShowNotification(dialog);
        }

        private void _savedResultsAdapter_OnItemClick(object sender, SaveableSessionEvent score)
        {
            var actionName = string.Format(ActionString, "Result item clicked");

            Log.Info(actionName);

            // Passing the adapter lets the detail view remove this row itself when the result is
            // deleted there; SavedResultsHeaderLayout serves both as the replaced container and as
            // the container the detail view uses for its own sub-pages.
            _masterActivity.ReplaceFragment(new ScoreDetailFragment(score, false, _savedResultsAdapter, Resource.Id.SavedResultsHeaderLayout), Resource.Id.SavedResultsHeaderLayout, true);
        }

        private void OnDeleteDialogDismissed(object sender, bool e)
        {
            _deleteConfirmedDialog.Dismissed -= OnDeleteDialogDismissed;
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();

            try
            {
                // The adapter is null when OnCreateView failed before creating it.
                if (_savedResultsAdapter != null)
                {
                    _savedResultsAdapter.OnItemClick -= _savedResultsAdapter_OnItemClick;
                    _savedResultsAdapter.OnDeleteFile -= OnDeleteFile;
                }
            }
            catch (Exception ex)
            {
                ErrorHandling.ShowErrorMessageAndLog(
                    "There was a problem when disposing the saved results fragment",
                    ex,
                    _masterActivity,
                    "DDA1006");
            }
        }

        public void InitializeView()
        {
        }
    }
}
