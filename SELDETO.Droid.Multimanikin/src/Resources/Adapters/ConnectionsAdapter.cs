/*
 * Backs a list view of connected devices; each row shows the device name, a low-battery icon, a
 * remove or exchange icon and an edit-number icon. Tapping remove raises
 * DeviceShouldBeDisconnected and leaves the removal to subscribers. Tapping edit opens a numbering
 * dialog through the host activity; on OK the new name is written into both the DeviceCollection
 * and its manufacturer data, the row text is refreshed and DeviceNumberEdit is raised. AddItem and
 * RemoveDevice check membership under a lock, then post the list change to the UI thread, lock
 * again and call NotifyDataSetChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Java.Lang;
using SELDETO.Droid.Common;
using SELDETO.Droid.Multimanikin.Fragments;
using Exception = System.Exception;
using System.Text.RegularExpressions;
using Zalrevel.PCL.Common.Helpers;
using SELDETO.Droid.Helpers;

namespace SELDETO.Droid.Multimanikin.Resources.Adapters
{    
    public class ConnectedManikinAdapter : BaseAdapter<DeviceCollection>
    {
        private LayoutInflater _inflater;
        private ConnectDetailActivity _masterActivity;     
        private List<DeviceCollection> _deviceCollection;   
        public bool ItemsAny;
        /// <summary>
        /// Set when the edit dialog opens and cleared by either dialog button or a failure, so
        /// repeated taps on the edit icon are ignored while a dialog is up.
        /// </summary>
        private bool _busy;

        /// <summary>
        /// Both events start with an empty handler, so they always have at least one subscriber.
        /// </summary>
        public event EventHandler<DeviceCollection> DeviceShouldBeDisconnected = delegate {};
        public event EventHandler<DeviceCollection> DeviceNumberEdit = delegate {};

        /// <summary>
        /// The list is kept by reference; AddItem and RemoveDevice change that same list, so the
        /// caller shares it.
        /// </summary>
        public ConnectedManikinAdapter(List<DeviceCollection> deviceCollection, ConnectDetailActivity masterActivity)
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
        /// The row position doubles as the id, so ids shift when items are inserted at the top or
        /// removed.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Inflates a new row on every call instead of reusing convertView, fills the holder and
        /// attaches the remove and edit handlers for this row's device. If any step throws, the
        /// recycled convertView is returned unchanged.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            try
            {
            var currentDeviceT = _deviceCollection[position];
            view = _inflater.Inflate(Resource.Layout.list_item_device, parent, false);
            // A freshly inflated view usually carries no holder in its Tag, so a new holder is
            // normally built below.
            var holder = view?.Tag as ConnectionsAdapterViewHolder;

            if (view != null)
                if (holder == null)
                {
                    holder = new ConnectionsAdapterViewHolder
                    {
                        connectedManikinImage = view.FindViewById<ImageView>(Resource.Id.deviceImage),
                        deviceName = view.FindViewById<TextView>(Resource.Id.deviceName),
                        LowBatteryImage = view.FindViewById<ImageView>(Resource.Id.lowBattery),
                        EditManikinImage = view.FindViewById<ImageView>(Resource.Id.editManikinNumber),
                        RemoveManikinImage = view.FindViewById<ImageView>(Resource.Id.removeManikin)
                    };

                    view.Tag = holder;
                }

            // Only switches the low-battery icon on; when the flag is false the layout's default
            // applies.
            if (currentDeviceT.LowBattery)
            {
                holder.LowBatteryImage.Visibility = ViewStates.Visible;
            }

            // Locked devices show the exchange icon on the remove button and hide the edit icon,
            // so their number cannot be edited from this row.
            if (currentDeviceT.ConnectionState == Theme.ConnectionState.LOCKED)
            {
                holder.RemoveManikinImage.SetImageBitmap(
                BitmapHelper.DecodeResource(_masterActivity.Resources,
                 Resource.Drawable.exchange_device));
                holder.EditManikinImage.Visibility = ViewStates.Gone;
            }
                holder.deviceName.Text = currentDeviceT.Device.DisplayName;
                // Disconnect manikin
                holder.RemoveManikinImage.Click += (sender, args) =>
                {                   
                     // The adapter does not drop the row here; a subscriber decides, for example
                     // by calling RemoveDevice.
                     DeviceShouldBeDisconnected?.Invoke(this, currentDeviceT);                  
                };
                //Edit manikin number
                holder.EditManikinImage.Click += (sender, args) =>
                {
                    try
                    {
                        if (_busy) return;
                        _busy = true;
                        int name;
                        // The dialog's starting value comes from the current name, for example
                        // "07" parses to 7. A name that does not parse, such as "A3", starts the
                        // dialog at 0.
                        if(!int.TryParse(currentDeviceT.Device.ManufacturerData.DeviceName, out name))
                        {
                             name = 0;
                        }

                        var dialog = new DialogNumberManikin(name, currentDeviceT)
                        {
                            ShowLeftButton = true,
                            ShowMiddleButton = false,
                            ShowRightButton = true,
                            LeftButtonText = SELDETOTranslation.AppResources.Localization.DoThisLater,
                            MiddleButtonText = "",
                            RightButtonText = SELDETOTranslation.AppResources.Localization.Ok,
                            IsStatement = false,
                            ShowHeader = true,
                            HeaderText = SELDETOTranslation.AppResources.Localization.NumberManikin
                        };

                        // OK handler: Resusci devices take the name text from the dialog, while
                        // other devices take the number. The same value goes to the
                        // DeviceCollection and to its manufacturer data, and the row text is then
                        // reread from DisplayName before listeners are told.
                        dialog.RightButtonClick += (senderBtn, retry) =>
                            {
                                if (currentDeviceT.Device.ManufacturerData.IsResusciManikin)
                                {
                                    currentDeviceT.DeviceName = dialog.GetResusciManikinName();
                                    currentDeviceT.Device.ManufacturerData.DeviceName = currentDeviceT.DeviceName;
                                    holder.deviceName.Text = currentDeviceT.Device.DisplayName;
                                    DeviceNumberEdit?.Invoke(this, currentDeviceT);
                                }
                                else
                                {
                                    var number = dialog.GetNumber();
                                    // "00" pads to at least two digits: 7 becomes "07", 12 stays
                                    // "12" and 123 stays "123".
                                    currentDeviceT.DeviceName = number.ToString("00");
                                    currentDeviceT.Device.ManufacturerData.DeviceName = currentDeviceT.DeviceName;
                                    holder.deviceName.Text = currentDeviceT.Device.DisplayName;
                                    DeviceNumberEdit?.Invoke(this, currentDeviceT);
                                }

                                dialog.ClearCompression();
                                // Re-enables the edit icon and clears the busy flag so the next
                                // tap can open a new dialog.
                                holder.EditManikinImage.Clickable = true;
                                _masterActivity.AndroidApplication.IsEditManikinDialogOpened = false;
                                _busy = false;
                            };

                        // Cancel leaves the name untouched and only resets the dialog and busy
                        // state.
                        dialog.LeftButtonClick += (s, e) =>
                            {
                                dialog.ClearCompression();
                                _masterActivity.AndroidApplication.IsEditManikinDialogOpened = false;
                                _busy = false;
                            };
                        // The host activity shows the dialog; the button handlers above run later,
                        // when the user taps.
                        _masterActivity.ShowNotification(dialog);
                    }
                    catch (Exception ex)
                    {
                        // Clears the busy flag on failure so the edit icon does not keep ignoring
                        // taps.
                        _busy = false;
                        Zalrevel.PCL.Common.Helpers.Log.Error("Edit manikin click", ex, "OL20180852", null);
                    }
                    finally
                    {
                        _masterActivity.AndroidApplication.IsEditManikinDialogOpened = false;
                    }
                };
            }
            catch (Exception)
            {
                // A failure while building the row returns the recycled view as it is, which may
                // be null.
                return convertView;
            }
            return view;
        }

        private bool IsStringOnlyNumber(string name)
        {
            return Regex.IsMatch(@"^[0-9]",name);
        }

        public override DeviceCollection this[int position]
        {
            get { return _deviceCollection[position]; }
        }

        public override int Count
        {
            get { return _deviceCollection.Count; }
        }

        /// <summary>
        /// Checks membership under the lock, then posts the removal to the UI thread. There the
        /// lock is taken again, since other threads may have changed the list in between. Every
        /// entry with a matching ID is removed, and both the list change and NotifyDataSetChanged
        /// run on the UI thread.
        /// </summary>
        public void RemoveDevice(DeviceCollection devcol)
        {
            lock (_deviceLock)
            {
                if (Contains(devcol.ID))
                {
                    _masterActivity.RunOnUiThread(() =>
                    {
                        lock (_deviceLock)
                        {
                            _deviceCollection.RemoveAll(o => o.ID == devcol.ID);
                        }
                        NotifyDataSetChanged();
                    });
                }
            }
        }

        /// <summary>
        /// Guards every read and write of the shared list. Contains takes the lock too, which works
        /// inside AddItem and RemoveDevice because C# lock is reentrant on the same thread.
        /// </summary>
        readonly object _deviceLock = new object();

        /// <summary>
        /// Adds the item only if no entry has the same ID. The ID is checked again on the UI
        /// thread, so two quick calls with the same ID still leave a single entry.
        /// </summary>
        public void AddItem(DeviceCollection item)
        {
            lock (_deviceLock)
            {
                if (!Contains(item.ID))
                {
                    _masterActivity.RunOnUiThread(() =>
                    {
                        lock (_deviceLock)
                        {
                            if (!_deviceCollection.Exists(x => x.ID == item.ID))
                            {
                                // Inserting at index 0 puts the newest device at the top of the
                                // list.
                                _deviceCollection.Insert(0, item);
                                NotifyDataSetChanged();
                            }
                        }
                    });
                }
            }
        }

        public bool Contains(System.Guid deviceId)
        {
            lock (_deviceLock)
            {
                return _deviceCollection.Any(x => x.ID == deviceId);
            }
        }
    }

    /// <summary>
    /// Caches one row's child views in the row's Tag; it derives from Java.Lang.Object because
    /// View.Tag holds a Java object.
    /// </summary>
    class ConnectionsAdapterViewHolder : Java.Lang.Object
    {
        public ImageView connectedManikinImage { get; set; }
         
        public ImageView LowBatteryImage { get; set; }
        public ImageView EditManikinImage { get; set; }
        public ImageView RemoveManikinImage { get; set; }

        public TextView deviceName { get; set; }
        public TextView manikinStateLabel { get; set; }

        public event EventHandler<DeviceCollection> DeviceNeedToRemove = delegate { };
    }
}
