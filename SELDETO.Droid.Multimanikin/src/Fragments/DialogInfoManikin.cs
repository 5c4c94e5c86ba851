/*
 * Lists the connected manikins in a themed dialog and passes upgrade taps from each row on to this
 * dialog's listeners. The activity-based constructor first renames every connected device whose
 * name is only a number. It then builds the adapter over a snapshot of those devices, so the list
 * is fixed at construction. OnCreateView later attaches that adapter to the ListView.
 */
using System;
using Zalrevel.Droid.BLE;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using SELDETO.Droid.Common.Fragments;
using Xamarin.Forms.Internals;
using System.Linq;
using SELDETO.Droid.Multimanikin.Resources.Adapters;

namespace SELDETO.Droid.Multimanikin.Fragments
{
    public class DialogInfoManikin : BaseDialogFragment
    {
        ConnectDetailActivity _masterActivity;
        public bool LinkifyContent { get; set; }
        public event EventHandler<DeviceCollection> UpgradeImageClick = delegate { };
        InfoManikinAdapter infoManikinAdapter;
        public DialogInfoManikin() { }
        public DialogInfoManikin(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }
        /// <summary>
        /// Turns a purely numeric name into the device type followed by a two-digit number, so "7"
        /// becomes "&lt;type&gt; 07" and "123" stays "&lt;type&gt; 123". A name that was already
        /// renamed no longer parses, so a second call leaves it unchanged. Any exception is logged,
        /// and the current name is returned.
        /// </summary>
        public string setManinkinName(DeviceCollection dc)
        {
            try
            {
                int strInt = 0;
                string aString = "";
                if (int.TryParse(dc.DeviceName, out strInt))
                {
                    aString = strInt.ToString("00");
                    dc.DeviceName = string.Format("{0} {1}", dc.Device.ManufacturerData.DeviceType.ToString(), aString);
                }
            }
            catch(Exception ex)
            {
                Console.WriteLine(string.Format("Error getting while manipulting the device name. Exception details:{0}",ex));
            }
         
            return dc.DeviceName;
        }
        public DialogInfoManikin(ConnectDetailActivity masterActivity)
        {
            _masterActivity = masterActivity;
            _masterActivity.AndroidApplication.ConnectedDeviceCollections.Values.ForEach(
                x => { x.DeviceName = setManinkinName(x); });
            // ToList copies the values into a new list, so devices that connect after this point
            // do not appear in the dialog.
            infoManikinAdapter = new InfoManikinAdapter(_masterActivity, _masterActivity.AndroidApplication.ConnectedDeviceCollections.Values.ToList());
            infoManikinAdapter.UpgradeImageClick += InfoManikinAdapter_UpgradeImageClick;
        }

        private void InfoManikinAdapter_UpgradeImageClick(object sender, DeviceCollection e)
        {
            // Hands the row's sender and device straight on to this dialog's own subscribers.
            UpgradeImageClick?.Invoke(sender, e);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            //This needs to be created this way to insure the correct theme is used
            var wrapper = new ContextThemeWrapper(Activity, Resource.Style.DetailTheme);
            var lf = inflater.CloneInContext(wrapper);
            var view = lf.Inflate(Resource.Layout.manikin_info, container, false);

            // Applied before the view is returned, so neither the back button nor a touch outside
            // dismisses the dialog when NotCancelable is set.
            if (NotCancelable)
            {
                Dialog.SetCancelable(false);
                Dialog.SetCanceledOnTouchOutside(false);
            }

            // The adapter is attached before the inherited InitializeView runs on the same view.
            InitializeContent(view);
            InitializeView(view, false);

            return view;
        }
        void InitializeContent(View view)
        {
            var job = view.FindViewById<ListView>(Resource.Id.LvManikinInfo);
            job.Adapter = infoManikinAdapter;
        }
    }
}
