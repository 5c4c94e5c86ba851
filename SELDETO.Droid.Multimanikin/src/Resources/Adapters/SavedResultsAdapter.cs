/*
 * Binds an ObservableCollection of saved session events to an Android list, drawing one row per
 * event in GetView with a single coloured score box chosen by the score rating. Row taps and long
 * presses are passed on through OnItemClick and OnLongClick, carrying that row's event. Each
 * OrderBy method flips its own direction flag, replaces Items with a newly sorted collection and
 * calls NotifyDataSetChanged so the list redraws. The remove methods change Items in place, so
 * after any sort they act on the sorted copy and not on the collection given to the constructor.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using SELDETO.PCL.Common;
using SELDETO.PCL.Models;
using SELDETO.Droid.Common;
using SELDETO.PCL.Helpers;
using Zalrevel.PCL.Common.Helpers;

namespace SELDETO.Droid.Multimanikin.Resources.Adapters
{
    public class SavedResultsAdapter : BaseAdapter<SaveableSessionEvent>
    {
        /// <summary>
        /// The rows shown by the list; Count and the indexer read it directly, and each sort
        /// assigns a new collection to it.
        /// </summary>
        public ObservableCollection<SaveableSessionEvent> Items;
        private readonly BaseActionBarActivity _context;
        public bool ScoreDescending;
        public bool TypeDescending;
        public bool NameDescending;
        public bool DateDescending;
        /// <summary>
        /// Set once from the starting count; later sorts and removals do not update it.
        /// </summary>
        public bool ItemsAny;
  
        public event EventHandler<SaveableSessionEvent> OnItemClick;
        public event EventHandler<SaveableSessionEvent> OnLongClick;

        /// <summary>
        /// ScoreDescending starts true, so the first OrderByScore call sorts ascending, while the
        /// other three flags start false, so their first call sorts descending.
        /// </summary>
        public SavedResultsAdapter(BaseActionBarActivity context, ObservableCollection<SaveableSessionEvent> resultItems)
        {
            Items = resultItems;
            ItemsAny = Items.Count > 0;
            _context = context;
            ScoreDescending = true;
        }

        /// <summary>
        /// The id is the row position, so an id refers to a different event after a sort or
        /// removal.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Inflates a new row on every call and ignores convertView, so each click handler is
        /// attached to a fresh view and handlers never pile up on a reused row. If any step throws,
        /// the error is shown and logged and an empty View is returned so the list still gets a
        /// row.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            try
            {
                SaveableSessionEvent item;
                var view = _context.LayoutInflater.Inflate(Resource.Layout.result_list_item, null);
                if (Items == null) return view;
                item = Items[position];
                Log.Debug("SavedResultsAdapter: Finding views by id", "GetView");
                var systemNameView = view.FindViewById<TextView>(Resource.Id.resultSystemName);
                var dateView = view.FindViewById<TextView>(Resource.Id.resultDate);
                var deviceNameView = view.FindViewById<TextView>(Resource.Id.resultDeviceName);
                var orangeBoxTextView = view.FindViewById<TextView>(Resource.Id.orangeBoxTextView);
                var greenBoxTextView = view.FindViewById<TextView>(Resource.Id.greenBoxTextView);
                var redBoxTextView = view.FindViewById<TextView>(Resource.Id.redBoxTextView);
                var resultViewItem = view.FindViewById<LinearLayout>(Resource.Id.resultViewItem);

                Log.Debug("SavedResultsAdapter: Adding resultitem click handler", "GetView");
                // The lambda captures the event for this position, so a tap reports the event that
                // was bound when the row was drawn.
                resultViewItem.Click += (sender, args) =>
                {
                    OnItemClick?.Invoke(this, item);
                };

                Log.Debug("SavedResultsAdapter: Adding resultitem long click handler", "GetView");
                resultViewItem.LongClick += (sender, args) =>
                {
                    OnLongClick?.Invoke(this, item);                                            
                };

                Log.Debug("SavedResultsAdapter: Setting visibility viewtates", "GetView");
                // All three boxes are hidden first and at most one is shown again; a rating
                // outside Low, Medium and High leaves the row with no score box.
                orangeBoxTextView.Visibility = ViewStates.Gone;
                greenBoxTextView.Visibility = ViewStates.Gone;
                redBoxTextView.Visibility = ViewStates.Gone;
                Log.Debug("SavedResultsAdapter: Setting Item.Scoredetail.TotalScore", "GetView");
                // For example, a TotalScore of 85 gives the text "85%".
                var totalScore = item.ScoreDetail.TotalScore +"%";
                switch (item.ScoreDetail.ScoreRating)
                {
                    case ScoreRating.Low:
                        redBoxTextView.Text = totalScore;
                        redBoxTextView.Visibility = ViewStates.Visible;
                        break;
                    case ScoreRating.High:
                        greenBoxTextView.Text = totalScore;
                        greenBoxTextView.Visibility = ViewStates.Visible;
                        break;
                    case ScoreRating.Medium:
                        orangeBoxTextView.Text = totalScore;
                        orangeBoxTextView.Visibility = ViewStates.Visible;
                        break;
                }

                Log.Debug("SavedResultsAdapter: Setting type and date text", "GetView");
                systemNameView.Text = GetSessionTypeString(item.Type);
                // Four-digit year, month, day, then 24-hour hours and minutes.
                dateView.Text = item.Date.ToString("yyyy.MM.dd HH:mm");
                deviceNameView.Text = item.RescuerOrManikinName;               
                return view;
            }
            catch (Exception ex)
            {                
                ErrorHandling.ShowErrorMessageAndLog("There was a problem getting the view", ex, _context, "AT6121");               
            }
            return new View(_context);
        }

        /// <summary>
        /// Maps a session type to its row label; the localized compressions-only text is the one
        /// entry taken from resources, and any type not listed shows "CPR".
        /// </summary>
        private string GetSessionTypeString(SessionType type)
        {
            var linkText = String.Empty;
            switch (type)
            {
                case SessionType.CompressionsOnly:
                    linkText = SELDETOTranslation.AppResources.Localization.CompOnly;
                    break;
                case SessionType.FifteenTwo:
                    linkText = "15:2";
                    break;
                case SessionType.ThirtyTwo:
                    linkText = "30:2";
                    break;
                default:
                    linkText = "CPR";
                    break;
            }

            return linkText;
        }

        /// <summary>
        /// Toggle: when the flag is false the list is sorted highest score first and the flag set
        /// true, otherwise it is sorted lowest first and the flag cleared. OrderBy is stable, so
        /// equal scores keep their current relative order.
        /// </summary>
        public void OrderByScore()
        {
            if (ScoreDescending == false)
            {
                ScoreDescending = true;
                Items = new ObservableCollection<SaveableSessionEvent>(Items.OrderByDescending(x => x.ScoreDetail.TotalScore));
            }
            else
            {
                ScoreDescending = false;
                Items = new ObservableCollection<SaveableSessionEvent>(Items.OrderBy(x => x.ScoreDetail.TotalScore));
            }

            NotifyDataSetChanged();
        }

        /// <summary>
        /// Same toggle as OrderByScore, sorting on the enum order of the session type.
        /// </summary>
        public void OrderByType()
        {
            if (TypeDescending == false)
            {
                TypeDescending = true;
                Items = new ObservableCollection<SaveableSessionEvent>(Items.OrderByDescending(x => x.Type));
            }
            else
            {
                TypeDescending = false;
                Items = new ObservableCollection<SaveableSessionEvent>(Items.OrderBy(x => x.Type));
            }

            NotifyDataSetChanged();
        }

        /// <summary>
        /// Same toggle, sorting by rescuer or manikin name with the default string comparer.
        /// </summary>
        public void OrderByName()
        {
            if (NameDescending == false)
            {
                NameDescending = true;
                Items = new ObservableCollection<SaveableSessionEvent>(Items.OrderByDescending(x => x.RescuerOrManikinName));
            }
            else
            {
                NameDescending = false;
                Items = new ObservableCollection<SaveableSessionEvent>(Items.OrderBy(x => x.RescuerOrManikinName));
            }

            NotifyDataSetChanged();
        }

        /// <summary>
        /// Same toggle, sorting by session date.
        /// </summary>
        public void OrderByDate()
        {
            if (DateDescending == false)
            {
                DateDescending = true;
                Items = new ObservableCollection<SaveableSessionEvent>(Items.OrderByDescending(x => x.Date));
            }
            else
            {
                DateDescending = false;
                Items = new ObservableCollection<SaveableSessionEvent>(Items.OrderBy(x => x.Date));
            }

            NotifyDataSetChanged();
        }

        public override int Count
        {
            get { return Items.Count; }
        }

        public override SaveableSessionEvent this[int position]
        {
            get { return Items[position]; }
        }

        /// <summary>
        /// The argument is copied to a list first so the loop still works when the caller passes
        /// Items itself, since removing from a collection while enumerating it throws. Events not
        /// found in Items are skipped by Remove, and only the first equal entry is removed for
        /// each.
        /// </summary>
        public void RemoveAllItem(ObservableCollection<SaveableSessionEvent> resultItems)
        {
            var sesTh = resultItems.ToList();
            foreach (var d in sesTh)
            {
                Items.Remove(d);
            }
            NotifyDataSetChanged();
        }

        /// <summary>
        /// Removes the first matching event, does nothing if it is absent, and redraws the list
        /// either way.
        /// </summary>
        public void RemoveItem(SaveableSessionEvent score)
        {
            Items.Remove(score);
            NotifyDataSetChanged();
        }
    }
}
