/*
 * Adapter that shows the connected devices as manikin cards in a recycler view. The constructor
 * works out a cell size from the given area and the device count, and OnCreateViewHolder applies
 * that size to each card it inflates. OnBindViewHolder builds a DeviceCell on every bind, passes
 * its session start and end events on through the adapter's events, and adds it to the
 * application's DeviceCells list when no stored cell matches its device ID. A card click looks up
 * DeviceCells at the clicked position and raises CellSelected.
 */
using Android.Runtime;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Zalrevel.PCL.Bluetooth.BLE;
using SELDETO.Droid.Multimanikin.Helpers;
using SELDETO.PCL.Common;
using SELDETOTranslation;
using System.Collections.Generic;
using System;
using Zalrevel.PCL.Common.Helpers;
using System.Linq;
using Android.Widget;

namespace SELDETO.Droid.Multimanikin.Fragments
{
    public class MultimanikinAdapter : RecyclerView.Adapter
    {
        public List<DeviceCollection> _mDevice;

        private RecyclerView _rv;

        private BaseActionBarActivity _mainActivity;
        private AnimationHelper _animationHelper;

        private float _splitHeight;
        private float _splitWidth;

        /// <summary>
        /// Each event starts with an empty handler, so raising it never meets a null delegate.
        /// </summary>
        public event EventHandler<DeviceCell> SessionEnded = (a, b) => { };
        public event EventHandler<DeviceCell> SessionStarted = (a, b) => { };
        public event EventHandler<DeviceCell> CellSelected = (a, b) => { };
        /// <summary>
        /// By default the area is split into two columns and three rows, e.g. 1000×1500 gives
        /// 500×500 cells. One device gets full width and two thirds of the height (1000×1000), and
        /// two devices get full width and half the height (1000×750). The count is read only here,
        /// so adding devices later does not resize the cells.
        /// </summary>
        public MultimanikinAdapter(List<DeviceCollection> mDevice, RecyclerView rv, BaseActionBarActivity mainActivity, float width = 0, float height = 0)
        {
            _mainActivity = mainActivity;
            _mDevice = mDevice;
            _rv = rv;
            _animationHelper = new AnimationHelper(mainActivity);

            _splitWidth = width / 2;
            _splitHeight = height / 3;

            int countDevice = _mDevice.Count;

            if (countDevice == 1)
            {
                _splitWidth = width;
                _splitHeight = (2 * height) / 3;
            }
            else if (countDevice == 2)
            {
                _splitWidth = width;
                _splitHeight = height  / 2;
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.multidevice_item, parent, false);

            // Rounding and then parsing the string turns the float size into an int, e.g. 333.33
            // becomes 333.
            var layoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent)
            {
                Height = int.Parse(Math.Round(_splitHeight).ToString()),
                Width = int.Parse(Math.Round(_splitWidth).ToString())
            };

            RecyclerView.ViewHolder viewHolder = new DeviceViewHolder(view, OnClick);
            viewHolder.ItemView.LayoutParameters = layoutParams;

            return viewHolder;
        }

        /// <summary>
        /// The layout position is used directly as an index into DeviceCells. The count check only
        /// prevents raising the event for an empty list.
        /// </summary>
        void OnClick(int dev)
        {
            if (_mainActivity.AndroidApplication.DeviceCells.Count > 0)
            {
                CellSelected?.Invoke(this, _mainActivity.AndroidApplication.DeviceCells[dev]);
            }
        }

        /// <summary>
        /// A purely numeric name becomes the device type plus a two-digit number, e.g. "5" on a
        /// MegaCode becomes "MegaCode 05". Other names are left unchanged. The same object is
        /// changed and returned.
        /// </summary>
        public DeviceCollection setManinkinName(DeviceCollection dc)
        {
            try
            {
                int maninkinNumber = 0;
                string dvNumber;

                if (int.TryParse(dc.DeviceName, out maninkinNumber))
                {
                    dvNumber = maninkinNumber.ToString("00");

                    dc.DeviceName = string.Format("{0} {1}", dc.Device.ManufacturerData.DeviceType.ToString(), dvNumber);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine($"Error getting while manipulting the device name. Exception details:{e}");
            }
            return dc;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            DeviceViewHolder viewHolder = holder as DeviceViewHolder;
            DeviceCollection devColl = _mDevice[position];

            var numberToDisplay = _mDevice[position].DeviceName;
            // setManinkinName runs twice here on the same object. The second call sees a name such
            // as "MegaCode 05" that no longer parses as a number, so it leaves it unchanged.
            var cell = new DeviceCell(viewHolder, _mainActivity, _animationHelper, setManinkinName(devColl));

            cell.ShowLiveCompressionView(setManinkinName(devColl), false);

            Zalrevel.PCL.Common.Helpers.Log.Info
            (
                "MultimanikinAdapter",
                new Dictionary<string, string>
                {
                    {"indexPath",position.ToString() }
                },
                nameof(OnBindViewHolder)
            );

            // The adapter's own subscribers are attached to the cell, so they receive its session
            // start and end events.
            cell.SessionEnded -= SessionEnded;
            cell.SessionEnded += SessionEnded;
            cell.SessionStarted -= SessionStarted;
            cell.SessionStarted += SessionStarted;
            cell.deviceCollection = devColl;
            // Checks whether DeviceCells already holds a cell for this device, matched by ID. If
            // it does, the new cell is used for display only and is not stored.
            var existingCell = _mainActivity.AndroidApplication.DeviceCells.Where(x => x.deviceCollection.ID.Equals(cell.deviceCollection.Device.ID)).Any();

            if (!existingCell)
            {
                // A newly registered cell starts as waiting to start, with its session view marked
                // active.
                cell.SessionStatus = IndividualSessionStatus.WaitingToStart;
                cell.SessionViewIsActive = true;
                _mainActivity.AndroidApplication.DeviceCells.Add(cell);
            }
        }

        /// <summary>
        /// The number of cards equals the number of devices in the list passed to the constructor.
        /// </summary>
        public override int ItemCount
        {
            get { return _mDevice.Count; }
        }
    }
}
