/*
 * Lists devices for an info screen, one freshly inflated row per item. Each row shows the device
 * name and a line with the localized sensor-software label and the firmware version. The upgrade
 * image is hidden on every row.
 */
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using SELDETO.PCL;
using SELDETO.Droid.Common;
using System;

namespace SELDETO.Droid.Multimanikin.Resources.Adapters
{
    class InfoManikinAdapter : BaseAdapter<DeviceCollection>
    {
        private List<DeviceCollection> _deviceCollection;
        private readonly Activity _context;

        public bool LinkifyContent { get; set; }

        public event EventHandler<DeviceCollection> UpgradeImageClick = delegate { };


        /// <summary>
        /// Keeps the caller's list by reference, so changes to it show after the list view
        /// refreshes.
        /// </summary>
        public InfoManikinAdapter(Activity context, List<DeviceCollection> deviceCollection) 
        {
            _deviceCollection = deviceCollection;
            _context = context;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = _deviceCollection[position];
            // A new row is inflated on each call with no parent, and convertView is not reused.
            var view = _context.LayoutInflater.Inflate(Resource.Layout.info_manikin_item, null);
            var manikinname = view.FindViewById<TextView>(Resource.Id.infoManikinName);
            manikinname.Text = item.DeviceName;

            var version = view.FindViewById<TextView>(Resource.Id.infoManikinVersion);
            var upgradeImage = view.FindViewById<ImageView>(Resource.Id.infoManikinUpgradeImage);
            // Joins the label and version with one space, for example label, a space, then "1.2".
            version.Text = String.Format("{0} {1}", SELDETOTranslation.AppResources.Localization.SELDETOSensorSW, item.FirmwareVersion);
                // Hidden for every row whatever the firmware version.
                upgradeImage.Visibility = ViewStates.Gone;
            return view;
        }

        public override int Count
        {
            get { return _deviceCollection.Count; }
        }

        public override DeviceCollection this[int position]
        {
            get { return _deviceCollection[position]; }
        }
    }
}
