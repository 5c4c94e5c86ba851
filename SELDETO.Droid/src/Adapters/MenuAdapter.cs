/*
 * Draws the navigation drawer's rows from a caller-supplied collection, taking each icon glyph
 * from a font asset and colouring rows as selected, unselected or disabled. The selected index is
 * held in _selectedItem and changes through SetSelectedItem or a tap on an enabled row. Both paths
 * call NotifyDataSetChanged, so every row is rebuilt with its new colour. A tap changes the
 * selection only when something is subscribed to SelectedItem, which then receives the tapped
 * item's Value.
 */
using System.Collections.ObjectModel;
using Android.Views;
using Android.Widget;
using Zalrevel.PCL.Common.Models;
using SELDETO.PCL.Common;
using BaseAdapter = Android.Widget.BaseAdapter;
using Activity = Android.App.Activity;
using Android.Graphics;

namespace SELDETO.Droid.Adapters
{
    public class MenuAdapter : BaseAdapter<MenuItem>
    {
        private readonly Activity _context;
        public ObservableCollection<MenuItem> Items;
        public event SelectedItem SelectedItem;

        // define selected item from the adapter view
        private int? _selectedItem;

        /// <summary>
        /// Fixed RGB text colours for the three row states.
        /// </summary>
        private static readonly Color SelectedColor = new Color(0, 164, 139);
        private static readonly Color NotSelectedColor = new Color(53, 68, 88);
        /// <summary>
        /// Applied to the description text only; a disabled row's icon keeps its selected or
        /// unselected colour.
        /// </summary>
        private static readonly Color DisabledColor = new Color(188, 188, 188);

        public MenuAdapter(Activity context, ObservableCollection<MenuItem> menuItems)
        {
            Items = menuItems;
            _context = context;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        //getting menudrawer items
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = Items[position];
            var view = _context.LayoutInflater.Inflate(Resource.Layout.item_draw_menu, null);
            var linearLayout = view.FindViewById<LinearLayout>(Resource.Id.ll);
            //icons in the menu drawer
            var menuItemTextView = view.FindViewById<TextView>(Resource.Id.iconTextView);
            //text associated with the corresponding icon
            var menuItemDescription = view.FindViewById<TextView>(Resource.Id.descriptionTextView);
            //set the text fields to the text given by the given menu items
            menuItemDescription.Text = item.Text;

            //set the color of the items in the menu drawer based upon whether they are selected or not
            var selectedItemColor = position == _selectedItem;
            // Comparing with a null _selectedItem gives false, so until a selection is made every
            // row uses NotSelectedColor.
            menuItemDescription.SetTextColor(selectedItemColor ? SelectedColor : NotSelectedColor);
            menuItemTextView.SetTextColor(selectedItemColor ? SelectedColor : NotSelectedColor);
            // A typeface is loaded from the item's font asset path each time a row is built.
            menuItemTextView.Typeface = Typeface.CreateFromAsset(_context.Assets, item.FontIcon.Font.FontPath);
            menuItemTextView.Text = item.FontIcon.Symbol.ToString();
            linearLayout.Enabled = item.Enabled;
            // Disabled rows get no click handler, so tapping them never changes the selection.
            if (!linearLayout.Enabled)
            {
                //set disabled icon color
                menuItemDescription.SetTextColor(DisabledColor);
                menuItemDescription.Enabled = false;
            }
            else
            {
                //set the selected menu item 
                linearLayout.Click += (sender, args) =>
                {
                    // Without a subscriber the tap is ignored entirely, and the highlight does not
                    // move either.
                    if (SelectedItem != null)
                    {
                        // The lambda captured position and item when this row was built, so the
                        // tap reports that row.
                        _selectedItem = position;
                        NotifyDataSetChanged();
                        SelectedItem?.Invoke(this, item.Value);
                    }
                };
            }

            return view;
        }

        /// <summary>
        /// Moves the highlight without raising SelectedItem, so no listener is told about the
        /// change.
        /// </summary>
        public void SetSelectedItem(int position)
        {
            _selectedItem = position;
            NotifyDataSetChanged();
        }

        public override int Count => Items.Count;
        public override MenuItem this[int position] => Items[position];
    }
}
