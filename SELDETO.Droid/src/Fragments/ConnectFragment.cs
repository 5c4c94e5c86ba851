/*
 * Shows a connecting screen with two decoded images, a progress bar and two buttons, and hands
 * navigation and notifications to the hosting ConnectDetailActivity. OnCreateView decodes the
 * bitmaps before InitializeButtons places them in their image views and wires the click handlers.
 * The left button returns home and the right button shows an error notification dialog. OnDestroy
 * undoes this setup by releasing the bitmaps, detaching handlers, clearing the image views and
 * requesting a Java garbage collection.
 */
using System;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using SELDETO.Droid.Common;
using SELDETO.Droid.Common.Fragments;
using SELDETO.Droid.Helpers;
using Zalrevel.PCL.Common.Helpers;

namespace SELDETO.Droid.Fragments
{
	public class ConnectFragment : BaseDetailFragment
	{
		#region Fields
		/// <summary>
		/// The {0} slot takes the handler's action text, e.g. "Back buttons clicked" gives "ACTION
		/// - ConnectDetailActivity - ConnectFragment - Back buttons clicked".
		/// </summary>
		private const string ActionString = "ACTION - ConnectDetailActivity - ConnectFragment - {0}";
		private const string PageString = "PAGE: ConnectDetailActivity - ConnectFragment";

		private ImageView _connectTop;
		private ImageView _connectBottom;
		private ProgressBar _progressBar;
		private Button _leftButton;
		private Button _rightButton;

		private Bitmap _connectTopImage;
		private Bitmap _connectBottomImage;
		#endregion

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = inflater.Inflate(Resource.Layout.connectingmanikin, container, false);

			// The cast throws InvalidCastException under any other host activity; it runs before
			// the try block so the error handler below has an activity to use.
			MasterActivity = (ConnectDetailActivity)Activity;

			// These must exist before InitializeButtons runs, because it assigns them to the image
			// views.
			_connectTopImage = BitmapHelper.DecodeResource(Resources, Resource.Drawable.connect_top);
			_connectBottomImage = BitmapHelper.DecodeResource(Resources, Resource.Drawable.connect_bottom);

			#region Initialize
			// A setup failure is shown and logged with code DDA1004, but the view is still
			// returned, possibly only partly wired.
			try
			{
				InitializeButtons(view);
			}
			catch(Exception e)
			{
				ErrorHandling.ShowErrorMessageAndLog("There was a problem initializing the buttons on the connect fragment", e, MasterActivity, "DDA1004");
			}

			Log.Info(PageString);
			#endregion

			return view;
		}

		/// <summary>
		/// Reads the fragment's View property, which is null until OnCreateView has returned, so
		/// call this only after the view exists.
		/// </summary>
		public void ProgressColor(Color color)
		{
			_progressBar = View.FindViewById<ProgressBar>(Resource.Id.progressBar1);
			_progressBar.IndeterminateTintList = ColorStateList.ValueOf(color);
		}

		private void InitializeButtons(View view)
		{
			_connectTop = view.FindViewById<ImageView>(Resource.Id.connectTop);
			_connectTop.SetImageBitmap(_connectTopImage);

			_connectBottom = view.FindViewById<ImageView>(Resource.Id.connectBottom);
			_connectBottom.SetImageBitmap(_connectBottomImage);

			_leftButton = view.FindViewById<Button>(Resource.Id.LeftButton);
			var middleButton = view.FindViewById<Button>(Resource.Id.middelButton);
			_rightButton = view.FindViewById<Button>(Resource.Id.RightButton);

			_leftButton.Visibility = ViewStates.Visible;
			// Invisible, unlike Gone, keeps the middle button's layout space.
			middleButton.Visibility = ViewStates.Invisible;

			_leftButton.Click += OnLeftButtonClick;
			_rightButton.Click += OnRightButtonClick;

			_leftButton.Text = Resources.GetString(Resource.String.CANCEL_TITLE);
			_rightButton.Text = Resources.GetString(Resource.String.CONNECTED_TITLE);

			_progressBar = view.FindViewById<ProgressBar>(Resource.Id.progressBar1);
		}

		#region Button events
		private void OnLeftButtonClick(object sender, EventArgs e)
		{
			Log.Info(string.Format(ActionString, "Back buttons clicked"));

			MasterActivity.GoHome();
		}

		private void OnRightButtonClick(object sender, EventArgs e)
		{
			Log.Info(string.Format(ActionString, "Help button clicked"));

			// The dialog text comes from a string array resource, under an error header, with a
			// close button shown.
			var connectError = new DialogContinueCancel(Resources.GetStringArray(Resource.Array.Connect_Notification_Connect_Error))
				{ HeaderText = Resources.GetString(Resource.String.HEADER_TITLE_ERROR), ShowCloseButton = true };
			MasterActivity.ShowNotification(connectError);
		}
		#endregion

		public override void OnDestroy()
		{
			base.OnDestroy();

			BitmapHelper.ReleaseBitmap(_connectTopImage);
			BitmapHelper.ReleaseBitmap(_connectBottomImage);

			#region Click references
			// Unsubscribing removes the buttons' references to this fragment's handlers.
			_leftButton.Click -= OnLeftButtonClick;
			_rightButton.Click -= OnRightButtonClick;
			#endregion

			#region Views
			_connectTop.SetImageBitmap(null);
			_connectBottom.SetImageBitmap(null);

			ViewHelper.CleanUpView(_connectTop);
			ViewHelper.CleanUpView(_connectBottom);

			// This only requests a Java collection; the runtime may defer it.
			Java.Lang.JavaSystem.Gc();
			#endregion
		}
	}
}
