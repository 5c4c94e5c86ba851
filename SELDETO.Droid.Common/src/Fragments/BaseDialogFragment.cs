/*
 * Base dialog fragment that configures a shared dialog layout from public flags. A derived class
 * inflates a layout with the expected view ids and calls InitializeView. That method hides every
 * optional element, then shows the header, close button, checkbox, up to three buttons and a
 * progress bar as the flags ask, and wires their clicks to events. The flags are read once in
 * InitializeView, so they must be set before the view is created. The progress views are kept in
 * fields so SetProgress and ProgressIndeterminate can update them afterwards.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Text.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;

namespace SELDETO.Droid.Common.Fragments
{
    public class BaseDialogFragment : AndroidX.Fragment.App.DialogFragment
    {
        private ProgressBar _progressbar;
        private TextView _progressPercentage;
        private TextView _statement;
        /// <summary>
        /// Holds the indeterminate flag so that a value set before the view exists is applied when
        /// InitializeView runs.
        /// </summary>
        private bool _progressIndeterminate = false;

        public bool IsHideRuler { get; set; }
        public bool IsSetButtonBackground { get; set; }

        //Button
        public string LeftButtonText { get; set; }
        public string MiddleButtonText { get; set; }
        public string RightButtonText { get; set; }

        public bool ShowLeftButton { get; set; }
        public bool ShowMiddleButton { get; set; }
        public bool ShowRightButton { get; set; }
        public string HeaderButton { get; set; }

        //Header
        public string HeaderText { get; set; }
        public bool ShowHeader { get; set; }
        public bool ShowCloseButton { get; set; }

        //Checkbox
        public string CheckBoxText { get; set; }
        public bool ShowCheckBox { get; set; }
        public bool AutoClose { get; set; }
        public bool NotCancelable { get; set; }
        public bool IsStatement { get; set; }
        public bool ShowProgressBar { get; set; }
        public bool HideProgressPercentage { get; set; }

        /// <summary>
        /// Every button handler raises its event and then dismisses the dialog. The bool payload is
        /// false for the left button and true for the middle and right buttons.
        /// </summary>
        public event EventHandler<bool> LeftButtonClick;

        public event EventHandler<bool> MiddleButtonClick;

        public event EventHandler<bool> RightButtonClick;

        /// <summary>
        /// Carries the checkbox's new checked state.
        /// </summary>
        public event EventHandler<bool> CheckBoxChecked;

        /// <summary>
        /// Raised from OnDismiss, always with true.
        /// </summary>
        public event EventHandler<bool> Dismissed;

        public BaseDialogFragment()
        {
        }

        public BaseDialogFragment(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Pass IsOnlyView as false for layouts without checkbox, progress bar, percentage and
        /// statement views. Those views are then never looked up, and the progress fields keep any
        /// earlier values. With true, a layout missing the checkbox or progress views makes this
        /// throw. Click handlers are added with +=, so calling this twice on one view attaches them
        /// twice. The task completes only after the auto-close delay when that applies.
        /// </summary>
        protected async Task InitializeView(View view, bool IsOnlyView = true)
        {
            //Avoid drawing three "overlapping" buttons at first
            var textHeader = view.FindViewById<TextView>(Resource.Id.dialog_header);
            var closeButton = view.FindViewById<ImageView>(Resource.Id.button_Close);
            var ruler = view.FindViewById<Android.Views.View>(Resource.Id.ruler);
            var leftButton = view.FindViewById<Button>(Resource.Id.left_button);
            var middleButton = view.FindViewById<Button>(Resource.Id.middle_button);
            var rightButton = view.FindViewById<Button>(Resource.Id.right_button);

            CheckBox checkBox = null;

            if (IsOnlyView)
            {
                checkBox = view.FindViewById<CheckBox>(Resource.Id.checkbox);
                _progressbar = view.FindViewById<ProgressBar>(Resource.Id.progressBar);
                _progressPercentage = view.FindViewById<TextView>(Resource.Id.progressBar_progress);
                _statement = view.FindViewById<TextView>(Resource.Id.dialog_statement);
                checkBox.Text = string.Empty;
            }

            // IsStatement is reset on every call, so derived classes that read it must do so
            // before calling this, as DialogContinueCancel does.
            IsStatement = false;
            closeButton.Visibility = ViewStates.Gone;
            leftButton.Visibility = ViewStates.Gone;
            middleButton.Visibility = ViewStates.Gone;
            rightButton.Visibility = ViewStates.Gone;
            rightButton.Visibility = ViewStates.Gone;

            if (IsOnlyView)
            {
                checkBox.Visibility = ViewStates.Gone;
                _progressbar.Visibility = ViewStates.Gone;
                _progressPercentage.Visibility = ViewStates.Gone;
                _progressbar.Indeterminate = _progressIndeterminate;
            }

            textHeader.Visibility = ShowHeader ? ViewStates.Visible : ViewStates.Gone;
            textHeader.Text = HeaderText;
            // Invisible, unlike Gone, keeps the close button's space in the layout while it is
            // hidden.
            closeButton.Visibility = ShowCloseButton ? ViewStates.Visible : ViewStates.Invisible;

            if (ShowCloseButton)
            {
                closeButton.Click += (sender, args) =>
                {
                    Dismiss();
                };
            }

            // Without IsOnlyView there is no checkbox, so ShowCheckBox is ignored.
            if (IsOnlyView && ShowCheckBox)
            {
                checkBox.Text = CheckBoxText;
                checkBox.Visibility = ViewStates.Visible;
                checkBox.CheckedChange += (sender, args) =>
                {
                    CheckBoxChecked?.Invoke(this, args.IsChecked);
                };
            }
            else if (IsOnlyView)
            {
                checkBox.Visibility = ViewStates.Gone;
            }

            if (IsHideRuler)
            {
                ruler.Visibility = ViewStates.Gone;
            }

            if (IsSetButtonBackground)
            {
                leftButton.SetBackgroundColor(Color.ParseColor("#f0f0f0"));
                middleButton.SetBackgroundColor(Color.ParseColor("#f0f0f0"));
                rightButton.SetBackgroundColor(Color.ParseColor("#f0f0f0"));
            }

            if (ShowLeftButton)
            {
                leftButton.Visibility = ViewStates.Visible;
                leftButton.Text = LeftButtonText;
                leftButton.Click += (sender, args) =>
                {
                    LeftButtonClick?.Invoke(this, false);
                    DismissDialog();
                };
            }

            if (ShowMiddleButton)
            {
                middleButton.Visibility = ViewStates.Visible;
                middleButton.Text = MiddleButtonText;
                middleButton.Click += (sender, args) =>
                {
                    MiddleButtonClick?.Invoke(this, true);
                    DismissDialog();
                };
            }

            if (ShowRightButton)
            {
                rightButton.Visibility = ViewStates.Visible;
                rightButton.Text = RightButtonText;
                rightButton.Click += (sender, args) =>
                {
                    RightButtonClick?.Invoke(this, true);
                    DismissDialog();
                };
            }

            // The statement text is cleared here, and SetProgress fills it in later.
            // HideProgressPercentage only hides the percentage label; the bar still shows.
            if (IsOnlyView && ShowProgressBar)
            {
                _progressbar.Visibility = ViewStates.Visible;

                if (!HideProgressPercentage)
                {
                    _progressPercentage.Visibility = ViewStates.Visible;
                }

                _statement.Visibility = ViewStates.Visible;
                _statement.Text = "";
            }

            // Auto-close applies only to dialogs with no action buttons. Example: with AutoClose
            // set and all three Show*Button flags false, the dialog is dismissed about 3000 ms
            // after this method reaches the delay.
            if (!ShowLeftButton && !ShowMiddleButton && !ShowRightButton)
            {
                if (ShowCloseButton)
                {
                    closeButton.Visibility = ViewStates.Visible;
                }

                if (AutoClose)
                {
                    await Task.Delay(3000);
                    DismissDialog();
                }
            }
        }

        private void DismissDialog()
        {
            Dismiss();
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
        }

        /// <summary>
        /// Each view is updated only if InitializeView found it, so calls made before the view
        /// exists change nothing. Example: SetProgress(42, "Uploading") sets the bar to 42, the
        /// label to "42 %" and the statement text to "Uploading".
        /// </summary>
        public void SetProgress(int progress, string text)
        {
            if (_progressbar != null)
            {
                _progressbar.Progress = progress;
            }

            if (_progressPercentage != null)
            {
                _progressPercentage.Text = progress.ToString() + " %";
            }

            if (_statement != null)
            {
                _statement.Text = text;
            }
        }

        /// <summary>
        /// A value set before the view exists is stored and applied by InitializeView. A value set
        /// afterwards updates the bar at once.
        /// </summary>
        public bool ProgressIndeterminate
        {
            get
            {
                return _progressIndeterminate;
            }

            set
            {
                _progressIndeterminate = value;
                if (_progressbar != null)
                {
                    _progressbar.Indeterminate = value;
                }
            }
        }

        /// <summary>
        /// The base call runs first, then Dismissed is raised after the dialog has been dismissed.
        /// </summary>
        public override void OnDismiss(IDialogInterface dialog)
        {
            base.OnDismiss(dialog);

            Dismissed?.Invoke(this, true);
        }
    }
}
