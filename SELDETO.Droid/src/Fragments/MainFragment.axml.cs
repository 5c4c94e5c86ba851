/*
 * Shows the main screen, where the user picks a session length for each of two session kinds,
 * compressions only and thirty-two, from two spinners and starts one of them. OnCreateView
 * inflates the layout and calls InitializeButtons. That method binds each spinner to its own
 * DropDownAdapter, preselects the stored lengths, awaits the activity's settings load and only
 * then wires the icons and start buttons. Spinner selections are copied into the adapters'
 * SelectedItem, and the start handlers read that value. Each start handler writes both lengths
 * back to the application settings, puts a new SessionEvent on the application, saves the settings
 * and navigates to the connect activity.
 */
namespace SELDETO.Droid.Fragments
{
	using Android.App;
	using Android.Graphics.Drawables;
	using Android.OS;
	using Android.Views;
	using Android.Widget;
    using Common;
	using Handlers;
	using Helpers;
	using Zalrevel.Common.PCL;
	using Zalrevel.PCL.Bluetooth.BLE;
	using Zalrevel.PCL.Common.Helpers;
	using PCL.Models;
	using SELDETO.Droid.Adapters;
	using SELDETO.PCL.Bluetooth;
	using SELDETO.PCL.Common;
	using SELDETO.PCL.Forms.Common.Settings;
	using Settings = SELDETO.PCL.Forms.Common.Settings.Settings;
	using System.Linq;

	public class MainFragment : Android.Support.V4.App.Fragment
    {
		// ------------------
		// variables
		// ------------------
		private const string ActionString = "ACTION - MainActivity - MainFragment - {0}";
		private const string PageString = "PAGE: MainActivity - MainFragment";

		private DropDownAdapter _compressionsOnlyAdapter;
        private DropDownAdapter _thirtyTwoAdapter;
        private MainActivity _mainActivity;

        private ImageView _iconCompressions;
		private ImageView _iconThirtyTwo;

		private Spinner _compressionsDropDown;
		private Spinner _thirtyTwoDropDown;

		private Button _startCompressions;
		private Button _startThirtyTwo;

		// ------------------
		// methods
		// ------------------
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The fragment manager attaches the returned view itself, so the inflater must not add
            // it to the container.
            var view = inflater.Inflate(Resource.Layout.fragment_main, container, false);
            // The cast requires the host to be a MainActivity; every handler below reaches
            // settings, Bluetooth and navigation through this field.
            _mainActivity = (MainActivity) Activity;

            Log.Info(PageString, null);

			try
			{
				// InitializeButtons is async void, so this call returns at its first await, and
				// the view is returned before the icons and start buttons have click handlers.
				InitializeButtons(view);
			}
			catch (System.Exception e)
			{
				ErrorHandling.ShowErrorMessageAndLog("There was a problem initializing the buttons on the main fragment", e, _mainActivity, "DDA1000");
			}

			return view;
        }

        public override void OnResume()
        {
            base.OnResume();
			// set selected item to show in drop down.
			_mainActivity.MenuAdapter.SetSelectedItem(_mainActivity.SeldetoItem.Value);
        }

        private async void InitializeButtons(View view)
        {
			try
			{
			_compressionsOnlyAdapter = new DropDownAdapter(Activity);
			_thirtyTwoAdapter = new DropDownAdapter(Activity);

			_compressionsDropDown = (Spinner)view.FindViewById(Resource.Id.spinner_dropdown_1min);
			_thirtyTwoDropDown = (Spinner)view.FindViewById(Resource.Id.spinner_dropdown_2min);

			_compressionsDropDown.Adapter = _compressionsOnlyAdapter;
			_thirtyTwoDropDown.Adapter = _thirtyTwoAdapter;

			// The stored position is applied before the handler is attached; SelectedItem stays
			// null until ItemSelected fires, and the start handlers cover that case by falling
			// back to Items[0].
			_compressionsDropDown.SetSelection(SetCompressionsOnlySelectedItem());
			_compressionsDropDown.ItemSelected += compressionsDropDown_ItemSelected;

			_thirtyTwoDropDown.SetSelection(SetThirtyTwoSelectedItem());
			_thirtyTwoDropDown.ItemSelected += thirtyTwoDropDown_ItemSelected;

			// Taps on the icons and start buttons have no effect until this load completes,
			// because their handlers are attached only after it.
			await _mainActivity.LoadSettings();

			_iconCompressions = (ImageView)view.FindViewById(Resource.Id.icon_customization_cpr);
			_startCompressions = (Button)view.FindViewById(Resource.Id.button_start_compressions);
			_startThirtyTwo = (Button)view.FindViewById(Resource.Id.button_start_thirty_two);
			_iconThirtyTwo = (ImageView)view.FindViewById(Resource.Id.icon_customization_thirty_two);

			// The icon and the button of each session kind share one handler, so tapping either
			// one starts the same session.
			_iconCompressions.Click += StartCompressionsOnly;
			_iconThirtyTwo.Click += StartThirtyTwo;

			_startCompressions.Click += StartCompressionsOnly;
			_startThirtyTwo.Click += StartThirtyTwo;
			}
			catch (System.Exception e)
			{
				ErrorHandling.ShowErrorMessageAndLog("There was a problem initializing the buttons on the main fragment", e, _mainActivity, "DDA1000");
			}
		}

		/// <summary>
		/// Looks up the stored thirty-two length, as its enum value cast to int, in the adapter to
		/// get a spinner position; with no stored settings it falls back to position 1.
		/// </summary>
		private int SetThirtyTwoSelectedItem()
		{
			//to pre-load previous settings, we compare it against the length enum
			if (_mainActivity.AndroidApplication.ApplicationSettings.ThirtyTwoSettings != null)
			{
				int lengthId = (int)_mainActivity.AndroidApplication.ApplicationSettings.ThirtyTwoSettings.Length;
				return _thirtyTwoAdapter.GetPosition(lengthId);
			}

			return 1;
		}

		/// <summary>
		/// Works the same way as SetThirtyTwoSelectedItem, but for the compressions only settings
		/// and adapter.
		/// </summary>
		private int SetCompressionsOnlySelectedItem()
		{
			//to pre-load previous settings, we compare it against the length enum
			if (_mainActivity.AndroidApplication.ApplicationSettings.CompressionsOnlySettings != null)
			{
				int lengthId = (int)_mainActivity.AndroidApplication.ApplicationSettings.CompressionsOnlySettings
							.Length;
				return _compressionsOnlyAdapter.GetPosition(lengthId);
			}

			return 1;
		}

		private async void StartThirtyTwo(object sender, System.EventArgs e)
		{
			try
			{
				_mainActivity.ActivateBluetooth();

				Log.Info(string.Format(ActionString, "Start thirty two clicked"), null);

				// The first item is the default when no selection has been recorded.
				if (_thirtyTwoAdapter.SelectedItem == null)
				{
					_thirtyTwoAdapter.SelectedItem = _thirtyTwoAdapter.Items[0];
				}

				// Both lengths are written so that the save below stores the other spinner's
				// current choice as well.
				_mainActivity.AndroidApplication.ApplicationSettings.CompressionsOnlySettings.Length =
					(Length)_compressionsOnlyAdapter.SelectedItem.Value;

				_mainActivity.AndroidApplication.ApplicationSettings.ThirtyTwoSettings.Length =
					(Length)_thirtyTwoAdapter.SelectedItem.Value;

				// The session type comes from the shared Use15Compressions setting, which picks
				// the compressions with 2 breaths type over plain ThirtyTwo.
				_mainActivity.AndroidApplication.SessionEvent = new SessionEvent
				{
					SessionLength = (Length)_thirtyTwoAdapter.SelectedItem.Value,
					SessionType = Settings.Use15Compressions ? SessionType.ThirtyCompressionsWith2Breaths : SessionType.ThirtyTwo
				};

				// The 15-compression flag is set after construction, from the devices that are
				// connected at the moment of the tap.
				_mainActivity.AndroidApplication.SessionEvent.is15CompressionsPerCycleSupported = IsConnectedDeviceSupports15Compression();

				await _mainActivity.SaveSettings();

				// Settings are saved before navigation, so the chosen lengths persist even if the
				// connect screen fails.
				await _mainActivity.NavigateToConnectActivity();
			}
			catch (System.Exception ex)
			{
				var errorCode = "AT60";
				var errorMessage = "There was a problem starting thirty two";
				Android.Util.Log.Error($"{errorCode}.  {errorMessage}", ex.ToString());
				ErrorHandling.ShowErrorMessageAndLog("There was a problem starting thirty two", ex, _mainActivity, "AT60");
			}
		}

		/// <summary>
		/// Wraps each connected device's value in a SeldetoDevice and returns true as soon as one
		/// supports 15-compression mode; with no connected devices, Any returns false.
		/// </summary>
		private bool IsConnectedDeviceSupports15Compression()
		{
			return _mainActivity.AndroidApplication.Adapter.ConnectedDevices.Any(connectedDevice => new SeldetoDevice(connectedDevice.Value).Supports15CompressionsMode);
		}

		/// <summary>
		/// Mirrors StartThirtyTwo, but the session takes the compressions only length and type, and
		/// failures report code QD7042.
		/// </summary>
		private async void StartCompressionsOnly(object sender, System.EventArgs e)
        {
			try
			{
				_mainActivity.ActivateBluetooth();

				Log.Info(string.Format(ActionString, "Start compressions only clicked"), null);

				if (_compressionsOnlyAdapter.SelectedItem == null)
				{
					_compressionsOnlyAdapter.SelectedItem = _compressionsOnlyAdapter.Items[0];
				}

				_mainActivity.AndroidApplication.ApplicationSettings.CompressionsOnlySettings.Length =
					(Length)_compressionsOnlyAdapter.SelectedItem.Value;

				_mainActivity.AndroidApplication.ApplicationSettings.ThirtyTwoSettings.Length =
					(Length)_thirtyTwoAdapter.SelectedItem.Value;

				_mainActivity.AndroidApplication.SessionEvent = new SessionEvent
				{
					SessionLength = (Length)_compressionsOnlyAdapter.SelectedItem.Value,
					SessionType = SessionType.Compressions
				};

				_mainActivity.AndroidApplication.SessionEvent.is15CompressionsPerCycleSupported = IsConnectedDeviceSupports15Compression();

				await _mainActivity.SaveSettings();

				await _mainActivity.NavigateToConnectActivity();
			}
			catch (System.Exception ex)
			{
				var errorCode = "QD7042";
				var errorMessage = "There was a problem starting compressions only";
				Android.Util.Log.Error($"{errorCode}.  {errorMessage}", ex.ToString());
				ErrorHandling.ShowErrorMessageAndLog("There was a problem starting compressions only", ex, _mainActivity, errorCode);
			}
		}

		private void compressionsDropDown_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
		{
			// e.Position indexes Items directly, so the spinner's positions must match the
			// adapter's Items order.
			_compressionsOnlyAdapter.SelectedItem = _compressionsOnlyAdapter.Items[e.Position];
		}

		private void thirtyTwoDropDown_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
		{
			_thirtyTwoAdapter.SelectedItem = _thirtyTwoAdapter.Items[e.Position];
		}

		/// <summary>
		/// If initialization failed before these fields were set, the null dereference is caught
		/// here and reported as DDA1001.
		/// </summary>
		public override void OnDestroy()
		{
			base.OnDestroy();

			try
			{
				_iconCompressions.SetImageBitmap(null);
				_iconThirtyTwo.SetImageBitmap(null);
				_compressionsDropDown.ItemSelected -= compressionsDropDown_ItemSelected;
				_thirtyTwoDropDown.ItemSelected -= thirtyTwoDropDown_ItemSelected;
				_startCompressions.Click -= StartCompressionsOnly;
				_startThirtyTwo.Click -= StartThirtyTwo;

				ViewHelper.CleanUpView(_iconCompressions);
				ViewHelper.CleanUpView(_iconThirtyTwo);
			}
			catch (System.Exception e)
			{
				ErrorHandling.ShowErrorMessageAndLog("There was a problem cleaning the main fragment", e, _mainActivity, "DDA1001");
			}
		}
	}
}
