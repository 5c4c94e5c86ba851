/*
 * Fills the drawer menu. Each row shows a font icon and text, drawn in the selected color for the
 * selected position, in gray otherwise, and with light-gray text when disabled. Tapping an enabled
 * row records its position, redraws the list and raises SelectedItem with the item's Value. This
 * happens only if there is a subscriber. SetSelectedItem moves the highlight from code without
 * raising the event.
 */
using System.Collections.ObjectModel;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Color = Android.Graphics.Color;

namespace SELDETO.Droid.Multimanikin.Resources.Adapters
{
    public class MenuAdapter : BaseAdapter<Zalrevel.PCL.Common.Models.MenuItem>
    {
        /// <summary>
        /// Public and held by reference; Count and the indexer read it directly, so changes show
        /// after a redraw.
        /// </summary>
        public ObservableCollection<Zalrevel.PCL.Common.Models.MenuItem> Items;
        private readonly Activity _context;

        static readonly Color SelectedColor = new Color(66, 150, 180);
        static readonly Color NotSelectedColor = new Color(115, 115, 115);
        static readonly Color DisabledColor = new Color(188, 188, 188);

        /// <summary>
        /// Null until a row is chosen, so at first every row is drawn unselected.
        /// </summary>
        int? _selectedItem;       

        public event SelectedItem SelectedItem;


        public MenuAdapter(Activity context, ObservableCollection<Zalrevel.PCL.Common.Models.MenuItem> menuItems)
        {
            Items = menuItems;
            _context = context;
        }


        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = Items[position];

            var view = _context.LayoutInflater.Inflate(Resource.Layout.menu_list_item, null);
            var textLayout = view.FindViewById<LinearLayout>(Resource.Id.menuTextLayout);
            var textIcon = view.FindViewById<TextView>(Resource.Id.textIcon);
            var menuText = view.FindViewById<TextView>(Resource.Id.menuText);
            menuText.Text = item.Text;        

            // Comparing an int with a null int? gives false, so no row is highlighted before a
            // selection.
            var color = (position == _selectedItem) ? SelectedColor : NotSelectedColor;
            menuText.SetTextColor(color);
            textIcon.SetTextColor(color);

            // Loads the icon typeface from the app assets on every call, using the item's font
            // path.
            textIcon.Typeface = Typeface.CreateFromAsset(_context.Assets,
            item.FontIcon.Font.FontPath);
            textIcon.Text = item.FontIcon.Symbol.ToString();

            textLayout.Enabled = item.Enabled;
            // Disabled rows get light-gray text and no click handler, while the icon keeps its
            // selected or unselected color.
            if (textLayout.Enabled == false)
            {                
                menuText.SetTextColor(DisabledColor); // and set corresponding color
                menuText.Enabled = false;                
            }      
            else
            {
                textLayout.Click += (sender, args) =>
                    {
                        // With no subscriber, a tap does nothing and the highlight does not move.
                        if (SelectedItem != null)
                        {
                            _selectedItem = position;
                            // The list is redrawn with the new highlight before subscribers run.
                            NotifyDataSetChanged();
                            SelectedItem?.Invoke(this, item.Value);
                        }
                    };
            }

            return view;
        }

        /// <summary>
        /// Changes only the highlight and redraws; SelectedItem is not raised.
        /// </summary>
        public void SetSelectedItem(int position)
        {
            _selectedItem = position;
            NotifyDataSetChanged();
        }


        public override int Count
        {
            get { return Items.Count; }
        }

        public override Zalrevel.PCL.Common.Models.MenuItem this[int position]
        {
            get { return Items[position]; }
        }
    }
}
