/*
 * Supplies a ListView with one row per string. Each row inflates a fresh notification template,
 * puts the string in its text view and, when LinkifyContent is on, turns every kind of
 * recognizable text into links. Count and the indexer read straight from Items, so Items must not
 * be null, and replacing it changes what later calls return.
 */
using Android.App;
using Android.Text.Util;
using Android.Views;
using Android.Widget;

namespace SELDETO.Droid.Common.Adapters
{
    public class NotificationContentAdapter : BaseAdapter<string>
    {
        public string[] Items { get; set; }

        public bool LinkifyContent { get; set; }

        public NotificationContentAdapter(Activity context, string[] menuItems, bool linkifyContent) : base()
        {
            Items = menuItems;
            _context = context;
            LinkifyContent = linkifyContent;
        }

        /// <summary>
        /// The position doubles as the row id, so an id points at the same string only while Items
        /// is unchanged.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = Items[position];
            // A new row view is inflated on every call rather than reusing convertView.
            var view = _context.LayoutInflater.Inflate(Resource.Layout.NotificationContentTemplate, null);

            var content = view.FindViewById<TextView>(Resource.Id.content_text);
            content.Text = item;

            if (LinkifyContent)
            {
                Linkify.AddLinks(content, MatchOptions.All);
            }

            return view;
        }

        public override int Count
        {
            get { return Items.Length; }
        }

        public override string this[int position]
        {
            get { return Items[position]; }
        }

        private readonly Activity _context;
    }
}
