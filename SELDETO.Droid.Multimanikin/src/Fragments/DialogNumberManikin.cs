/*
 * Dialog that lets the user identify a manikin. For RIG, MegaCode and MegaCodeKidPlus devices it
 * shows a name text box, and for other device types a two-digit number picker from 00 to 99. The
 * chosen number is kept in _num and the cleaned name in _resusciManikinName, and callers read them
 * through GetNumber and GetResusciManikinName. OnCreateView inflates the themed layout, fills it,
 * and then creates a compression helper tied to the device and the slider. ClearCompression
 * detaches that helper, and CompressionWaveReceived forwards wave values to the slider.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.App;
using Android.Runtime;
using SELDETO.PCL.Common;
using System;
using Zalrevel.PCL.Bluetooth.BLE;
using SELDETO.Droid.Common.Fragments;
using Android.Text;
using SELDETO.Droid.Common.Views.CompressionStatus;
using SELDETO.Droid.Multimanikin.Helpers;
using AppResources = SELDETOTranslation.AppResources;

namespace SELDETO.Droid.Multimanikin.Fragments
{
    public class DialogNumberManikin : BaseDialogFragment
    {
        public DialogNumberManikin() { }
        public DialogNumberManikin(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        /// <summary>
        /// InitializeContent reads _device, so the dialog must be built with this constructor
        /// before it is shown.
        /// </summary>
        public DialogNumberManikin(int manikinNumber, DeviceCollection device)
        {
            _manikinNumber = manikinNumber;
            _device = device;
        }

        private int _num;
        private int _manikinNumber; //Needed to save the Manikin Number

        public List<string> Items;
        private BaseActionBarActivity _mainActivity;

        private CompressionSlider _compressionSlider;

        private DeviceCollection _device;
        private LinearLayout _editCompressionLayout;
        private EditText manikinNameEditText;


        /// <summary>
        /// Stays null until the text box raises TextChanged or GetResusciManikinName fills it.
        /// </summary>
        private string _resusciManikinName { get; set; } = null;
        private CompressionHelperForEditManikinNumber compressionHelper;

        internal int GetNumber()
        {
            return _num;
        }

        /// <summary>
        /// Falls back in order: the stored name, then the current text box content, then the device
        /// type name. The first non-empty result is cached, so later calls return it until
        /// TextChanged replaces it.
        /// </summary>
        internal string GetResusciManikinName()
        {
            if (string.IsNullOrEmpty(_resusciManikinName))
            {
                if (!string.IsNullOrEmpty(manikinNameEditText.Text))
                {
                    _resusciManikinName = manikinNameEditText.Text.ToString();
                    return _resusciManikinName;
                }
                else
                {
                    _resusciManikinName = _device.Device.ManufacturerData.DeviceType.ToString();
                    return _resusciManikinName;
                }
            }
            else
            {
                return _resusciManikinName;
            }
        }

        /// <summary>
        /// Setting the field to null makes repeated calls do nothing.
        /// </summary>
        internal void ClearCompression()
        {
            if (compressionHelper != null)
            {
                compressionHelper.DetachCallBacks();
                compressionHelper = null;
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            _mainActivity = (BaseActionBarActivity)Activity;
            // Inflating through a cloned inflater with this theme wrapper gives the dialog layout
            // the Research_SELDETO_Dialog style whatever the activity's theme is.
            var contextThemeWrapper = new ContextThemeWrapper(Activity, Resource.Style.Research_SELDETO_Dialog);
            LayoutInflater localInflater = inflater.CloneInContext(contextThemeWrapper);

            View view = localInflater.Inflate(Resource.Layout.number_manikin_dialog, container, false);

            if (NotCancelable)
            {
                Dialog.SetCancelable(false);
                Dialog.SetCanceledOnTouchOutside(false);
            }

            // InitializeContent must run before the helper is created, because it is what finds
            // _compressionSlider, which the helper receives.
            InitializeContent(view);
            InitializeView(view, false);

            compressionHelper = new CompressionHelperForEditManikinNumber(_device,
                _compressionSlider, _mainActivity);

            return view;
        }
        public void CompressionWaveReceived(int wave)
        {
            _compressionSlider.SetIndicators(wave);
        }

        /// <summary>
        /// Keeps only ASCII letters, digits and spaces. Leading whitespace is trimmed only when the
        /// text contains a space. Example: "  Ann😀 2" contains a space, so it is trimmed to "Ann😀
        /// 2", and then the emoji is dropped, giving "Ann 2". Null or empty input returns "".
        /// </summary>
        private string RemoveEmojiAndSpecialCharacters(string txt)
        {
            string sb = "";

            if (!string.IsNullOrEmpty(txt))
            {
                if (txt.Contains(" "))
                {
                    txt = txt.TrimStart();
                }

                foreach (char c in txt)
                {
                    if (c is >= 'a' and <= 'z' or >= 'A' and <= 'Z' or >= '0' and <= '9' || c == ' ')
                    {
                        sb += c;
                    }
                }
            }

            return sb;
        }
        private void InitializeContent(View view)
        {
            TextView manikinLabel = view.FindViewById<TextView>(Resource.Id.manikin_name_label);
            TextView manikinSecondLabel = view.FindViewById<TextView>(Resource.Id.manikin_name_second_label);
            TextView titleCompressAndLook = view.FindViewById<TextView>(Resource.Id.alert_compress_and_look);
            titleCompressAndLook.Text = AppResources.Localization.CompressAndLook;
            TextView divider = view.FindViewById<TextView>(Resource.Id.divider_edit_name);
            TextView manikinWarningLabel = view.FindViewById<TextView>(Resource.Id.manikin_warning_label);
            manikinWarningLabel.Text = AppResources.Localization.ChooseNumber;
            _editCompressionLayout = view.FindViewById<LinearLayout>(Resource.Id.edit_manikin_compression_layout);
            LinearLayout numberPickerLayout = view.FindViewById<LinearLayout>(Resource.Id.number_pciker_layout);
            NumberPicker numberPicker = view.FindViewById<NumberPicker>(Resource.Id.numbers_pick);
            _compressionSlider = view.FindViewById<CompressionSlider>(Resource.Id.edit_compression_status);

            var _animationHelper = new AnimationHelper(_mainActivity);

            // Both calls are posted to the UI thread in this order, so the slider is initialized
            // with the guidelines before it is set to inactive.
            _mainActivity.RunOnUiThread(() =>
            {
                _compressionSlider.Init(view, _animationHelper, _mainActivity.AndroidApplication.Guidelines);
            });

            _mainActivity.RunOnUiThread(() =>
            {
                _compressionSlider.SetInactivity();
            });

            TextView chooseName = view.FindViewById<TextView>(Resource.Id.choose_name);

            manikinNameEditText = view.FindViewById<EditText>(Resource.Id.manikin_edit_name);

            // Only these three device types get a free-text name; every other type gets the number
            // picker.
            if (_device.Device.ManufacturerData.DeviceType == BleConstants.DeviceType.RIG ||
                _device.Device.ManufacturerData.DeviceType == BleConstants.DeviceType.MegaCode ||
                _device.Device.ManufacturerData.DeviceType == BleConstants.DeviceType.MegaCodeKidPlus)
            {
                numberPickerLayout.Visibility = ViewStates.Gone;
                chooseName.Visibility = ViewStates.Visible;

                manikinNameEditText.Visibility = ViewStates.Visible;

                // The box is prefilled with the saved device name, or with the type name when none
                // is saved.
                if (string.IsNullOrEmpty(_device.DeviceName))
                {
                    manikinNameEditText.Text = _device.Device.ManufacturerData.DeviceType.ToString();
                }
                else
                {
                    manikinNameEditText.Text = _device.DeviceName;
                }
            }
            else
            {
                numberPickerLayout.Visibility = ViewStates.Visible;
                chooseName.Visibility = ViewStates.Gone;

                manikinNameEditText.Visibility = ViewStates.Gone;
            }

            // Captured by the handler below; it holds the last accepted text of at most 20
            // characters so a longer entry can be reverted.
            string manikinNameBelow20 = string.Empty;

            // Assigning Text inside this handler raises TextChanged again. On that second pass the
            // text is already clean, so it is not set again and the loop stops. Example: typing a
            // 21st character restores the previous 20-character text, and that restored pass
            // stores it back into _resusciManikinName. Exceptions are swallowed, so a failure
            // leaves the text as it was.
            manikinNameEditText.TextChanged += (sender, e) =>
            {
                try
                {
                    string oldString = manikinNameEditText.Text;
                    _resusciManikinName = RemoveEmojiAndSpecialCharacters(e.Text.ToString());

                    if (!oldString.Equals(_resusciManikinName))
                    {
                        manikinNameEditText.Text = _resusciManikinName;
                    }

                    if (manikinNameEditText.Text.Length > 20)
                    {
                        manikinNameEditText.Text = manikinNameBelow20;
                    }
                    else
                    {
                        manikinNameBelow20 = _resusciManikinName;
                    }
                }
                catch (Exception) { }
            };

            numberPicker.MinValue = 0;
            numberPicker.MaxValue = 99;
            // Formatting with "00" and parsing back gives the same integer (7 → "07" → 7), so the
            // picker starts at the current manikin number.
            numberPicker.Value = int.Parse(_manikinNumber.ToString("00"));
            // _num starts at the current number, so GetNumber returns it if the picker is never
            // moved.
            _num = int.Parse(_manikinNumber.ToString("00"));
            numberPicker.WrapSelectorWheel = false;

            Items = new List<string>();

            // Builds 100 two-digit labels matching MinValue..MaxValue, so the displayed label at
            // each index is that value padded, e.g. 5 shows as "05".
            for (int i = 0; i <= 99; i++)
            {
                Items.Add(i.ToString("00"));
            }

            numberPicker.SetDisplayedValues(Items.ToArray());
            // Blocking focus on the picker's children stops its number field from being edited by
            // keyboard, so _num changes only through ValueChanged.
            numberPicker.DescendantFocusability = DescendantFocusability.BlockDescendants;

            numberPicker.ValueChanged += (sender, e) =>
            {
                _num = e.NewVal;
            };

            manikinLabel.Text = AppResources.Localization.EasyIdentificationDuringTraining;
            chooseName.Text = AppResources.Localization.ChooseName;
            divider.Text = AppResources.Localization.LabelManikinWithSameNumber;
        }
    }
}
