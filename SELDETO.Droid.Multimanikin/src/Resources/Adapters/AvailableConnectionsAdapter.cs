/*
 * Feeds a list view with the devices available for connection, drawing one row per entry with its
 * name and a low-battery icon. The device list is shared with the caller and guarded by a lock
 * object. Add and RemoveItem can be called from any thread: each posts its change to the
 * activity's UI thread, where the list is edited under the lock before the view is told to redraw.
 * GetView builds each row once and reuses it through a holder kept in the row's tag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Zalrevel.Droid.BLE;
using Math = Java.Lang.Math;
using Debug = System.Diagnostics.Debug;


namespace SELDETO.Droid.Multimanikin.Resources.Adapters
{
    public class AvailableConnectionsAdapter: BaseAdapter<DeviceCollection>
    {
        private LayoutInflater _inflater;
        private ConnectDetailActivity _masterActivity;
        private List<DeviceCollection> _deviceCollection;
        /// <summary>
        /// Guards every read and write of the device list that this adapter makes.
        /// </summary>
        private object _deviceLock = new object();

        /// <summary>
        /// The list is kept by reference, so changes the caller makes to it are seen by Count and
        /// GetView too.
        /// </summary>
        public AvailableConnectionsAdapter(List<DeviceCollection> deviceCollection, ConnectDetailActivity masterActivity)
        {
            _inflater = LayoutInflater.FromContext(masterActivity);
            _masterActivity = masterActivity;
            _deviceCollection = deviceCollection;
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return _deviceCollection[position];
        }

        /// <summary>
        /// A row's position serves as its id, so ids shift when an earlier device is removed.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            DeviceCollection currentItem = null;
            AvailableConnectionsAdapterViewHolder holder = null;
            
            View view = convertView; // re-use an existing view, if one is available
            try
            {
                // Get the item for the selected position
                currentItem = _deviceCollection[position];
                // With no recycled row, inflate the layout and cache its child views in a holder
                // on the row's tag, so later reuses skip FindViewById.
                if (view == null) // otherwise create a new one
                {
                    view = _inflater.Inflate(Resource.Layout.item_device_available, parent, false);
                    holder = new AvailableConnectionsAdapterViewHolder();
                    holder.NotConnectedManikinImage = view.FindViewById<ImageView>(Resource.Id.NotConnectedManikinImage);
                    holder.deviceName = view.FindViewById<TextView>(Resource.Id.deviceName);
                    holder.LowBatteryImageA = view.FindViewById<ImageView>(Resource.Id.LowBatteryImage);
                    view.Tag = holder;
                }
                else
                {
                    holder = view.Tag as AvailableConnectionsAdapterViewHolder;
                }

                // A null entry leaves a recycled row showing its previous device.
                if (currentItem != null)
                {
                    holder.deviceName.Text = currentItem.DeviceName;
                    if (currentItem.LowBattery)
                    {
                        holder.LowBatteryImageA.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        holder.LowBatteryImageA.Visibility = ViewStates.Gone;
                    }
                }
            }
            catch (System.Exception)
            {
                // On any failure, such as a position past the end after a removal, the recycled
                // row is returned unchanged.
                return convertView;
            }
            return view; //finally return the view

        }

        public override DeviceCollection this[int position]
        {
            get { return _deviceCollection[position]; }
        }

        public override int Count
        {
            get { return _deviceCollection.Count; }
        }

        internal void RemoveItem(Guid guid)
        {
            // An unknown id posts nothing; RemoveAll drops every entry with that id, so duplicates
            // go together.
            if (Contains(guid))
            {
                lock (_deviceLock)
                {
                    _masterActivity.RunOnUiThread(() =>
                    {
                        lock (_deviceLock) _deviceCollection.RemoveAll(x => x.ID == guid);
                        NotifyDataSetChanged();
                    });
                }
            }
        }

        public bool Contains(Guid deviceId, string deviceName = null)
        {
            lock (_deviceLock)
            {
                return _deviceCollection.Any(x => x.ID == deviceId);
            }
        }

        /// <summary>
        /// There is no duplicate check, so adding a device that is already listed gives it a second
        /// row.
        /// </summary>
        public void Add(DeviceCollection device)
        {
            lock (_deviceLock)
            {
                _masterActivity.RunOnUiThread(() =>
                {
                    lock (_deviceLock) _deviceCollection.Add(device);
                    NotifyDataSetChanged();                    
                });
            }
        }
    }

    /// <summary>
    /// Holds one row's child views; it derives from Java.Lang.Object so that it can be stored in
    /// View.Tag.
    /// </summary>
    class AvailableConnectionsAdapterViewHolder : Java.Lang.Object
    {
        public ImageView NotConnectedManikinImage { get; set; }
        public TextView deviceName { get; set; }
        public ImageView LowBatteryImageA { get; set; }
    }
}
