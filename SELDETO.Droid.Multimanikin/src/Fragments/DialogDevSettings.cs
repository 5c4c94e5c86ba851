/*
 * Shows a developer dialog with two single-line text boxes prefilled from the integer pair given
 * at construction, and raises DeveloperSaved when the save button is tapped. The values are stored
 * as text in the constructor and copied into the inflated boxes by InitializeContent. Whoever
 * handles the event reads them back through the public LowestDb and LowestMm fields.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Android.Graphics;

namespace SELDETO.Droid.Multimanikin.Fragments
{
    public class DialogDevSettings : DialogFragment
    {
        Button _buttonSave;
        public EditText LowestMm;
        public EditText LowestDb;
        public event DeveloperSaved DeveloperSaved;
        string _lowestDb;
        string _lowestMm;
        public DialogDevSettings() { }
        public DialogDevSettings(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }
        /// <summary>
        /// Formats both thresholds as plain decimal text now, because the views do not exist until
        /// OnCreateView; for example 45 becomes "45".
        /// </summary>
        public DialogDevSettings(int lowestDbBeforeConnect, int lowestMmBeforeRelease)
        {
            _lowestDb = string.Format("{0}", lowestDbBeforeConnect);
            _lowestMm = string.Format("{0}", lowestMmBeforeRelease);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            //This needs to be created this way to insure the correct theme is used
            var wrapper = new ContextThemeWrapper(Activity, Resource.Style.DetailTheme);
            var lf = inflater.CloneInContext(wrapper);
            var view = lf.Inflate(Resource.Layout.developer_settings, container, false);

            InitializeContent(view);
            return view;
        }
        void InitializeContent(View view)
        {
            LowestDb = view.FindViewById<EditText>(Resource.Id.lowestDbBeforeConnect);
            LowestMm = view.FindViewById<EditText>(Resource.Id.lowestMmBeforeRelease);
            _buttonSave = view.FindViewById<Button>(Resource.Id.btnSaveDev);
            LowestDb.SetBackgroundColor(Color.Azure);
            LowestMm.SetBackgroundColor(Color.Azure);
            LowestDb.SetMaxLines(1);
            LowestMm.SetMaxLines(1);
            // Both boxes get the same fixed width of 250 pixels and an azure background, so the
            // two values line up.
            LowestDb.SetWidth(250);
            LowestMm.SetWidth(250);
            LowestDb.Text = _lowestDb;
            LowestMm.Text = _lowestMm;
            // The dialog passes itself as both sender and argument, so a handler reads the edited
            // text from LowestDb and LowestMm. Nothing is parsed or checked here, and with no
            // subscribers the tap does nothing.
            _buttonSave.Click += delegate (object sender, EventArgs args)
            {
                if (DeveloperSaved != null) DeveloperSaved(this, this);
            };
        }
        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            // Requested before the base call, because a window feature has to be set before the
            // base DialogFragment puts the content into the dialog.
            Dialog.Window.RequestFeature(WindowFeatures.NoTitle);
            base.OnActivityCreated(savedInstanceState);
            Dialog.Window.Attributes.WindowAnimations = Resource.Style.dialog_animation;
        }
    }
}
