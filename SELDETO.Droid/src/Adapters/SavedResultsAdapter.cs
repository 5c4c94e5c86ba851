/*
 * Backs a list of saved session results. For each position it builds a row showing the session
 * type, the date, and the total score in one of three score views. Clicking a row, long-clicking
 * it and tapping its delete image raise the three item events, each carrying that row's item. The
 * OrderBy methods replace Items with a sorted copy, flipping a direction flag on each call, and
 * then tell the list to redraw. RemoveItem deletes from whichever collection Items currently
 * holds.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Android.Views;
using Android.Widget;
using Zalrevel.PCL.Common.Helpers;
using SELDETO.PCL.Common;
using SELDETO.PCL.Models;
using BaseAdapter = Android.Widget.BaseAdapter;
using SELDETO.Droid.Common;

namespace SELDETO.Droid.Adapters
{
    public class SavedResultsAdapter : BaseAdapter<SaveableSessionEvent>
    {
        /// <summary>
        /// The rows are read from this collection. The sort methods assign a new collection here,
        /// so after any sort it is no longer the instance passed to the constructor.
        /// </summary>
        public ObservableCollection<SaveableSessionEvent> Items;
        /// <summary>
        /// Each event passes the SaveableSessionEvent of the row that raised it. Subscribers decide
        /// what a delete, click or long click does; the adapter itself only removes an item through
        /// RemoveItem.
        /// </summary>
        public event EventHandler<SaveableSessionEvent> OnDeleteFile;
        public event EventHandler<SaveableSessionEvent> OnItemClick;
        public event EventHandler<SaveableSessionEvent> OnLongClick;
        private readonly BaseActionBarActivity _context;
        /// <summary>
        /// Each flag holds the direction of the last sort on that key. The matching OrderBy method
        /// reads it, flips it, and sorts the other way.
        /// </summary>
        public bool ScoreDescending;
        public bool TypeDescending;
        public bool DateDescending;
        /// <summary>
        /// Computed once, from the count of the collection given to the constructor.
        /// </summary>
        public bool ItemsAny;

        //constructor for resultitemadapeter
        public SavedResultsAdapter(BaseActionBarActivity context, ObservableCollection<SaveableSessionEvent> resultItems)
        {
            Items = resultItems;
            ItemsAny = Items.Count > 0;
            _context = context;

            // Starting at true makes the first OrderByScore call sort ascending. TypeDescending
            // and DateDescending start false, so the first OrderByType or OrderByDate call sorts
            // descending.
            ScoreDescending = true;
        }

        /// <summary>
        /// The id is the row index, so the id of a given item changes after a sort or a removal.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        //saveresults list item
        public override Android.Views.View GetView(int position, Android.Views.View convertView, Android.Views.ViewGroup parent)
        {
            try
            {
                // A new row is inflated on every call and convertView is not used. Because of
                // this, the handlers added below are attached only to this fresh view and do not
                // pile up on a recycled one.
                var view = _context.LayoutInflater.Inflate(Resource.Layout.item_saved_results, null);

                // With no collection the caller gets an empty inflated row instead of an exception
                // from the indexer.
                if (Items == null) return view;

                var item = Items[position];

                Log.Info("SavedResultsAdapter: Finding views by id");
                //type of session
                var sessionTypeTextView = view.FindViewById<TextView>(Resource.Id.item_type_text_view);
                //date of session
                var sessionDateTextView = view.FindViewById<TextView>(Resource.Id.item_date_text_view);
                //scorecolors
                var sessionPoorTextView = view.FindViewById<TextView>(Resource.Id.poor_text_view);
                var sessionFairTextView = view.FindViewById<TextView>(Resource.Id.fair_text_view);
                var sessionGoodTextView = view.FindViewById<TextView>(Resource.Id.good_text_view);
                //remove result image
                var deleteResultImageView = view.FindViewById<ImageView>(Resource.Id.delete_result_image_view);

                var selectedItemClick = view.FindViewById<LinearLayout>(Resource.Id.result_item_linear_layout);
                //when item in savedresults is clicked
                Log.Info("SavedResultsAdapter: Adding resultitem click handler");
                // Each lambda captures the item read for this position, so the event reports the
                // row that was tapped even if the list is sorted later.
                selectedItemClick.Click += (sender, args) =>
                {
                    OnItemClick?.Invoke(this, item);
                };
                //when item in savedresults is long clicked
                Log.Info("SavedResultsAdapter: Adding resultitem long click handler");
                selectedItemClick.LongClick += (sender, args) =>
                {
                    OnLongClick?.Invoke(this, item);
                };
                //when the remove result image is clicked
                Log.Info("SavedResultsAdapter: Adding delete click handler");
                deleteResultImageView.Click += (sender, args) =>
                {
                    OnDeleteFile?.Invoke(this, item);
                };
                //set all the scoring colors to invisible at first
                Log.Info("SavedResultsAdapter: Setting visibility viewtates");
                // All three score views start hidden, and the switch shows at most one of them. A
                // rating outside Good, Fair and Poor leaves the row with no score shown.
                sessionPoorTextView.Visibility = ViewStates.Gone;
                sessionFairTextView.Visibility = ViewStates.Gone;
                sessionGoodTextView.Visibility = ViewStates.Gone;
                Log.Info("SavedResultsAdapter: Setting Item.Scoredetail.TotalScore");
                // For example, a TotalScore of 85 gives the text "85%".
                var sessionScoreText = $"{item.ScoreDetail.TotalScore}%";

                switch (item.ScoreDetail.ScoreRating)
                {
                    //show the corresponding score color
                    case ScoreRating.Good:
                        sessionGoodTextView.Text = sessionScoreText;
                        sessionGoodTextView.Visibility = ViewStates.Visible;
                        break;
                    case ScoreRating.Fair:
                        sessionFairTextView.Text = sessionScoreText;
                        sessionFairTextView.Visibility = ViewStates.Visible;
                        break;
                    case ScoreRating.Poor:
                        sessionPoorTextView.Text = sessionScoreText;
                        sessionPoorTextView.Visibility = ViewStates.Visible;
                        break;
                }

                Log.Info("SavedResultsAdapter: Setting type and date text");
                sessionTypeTextView.Text = GetSessionTypeString(item.Type);
                // Four-digit year, then two-digit month and two-digit day, separated by dots.
                sessionDateTextView.Text = item.Date.ToString("yyyy.MM.dd");

                return view;
            }
            catch (Exception ex)
            {
                // Any failure while building the row is reported to the user and logged. The
                // method then falls through and returns an empty View, so the list still receives
                // a view for this position.
                ErrorHandling.ShowErrorMessageAndLog("There was a problem getting the view", ex, _context, "AT6121");
            }

            return new View(_context);
        }

        /// <summary>
        /// Srp maps to one string resource. Every other SessionType value maps to the second
        /// resource.
        /// </summary>
        private string GetSessionTypeString(SessionType type)
        {
            return _context.Resources.GetString(type == SessionType.Srp
                    ? Resource.String.sudden_respons_situation
                    : Resource.String.normal_compression_without_response);
        }

        /// <summary>
        /// Sorts by ScoreDetail.TotalScore in the direction opposite to the last call, then
        /// triggers a redraw. OrderBy is a stable sort, so items with equal scores keep their
        /// current relative order.
        /// </summary>
        public void OrderByScore()
        {

            if (ScoreDescending)
            {
                ScoreDescending = false;
                // A new ObservableCollection is built from the sorted sequence. Observers of the
                // previous collection see no change.
                Items = new ObservableCollection<SaveableSessionEvent>(
                    Items.OrderBy(x => x.ScoreDetail.TotalScore));
            }
            else
            {
                ScoreDescending = true;
                Items = new ObservableCollection<SaveableSessionEvent>(
                    Items.OrderByDescending(x => x.ScoreDetail.TotalScore));
            }
            NotifyDataSetChanged();
        }

        /// <summary>
        /// Uses the same toggle pattern as OrderByScore, applied to the Type value.
        /// </summary>
        public void OrderByType()
        {
            if (TypeDescending)
            {
                TypeDescending = false;
                Items = new ObservableCollection<SaveableSessionEvent>(
                    Items.OrderBy(x => x.Type));
            }
            else
            {
                TypeDescending = true;
                Items = new ObservableCollection<SaveableSessionEvent>(
                    Items.OrderByDescending(x => x.Type));
            }
            NotifyDataSetChanged();
        }

        /// <summary>
        /// Uses the same toggle pattern as OrderByScore, applied to Date.
        /// </summary>
        public void OrderByDate()
        {
            if (DateDescending)
            {
                DateDescending = false;
                Items = new ObservableCollection<SaveableSessionEvent>(
                    Items.OrderBy(x => x.Date));
            }
            else
            {
                DateDescending = true;
                Items = new ObservableCollection<SaveableSessionEvent>(
                    Items.OrderByDescending(x => x.Date));
            }
            NotifyDataSetChanged();
        }

        //amount of items in list
        public override int Count => Items.Count;

        //item value from position, position in list
        public override SaveableSessionEvent this[int position] => Items[position];

        //removes item from intern list
        public void RemoveItem(SaveableSessionEvent score)
        {
            // Removes the item from the collection Items currently points to, which may be a
            // sorted copy, and then redraws the list.
            Items.Remove(score);

            NotifyDataSetChanged();
        }
    }
}
