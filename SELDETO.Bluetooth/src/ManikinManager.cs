/*
 * Tracks manikins found by Bluetooth scanning and drives their connection life cycle. The
 * constructor subscribes to the adapter's discovery, connect, timeout and disconnect events;
 * discovery adds entries to Manikins, ConnectToDevice marks an entry CONNECTING, and the connected
 * handler authenticates the device, reads firmware, serial and battery data, then re-adds the
 * entry and raises OnManikinConnected. A disconnect removes the entry from the list entirely, so a
 * later scan has to add it back. Manikins is the shared state that every lookup by device ID goes
 * through.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Zalrevel.PCL.Bluetooth.BLE;
using SELDETO.Bluetooth;
using Zalrevel.PCL.BLE;
using Zalrevel.PCL.Common;
using Zalrevel.PCL.Common.Helpers;
using SELDETO.Helpers;
using SELDETO.Logging;
using SELDETO.PCL.Common;
using SELDETO.PCL.DFU;
using SELDETO.PCL.Helpers;
using SELDETO.Sessions;

namespace SELDETO.Bluetooth
{
    public class ManikinManager : IManikinManager
	{


		private readonly IAdapter        _adapter;
		/// <summary>
		/// Stateful: SetDevice must be called before IsUpdateAvailable, because the check runs
		/// against the device set last.
		/// </summary>
		private readonly Firmware.IFirmwareUpgradeManager _firmwareUpdateChecker;
		private ISeldetoServiceHelper       _serviceHelper;
        private readonly IManikinRenameService _renameService;

        

        public event EventHandler<DeviceDiscoveredEventArgs> OnManikinSeen;
		public event EventHandler<DeviceConnectionEventArgs> OnManikinConnected;
		public event EventHandler<DeviceConnectionEventArgs> OnManikinDisconnected;
		public event EventHandler<DeviceConnectionEventArgs> OnManikinConnectTimeout;
		public event EventHandler<BaseEventArgs> OnManikinConnectedRequiresFirmwareUpgrade;
		public event EventHandler<Firmware.FirmwareUpgradeEventArgs> OnManikinConnectedLocationFirmwareUpgrade;
		public event EventHandler<DeviceConnectionEventArgs> OnManikinAdded;
       

        /// <summary>
        /// Order reflects the latest add or update, since AddOrUpdateManikin removes an entry by ID
        /// and appends it again at the end.
        /// </summary>
        public List<IManikin> Manikins { get; private set; }
		/// <summary>
		/// When set, this one helper reads firmware and serial for every manikin instead of a new
		/// helper built from that manikin's characteristics.
		/// </summary>
		public ISeldetoCharacteristicsHelper CharacteristicsHelper { get; set; }

        /// <summary>
        /// Returns true if the bluetooth adapter says that the device is connected, regardless of manager state
        /// </summary>
        /// <param name="device">The device to query</param>
        public bool IsConnectedToDevice(IDevice device)
        {
            // Asks the adapter, not Manikins, so the answer can differ from an entry's
            // ConnectionState.
            return _adapter.ConnectedDevices.ContainsKey(device.ID);
        }

        public Country Country { get; set;} 

        public bool IsConnectedToDevice(Guid id)
        {
            return _adapter.ConnectedDevices.ContainsKey(id);
        }

        /// <summary>
        /// The device must already be in Manikins: ManikinFromId returns null for an unknown ID and
        /// the next line dereferences the result.
        /// </summary>
        public async Task UpdateManikinAfterFirmwareUpdateAsync(IDevice device)
        {
            var manikin = ManikinFromId(device.ID);
            manikin.Device = device;

            var factory = CharacteristicsHelper ?? new SeldetoCharacteristicsHelper(manikin.Characteristics);
            manikin.FirmwareVersion = await factory.GetFirmwareVersion();
            manikin.SerialNumber = await factory.GetSerialNumber();

            // When the firmware version reads blank, the upgrade and force flags keep their
            // previous values.
            if (!string.IsNullOrWhiteSpace(manikin.FirmwareVersion))
            {
                _firmwareUpdateChecker.SetDevice(manikin.Device);
                manikin.NewFirmwareUpgradeAvailable = await _firmwareUpdateChecker.IsUpdateAvailable();

                // A revision string System.Version cannot parse throws here, and the exception
                // reaches the caller because this method has no catch.
                await IsManikinRequiredForceFirmwareUpdate(manikin, BleConstants.DeviceType.LittleBaby);
            }

            manikin.LowBattery = await manikin.GetBatteryLevelAsync() == BleConstants.BatteryLevel.Low;

            AddOrUpdateManikin(manikin, true);
        }

        /// <summary>
        /// Must stay parseable by System.Version, because IsManikinRequiredForceFirmwareUpdate
        /// parses it on every check.
        /// </summary>
        private readonly string _expectedLittleBabyFirmwareVersion = "0.53.1.85";

        public bool LogLifetimeData { get; set; } = true;


        /// <summary>
        /// Handlers are attached to the adapter here, so events raised by the adapter reach this
        /// manager from construction on.
        /// </summary>
        public ManikinManager(IAdapter adapter, Firmware.IFirmwareUpgradeManager firmwareUpdateChecker, ISeldetoServiceHelper seldetoServiceHelper, IManikinRenameService renameService)
		{
			_adapter = adapter;
			_firmwareUpdateChecker = firmwareUpdateChecker;
			_adapter.DeviceDiscovered += ManikinDiscovered;
			_adapter.DeviceConnected += ManikinConnected;
			_adapter.DeviceConnectTimeout += DeviceConnectTimeout;
			_adapter.DeviceDisconnected += ManikinDisconnected;
			_serviceHelper = seldetoServiceHelper;
		    _renameService = renameService;
			Manikins = new List<IManikin>();
		}

		/// <summary>
		/// Resets the entry to NOT_CONNECTED so a later connect starts from a clean state;
		/// subscribers receive null event args and cannot read the device from them.
		/// </summary>
		private void DeviceConnectTimeout(object sender, DeviceConnectionEventArgs e)
		{
			var device = ManikinFromId(e.Device.ID);
			if (device != null)
			{
				device.ConnectionState = ConnectionState.NOT_CONNECTED;
			}
			OnManikinConnectTimeout?.Invoke(this, null);
		}



		/// <summary>
		/// Runs in two phases: for a CONNECTING or NOT_CONNECTED entry it checks the connection
		/// limit, discovers services, screens for bootloader or corrupt firmware and authenticates;
		/// it then marks the entry CONNECTED and reads lifetime data, firmware, serial and battery.
		/// Every outcome is reported through OnManikinConnected, except the bootloader path, which
		/// raises OnManikinConnectedRequiresFirmwareUpgrade, and the silent return for a device
		/// that has already dropped.
		/// </summary>
		private async void ManikinConnected(object sender, DeviceConnectionEventArgs e)
		{
			Log.Info("device_connect.connected", 
			    new Dictionary<string, string>
			    {
			        {"device_Id", e.Device.ID.ToString()},
			        {"device_name", e.Device.Name }
			    });
			var existingManikin = ManikinFromId(e.Device.ID);
			// Only devices already added by discovery are accepted; any other connection is
			// reported as a failure and is not disconnected.
			if (existingManikin == null)
			{
				OnManikinConnected?.Invoke(this, DeviceConnectionEventArgsHelper.SetInFailureState(e,"Could not connect to the device"));
				return;
			}
			existingManikin.Device = e.Device;
            Log.Info("existingManikin_name", new Dictionary<string, string> {{"Device_Name",existingManikin.DeviceName } } );

		    // An entry that is already CONNECTED skips the limit check and authentication and goes
		    // straight to refreshing its data.
		    if (existingManikin.ConnectionState == ConnectionState.CONNECTING ||
		        existingManikin.ConnectionState == ConnectionState.NOT_CONNECTED)
		    {
		        try
		        {
		            // Counts only CONNECTED entries, so this manikin, still CONNECTING, is not
		            // included: with 6 already connected, this one would be the 7th and gets
		            // disconnected.
		            var maxConnections = Manikins.Where(x => x.ConnectionState == ConnectionState.CONNECTED).Count();
		            if (maxConnections >= 6)
		            {
		                DisconnectDevice(e.Device);
		                OnManikinConnected?.Invoke(this, DeviceConnectionEventArgsHelper.SetInFailureState(e, "More connections than allowed"));
		                return;
		            }
		             
		            // Returns without raising any event when the link has already dropped.
		            if (e.Device.State == DeviceState.Disconnected) return;

		            e.Device.Characteristics = await _serviceHelper.FindAndAddServicesAndCharacteristicsAsync(e.Device);

		            // In the check below, the asynchronous corruption checks run only when the
		            // earlier conditions are false.
		            var device = new SeldetoDevice(e.Device);

                    // if device is in boot mode or main module is corrupt, make user upgrade device using Nordik tools
		            if (e.Device.isBootloaderMode || await e.Device.isResusciMainCpuStateInvalid
		                                          || await device.isResusciModuleCorruptAsync())
		            {
		                //dfu device, authentication will fail
                        if (!e.Device.isBootloaderMode)
		                { 
                            // Authentication is attempted only outside bootloader mode; the entry
                            // stays CONNECTING because the CONNECTED assignment below is never
                            // reached.
                            await device.AuthenticateAsync();
		                }
		                OnManikinConnectedRequiresFirmwareUpgrade?.Invoke(this, e);
		                return;
		            }
		        
		            await device.AuthenticateAsync();
		        }
		        catch (Exception ex)
		        {
		            // Any exception in this phase, including a failed authentication, both
		            // disconnects and reports a failure.
		            DisconnectDevice(e.Device);
		            OnManikinConnected?.Invoke(this,
		                DeviceConnectionEventArgsHelper.SetInFailureState(e, ex.Message));
		            return; //Disconnect because authentication failed for some reason

		        }

		    }

		    try
		    {
                // Set before any reads, so the limit count of later connections includes this
                // manikin even while its data is still loading.
                existingManikin.ConnectionState = ConnectionState.CONNECTED;

			    Log.Debug("Training : Find and add services. " + e.Device.DisplayName);
			    // Characteristics are discovered again only when the manikin has none.
			    if (existingManikin.Characteristics == null)
			    {
			        existingManikin.Device.Characteristics =
			            await _serviceHelper.FindAndAddServicesAndCharacteristicsAsync(e.Device);
			    }

				// Runs before the firmware reads, so an exception here skips all later steps and
				// goes to the failure path.
				if (LogLifetimeData)
				{
					await LifetimeLogger.ReadLifetimeDataAndLogToCloud(e.Device);

				}


                var factory = CharacteristicsHelper ?? new SeldetoCharacteristicsHelper(existingManikin.Characteristics);
				existingManikin.FirmwareVersion = await factory.GetFirmwareVersion();
				existingManikin.SerialNumber = await factory.GetSerialNumber();

				Log.Debug("char count {0}", e.Device.Characteristics.Count());

			    Log.Debug("Started settings update for " + e.Device.Name);

			    if (!string.IsNullOrWhiteSpace(existingManikin.FirmwareVersion))
			    {
			        // Country is passed to both calls in this order, because the checker evaluates
			        // the device and country given to SetDevice.
			        _firmwareUpdateChecker.SetDevice(e.Device, Country);
			        var upgrade = await _firmwareUpdateChecker.IsUpdateAvailable(Country);

			        // A country-specific or back-to-default upgrade is handed to handlers together
			        // with its status; in that case NewFirmwareUpgradeAvailable and the force flag
			        // are not updated here.
			        if (upgrade.UpgradeFromSpecificToDefaultFirmware || upgrade.UpgradeToCountryFirmware)
			        { 
                        OnManikinConnectedLocationFirmwareUpgrade?.Invoke(this, new Firmware.FirmwareUpgradeEventArgs(e, upgrade));
			        }
			        else
			        {
			            existingManikin.NewFirmwareUpgradeAvailable = upgrade.UpgradeDefaultFirmware;
			            await IsManikinRequiredForceFirmwareUpdate(existingManikin, BleConstants.DeviceType.LittleBaby);
			        }
			    }

			    existingManikin.LowBattery = await existingManikin.GetBatteryLevelAsync() == BleConstants.BatteryLevel.Low;

                // This wrapper is used only to log the 15-compressions support.
                var device = new SeldetoDevice(e.Device);
                
			    Log.Info("Training device connected",
			        new Dictionary<string, string>
			        {
			            {"device name", e.Device.DisplayName},
			            {"Serial Number", existingManikin.SerialNumber},
			            {"Firmware revision", existingManikin.FirmwareVersion},
			            {"NewFirmwareUpgradeAvailable", existingManikin.NewFirmwareUpgradeAvailable.ToString()},
			            {"Manikin Type", e.Device.ManufacturerData.DeviceType.ToString()},
			            {"Supports15CompressionsMode", device.Supports15CompressionsMode.ToString()}
			        });


            
			    Log.Debug(string.Format("Finished connecting to {0} ({1}) NewFirmwareUpgradeAvailable: {2}",
			        existingManikin.Device.DisplayName, existingManikin.Device.Name,
			        existingManikin.NewFirmwareUpgradeAvailable));

			    // Raises OnManikinAdded before the OnManikinConnected success event below.
			    AddOrUpdateManikin(existingManikin, true);
		    }
		    catch (Exception exception)
		    {
		        // A failure in this phase does not disconnect, and the state set above stays
		        // CONNECTED.
		        OnManikinConnected?.Invoke(this, DeviceConnectionEventArgsHelper.SetInFailureState(e, exception.Message));
		        return;
		    }

			OnManikinConnected?.Invoke(this, e);
		}

	    private async Task IsManikinRequiredForceFirmwareUpdate(IManikin manikin, BleConstants.DeviceType deviceType)
	    {
	        manikin.IsRequiredForceFirmwarUpdate = false;

	        if (manikin.Device.ManufacturerData.DeviceType == deviceType)
	        {
	            var installed = new System.Version(await manikin.Device.GetFirmwareRevisionStringAsync());
	            var expected = new System.Version(_expectedLittleBabyFirmwareVersion);

	            manikin.IsRequiredForceFirmwarUpdate = expected > installed;
	        }
	    }

        /// <summary>
        /// The entry is marked CONNECTING before the adapter call, so ManikinConnected takes the
        /// authentication branch. For an unknown ID the adapter still connects, and
        /// ManikinConnected then reports a failure.
        /// </summary>
        public void ConnectToDevice(IDevice device)
		{
			SetManikinAsConnected(device.ID);
			_adapter.ConnectToDevice(device);
		}

		/// <summary>
		/// Leaves Manikins unchanged; the entry is removed only when the adapter raises its
		/// disconnected event.
		/// </summary>
		public void DisconnectDevice(IDevice device)
		{
			_adapter.DisconnectDevice(device);
		}

		/// <summary>
		/// Entries that are still CONNECTING are not disconnected.
		/// </summary>
		public void DisconnectAllDevices()
		{
			foreach (var device in Manikins.Where(x=> x.ConnectionState==ConnectionState.CONNECTED))
			{
				_adapter.DisconnectDevice(device.Device);
			}
		}

        /// <summary>
        /// The flag is passed straight to the adapter.
        /// </summary>
        public async Task StartScanningAsync(bool autoStopScan)
        {
            await _adapter.StartScanningForDevices(autoStopScan);
        }

        public void StopScanning()
        {
            _adapter.StopScanningForDevices();
        }

        /// <summary>
        /// If the rename service throws, the method stops before the local name is cleared or the
        /// device is disconnected.
        /// </summary>
        public async Task RenameDevice(IManikin manikin, string newName)
        {
            await _renameService.RenameManikinAsync(manikin,newName);

            IManikin manikinToRename = ManikinFromId(manikin.Device.ID);
            // Clears the local override, so the logged name below and later reads come from
            // DeviceName.
            manikinToRename.RenamedDeviceName = null;

            Log.Info(
                "Rename_Device",
                new Dictionary<string, string>() {
                    {"OldName", manikin.Device.Name},
                    {"NewName", manikinToRename.DeviceName}
                });

            // The disconnect triggers ManikinDisconnected, which removes the entry from Manikins.
            DisconnectDevice(manikin.Device);

        }

		[Obsolete("This function should not be used. This should be controlled by the Bluetoothmanager")]
        public void AddOrUpdateManikin(IManikin manikin, bool addToTop = false)
		{
			// A null manikin throws rather than being ignored.
			if (manikin == null)
			{
				throw new Exception("Cannot add a device that is not defined");
			}

			// Removes any entry with the same ID first, so each ID appears at most once after the
			// add.
			Manikins.RemoveAll(x => x.ID == manikin.ID);
			Manikins.Add(manikin);

		
			Log.Debug("Added {0} to IosApplication.Devices", manikin?.ID);

			OnManikinAdded?.Invoke(this,new DeviceConnectionEventArgs { Device = manikin.Device});
		}

		/// <summary>
		/// Returns null when no entry matches the ID.
		/// </summary>
		public IManikin ManikinFromId(Guid id)
		{
			return Manikins.FirstOrDefault(x => x.ID.Equals(id));
		}

		/// <summary>
		/// Services are discovered and the device is authenticated on every call, before the
		/// settings write.
		/// </summary>
		public async Task<SELDETO.Guidelines.Guidelines> UpdateSettingsOnDeviceAsync(IManikin manikin, bool enablePreventilations, bool enableAudio, bool deepWrite = true, bool is15CompressionsSupported = false, bool enable15CompressionsPerCycle = false, bool isRaceMode = false)
		{
			await _serviceHelper.FindAndAddServicesAndCharacteristicsAsync(manikin.Device);
			await manikin.AuthenticateAsync();
			return await manikin.UpdateSettingsAsync(enablePreventilations, enableAudio, deepWrite, is15CompressionsSupported, enable15CompressionsPerCycle, isRaceMode);
		}

		/// <summary>
		/// Despite its name, this sets CONNECTING and the start time; CONNECTED is set only by
		/// ManikinConnected.
		/// </summary>
		public void SetManikinAsConnected(Guid id)
		{
			var manikin = ManikinFromId(id);
			if (manikin != null)
			{
				manikin.ConnectionState = ConnectionState.CONNECTING;
				manikin.StartConnectingTime = DateTime.Now;
			}
		}

		/// <summary>
		/// Removes the entry instead of changing its state, so the manikin has to be rediscovered
		/// before it can reconnect.
		/// </summary>
		public void SetManikinAsDisconnected(Guid deviceId)
		{
			Log.Debug("deviceId {0}", deviceId);
			var manikin = ManikinFromId(deviceId);
			if (manikin != null)
			{
				Log.Debug("Found {0} in existing device collection", deviceId);

				Manikins.Remove(manikin);
			}
			else
			{
				Log.Debug("Did not find {0} in existing device collection", deviceId);
			}
		}

		[Obsolete("This function should not be used. This should be controlled by the Bluetoothmanager")]
		public void RemoveDevice(IDevice device)
		{
			RemoveDevice(device.ID);
		}

		[Obsolete("This function should not be used. This should be controlled by the Bluetoothmanager, and you should call DisconnectDevice")]
		public void RemoveDevice(Guid deviceId)
		{
			// Counts null entries as well, and logs before the removal takes place.
			Log.Debug("Removed {0} devices from devices out of {1}", Manikins.Count(x=> x==null || x.ID == deviceId), Manikins.Count());

			lock (Manikins)
			{
				Manikins.RemoveAll(x => x == null || x.ID == deviceId);
			}
		}

        /// <summary>
        /// A failure while removing the entry is logged, and OnManikinDisconnected is still raised.
        /// </summary>
        private void ManikinDisconnected(object sender, DeviceConnectionEventArgs e)
		{
			try
			{
				SetManikinAsDisconnected(e.Device.ID);
			}
			catch (Exception ex)
			{
				Log.Error("Could not set device as disconnected",ex,"DeviceDisconnectedError01");

			}

			OnManikinDisconnected?.Invoke(this, e);
		}

		/// <summary>
		/// OnManikinSeen fires for every advertisement before any filtering.
		/// </summary>
		private void ManikinDiscovered(object sender, DeviceDiscoveredEventArgs e)
	    {
	        OnManikinSeen?.Invoke(this, e);

	        // The advertised name must match exactly; such devices are added without the
	        // signal-strength filter below.
	        if (e.Device.Name == "DfuTarg")
	        {
	            var dfuDevice = ManikinFromId(e.Device.ID);
	            if (dfuDevice == null)
	            {
	                dfuDevice = new Manikin(e.Device) { ConnectionState = ConnectionState.NOT_CONNECTED };
	            }

	            // An entry that already exists is left as it is, so an advertisement never
	            // replaces a tracked manikin.
	            if (!Manikins.Exists(dev => dev.ID == dfuDevice.ID))
	            {
	                AddOrUpdateManikin(dfuDevice);
	            }
	        }
	        else if (e.Device.ManufacturerData != null && e.Device.ManufacturerData.IsSeldetoCompatibleDevice(e.Device.Name))
            {
                
                var device = ManikinFromId(e.Device.ID);
                if (device == null)
                {
                    // Only new devices with a reading from -80 up to, but not including, 0 are
                    // added: -75 is added, while -85 or 0 is skipped until a later advertisement
                    // falls in range.
                    if (e.Device.Rssi >= -80 &&
                        e.Device.Rssi < 0)
                    {
                        device = new Manikin(e.Device) {ConnectionState = ConnectionState.NOT_CONNECTED};
                        lock (Manikins)
                        {
                            AddOrUpdateManikin(device);
                        }
                    }
                }

            }
	    }
	}


    /// <summary>
    /// Changes the given event args in place and returns the same instance, so the caller's object
    /// also shows the failure.
    /// </summary>
    internal class DeviceConnectionEventArgsHelper
    {
        public static DeviceConnectionEventArgs SetInFailureState(DeviceConnectionEventArgs evt, string errorMessage)
        {
            evt.ErrorMessage = errorMessage;
            evt.Status = BleConstants.GattCallbackStatus.Failure;
            return evt;
        }
    }

}
