/*
 * Turns a string-array resource of cycle counts into labelled drop-down entries and hands them to
 * an Android adapter view by position. The constructor fills Items from resources before any view
 * is asked for. Each row shows only the entry's Text. GetPosition maps a stored cycle value back
 * to its index so a caller can preselect that entry.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using SELDETO.PCL.Models;
using BaseAdapter = Android.Widget.BaseAdapter;
using Activity = Android.App.Activity;
using Android.Widget;
using Android.Views;
using Android.OS;

namespace SELDETO.Droid.Adapters
{
    public class DropDownAdapter : BaseAdapter<DropDownItem>
    {
        private readonly Activity _context;
        public ObservableCollection<DropDownItem> Items;
        public DropDownItem SelectedItem { get; set; }

        public DropDownAdapter(Activity context)
        {
            Items = new ObservableCollection<DropDownItem>();
            // InitializeItems reads resources through its parameter rather than _context, so it
            // works even though the field is assigned on the next line.
            InitializeItems(context);
            _context = context;
        }

        //this is the number of possible cycle settings
        private void InitializeItems(Activity context)
        {
            var currentCycleList = context.Resources.GetStringArray(Resource.Array.number_of_cycles);
            foreach (var curCycle in currentCycleList)
            {
                // Every array entry must be an integer string, since Convert.ToInt32 throws
                // FormatException otherwise; for example "0" is labelled as the dash string plus
                // the cycles text, while "5" becomes "5 " plus the cycles text.
                var convertedCycle = Convert.ToInt32(curCycle);
                var cycleString = convertedCycle.Equals(0) ?
                    $"{context.Resources.GetString(Resource.String.dash)} {context.Resources.GetString(Resource.String.cycles)}" :
                    $"{(int) convertedCycle} {context.Resources.GetString(Resource.String.cycles)}";

                Items.Add(new DropDownItem
                {
                    Value = convertedCycle,
                    Text = cycleString
                });
            }
        }


        public override long GetItemId(int position)
        {
            // The row index doubles as the item id.
            return position;
        }

        //getting dropdown cycle option list items
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = _context.LayoutInflater.Inflate(Resource.Layout.item_dropdown_cycles, null);
            var item = Items[position];
            var cycleTextView = view.FindViewById<TextView>(Resource.Id.cycle_text);
            //get the cycle text
            cycleTextView.Text = item.Text;

            return view;
        }

        public override int Count => Items.Count;

        public override DropDownItem this[int position] => Items[position];

        //get the nearest cycles
        public int GetPosition(int length)
        {
            // Needs an exact Value match: First throws InvalidOperationException when no entry
            // equals length, so the value must be one from the resource array.
            return Items.IndexOf(Items.First(x => x.Value == length));
        }

        public override void NotifyDataSetChanged()
        {
            base.NotifyDataSetChanged();
        }
    }
}
