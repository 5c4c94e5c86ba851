/*
 * Shows the screen for a connected device, with two header buttons and a tappable icon that lead
 * either to an info activity or to the compression activity. OnCreateView inflates the layout,
 * takes the host activity, decodes two bitmaps and then wires the views, so the bitmaps exist
 * before they are put on the image views. OnDestroy removes the click handlers and releases the
 * bitmaps. Setup and teardown failures are shown and logged through the host activity instead of
 * being thrown.
 */
namespace SELDETO.Droid.Fragments
{
    using Android.Graphics;
    using Android.OS;
    using Android.Views;
    using Android.Widget;
    using Zalrevel.PCL.Common.Helpers;
    using SELDETO.Droid.Common;
    using SELDETO.Droid.Helpers;
    using System;

    public class ConnectedFragment : BaseDetailFragment
    {
        private Button _rightButton;
        private Button _leftButton;
        private ImageView _icon;
        private ImageView _lowBatteryWarning;
        /// <summary>
        /// Decoded in OnCreateView and released in OnDestroy; the same instances are set on the
        /// image views.
        /// </summary>
        private Bitmap _iconConnected;
        private Bitmap _iconLowBattery;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.Fragment_Connected, container, false);

            // The cast throws if the host is another activity type; MasterActivity must be set
            // here because InitializeButtons and the error handler both use it.
            MasterActivity = (ConnectDetailActivity)Activity;
            _iconConnected = BitmapHelper.DecodeResource(Resources, Resource.Drawable.LogoSp02ResizedTransparent);
            _iconLowBattery = BitmapHelper.DecodeResource(Resources, Resource.Drawable.BatteryLowIcon);

            // If wiring fails, the error is shown and logged and the view is still returned,
            // possibly with some buttons left unwired.
            try
            {
                InitializeButtons(view);
            }
            catch (Exception ex)
            {
                ErrorHandling.ShowErrorMessageAndLog(
                    "There was a problem initializing the buttons on the connected fragment",
                    ex,
                    MasterActivity,
                    "DDA1003");
            }

            return view;
        }

        public override void OnResume()
        {
            base.OnResume();
            // Set on every resume rather than once at creation, so the title is restored when this
            // screen comes back into view.
            MasterActivity.SetToolbarTitle(Resources.GetString(Resource.String.activity_score_step_2));
        }

        private void InitializeButtons(View view)
        {
            // Header
            _leftButton = view.FindViewById<Button>(Resource.Id.ConnectFragmentLeftButton);
            var middleButton = view.FindViewById<Button>(Resource.Id.ConnectFragmentMiddleButton);
            _rightButton = view.FindViewById<Button>(Resource.Id.ConnectFragmentRightButton);
            _icon = view.FindViewById<ImageView>(Resource.Id.ConnectedFragmentIcon);
            _icon.SetImageBitmap(_iconConnected);
            // Tapping the icon does the same as the right button and opens the compression
            // activity.
            _icon.Click += RightButtonClick;
            _lowBatteryWarning = view.FindViewById<ImageView>(Resource.Id.BatteryLowWarning);
            _lowBatteryWarning.SetImageBitmap(_iconLowBattery);
            // The battery flag is read only when the view is built; a later change is not shown
            // until the view is created again.
            _lowBatteryWarning.Visibility = MasterActivity.AndroidApplication.BatteryLevelLow ? ViewStates.Visible : ViewStates.Gone;

            _leftButton.Text = Resources.GetString(Resource.String.device_don_mask);
            _leftButton.Visibility = ViewStates.Visible;

            // Setting up the button
            middleButton.Visibility = ViewStates.Gone;

            _rightButton.Visibility = ViewStates.Visible;
            _rightButton.Text = Resources.GetString(Resource.String.device_begin_cpr);

            _leftButton.Click += LeftButtonClick;
            _rightButton.Click += RightButtonClick;
        }

        private void LeftButtonClick(object sender, EventArgs e)
        {
            MasterActivity.NavigateToActivity(typeof(ConnectedInfoActivity));
        }

        private void RightButtonClick(object sender, EventArgs e)
        {
            // A navigation failure is shown and logged, leaving the user on this screen.
            try
            {
                Log.Info("ConnectDetailActivity - Next button clicked");

                MasterActivity.NavigateToActivity(typeof(CompressionActivity));
            }
            catch (Exception ex)
            {
                ErrorHandling.ShowErrorMessageAndLog(
                    "There was a problem clicking the right button",
                    ex,
                    MasterActivity,
                    "AT61202143");
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();

            // Each view is null-checked because a failure in InitializeButtons can leave later
            // fields unassigned.
            try
            {
                if (_icon != null)
                {
                    _icon.Click -= RightButtonClick;
                }

                if (_rightButton != null)
                {
                    _rightButton.Click -= RightButtonClick;
                }

                if (_leftButton != null)
                {
                    _leftButton.Click -= LeftButtonClick;
                }

                // The bitmaps are released, then the image views drop their references to them.
                BitmapHelper.ReleaseBitmap(_iconConnected);
                BitmapHelper.ReleaseBitmap(_iconLowBattery);

                _icon?.SetImageBitmap(null);
                _lowBatteryWarning.SetImageBitmap(null);
                ViewHelper.CleanUpView(_icon);
                ViewHelper.CleanUpView(_lowBatteryWarning);
            }
            catch (Exception ex)
            {
                ErrorHandling.ShowErrorMessageAndLog(
                    "There was a problem cleaning the connect fragment",
                    ex,
                    MasterActivity,
                    "DDA1002");
            }
        }
    }
}
