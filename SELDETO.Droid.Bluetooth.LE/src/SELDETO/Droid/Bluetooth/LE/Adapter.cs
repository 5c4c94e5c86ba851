/*
 * Wraps the platform Bluetooth LE adapter behind BaseAdapter. It scans through the newer scanner
 * API on Lollipop and later, or the older LeScan call below that, connects over GATT and re-raises
 * GattCallback events as its own. Manufacturer data seen at discovery is cached by address and
 * reattached when that device connects or completes a descriptor write. ConnectedDevices is keyed
 * by device ID: an entry is added on connect and removed on disconnect or when GATT errors use up
 * the retry budget. A stop requested before the minimum scan time is deferred, and a start during
 * that delay cancels the pending stop instead of starting a new scan.
 */
using Android.App;
using System;
using Android.Bluetooth;
using Android.Bluetooth.LE;
using Android.OS;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Threading;
using Zalrevel.PCL.Bluetooth.BLE;
using Zalrevel.PCL.Common.Helpers;
using Log = Zalrevel.PCL.Common.Helpers.Log;
using Zalrevel.Common.PCL;
using Android.Runtime;

namespace SELDETO.Droid.Bluetooth.LE
{
    public class Adapter : BaseAdapter
    {
        protected BluetoothManager Manager;
        protected BluetoothAdapter NativeAdapter;
        protected GattCallback GattCallback;
        /// <summary>
        /// Shared instance built with the configured scan mode and no name list, so its scans use
        /// the manufacturer-id filter from CreateScanFilter.
        /// </summary>
        public static readonly Adapter Current = new Adapter(AdapterConfig.ScanMode);

        /// <summary>
        /// Counts consecutive GATT errors; it goes back to zero on connect, on disconnect and when
        /// the retry limit is reached.
        /// </summary>
        private int _reconnectAttempts;
        /// <summary>
        /// Only one of the two scan callbacks is created, chosen by SDK level; the other stays
        /// null, which Dispose allows for with its null checks.
        /// </summary>
        private readonly ScanCallbackApi18 _bleScanCallbackApi18;
        private readonly ScanCallbackApi21 _bleScanCallbackApi21;
        private readonly ScanSettings _scanSettings;
        private readonly List<string> _scanFilterNameList;
        /// <summary>
        /// Minimum number of seconds between starting a scan and actually stopping it.
        /// </summary>
        private const int MINIMUMSTOPSCANINTERVAL = 10;
        /// <summary>
        /// Holds default(DateTime) until the first start, which GetScanningTime clamps to a very
        /// large elapsed time.
        /// </summary>
        private DateTime _startScanningTime;
        private bool _disposed;
        private bool _isScanning;

        /// <summary>
        /// True while a deferred stop is waiting; only the end of StopScan sets it back to false.
        /// </summary>
        public bool StoppingScan { get; private set; }

        /// <summary>
        /// A new source is created for each deferred stop and disposed when that StopScan call
        /// finishes.
        /// </summary>
        private CancellationTokenSource _cancellationTokenProvider;
        /// <summary>
        /// Only the handle from the most recent ConnectToDevice call is kept, and only that one is
        /// disposed.
        /// </summary>
        private BluetoothGatt _gatt;

        /// <summary>
        /// Unlike the events below, StateChanged has no empty default handler, so it is null until
        /// something subscribes; the null-conditional call in UpdateState allows for that.
        /// </summary>
        public override event EventHandler<AdapterState> StateChanged;
        public override event EventHandler<DeviceDiscoveredEventArgs> DeviceDiscovered = delegate { };
        public override event EventHandler<DeviceConnectionEventArgs> DeviceConnected = delegate { };
        public override event EventHandler<DeviceConnectionEventArgs> DeviceDisconnected = delegate { };
        public override event EventHandler<DeviceConnectionEventArgs> DeviceConnectTimeout = delegate { };
        public override event EventHandler<CharacteristicReadEventArgs> CharacteristicChanged = delegate { };
        public override event EventHandler<WriteEventArgs> CharacteristicWriteCompleted = delegate { };
        public override event EventHandler<WriteEventArgs> DescriptorWriteCompleted = delegate { };
        public override event EventHandler<CharacteristicReadEventArgs> CharacteristicReadCompleted = delegate { };
        public override event EventHandler<int> ReadRemoteRssiCompleted = delegate { };
        public override event EventHandler ScanTimeoutElapsed = delegate { };
        public override event EventHandler<DeviceConnectionEventArgs> DeviceConnectionChanged = delegate { };

        public Adapter(ScanMode scanMode = ScanMode.Balanced, List<string> scanFilterNameList = null)
        {
            NativeAdapter = BluetoothAdapter.DefaultAdapter;
            GattCallback = new GattCallback(this);
            _scanFilterNameList = scanFilterNameList;

            // The scan settings and the API 21 callback exist only on Lollipop and later; the
            // start and stop methods use the same SDK check, so they never reach the null
            // callback.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                _scanSettings = new ScanSettings.Builder().SetScanMode(scanMode).Build();
                _bleScanCallbackApi21 = new ScanCallbackApi21(this);
            }
            else
            {
                _bleScanCallbackApi18 = new ScanCallbackApi18(this);
            }

            GattCallback.DeviceConnected += (sender, e) =>
            {
                Log.Debug($"Connected to {e.Device.DisplayName}");
                _reconnectAttempts = 0;

                // The device in the connect event carries no advertisement data of its own here,
                // so the data cached at discovery is attached by address.
                if (ManufacturerDataCache.ContainsKey(e.Device.Address))
                {
                     e.Device.ManufacturerData = ManufacturerDataCache[e.Device.Address];
                }

                // The indexer overwrites any earlier entry, so connecting the same ID again
                // replaces it instead of adding a duplicate.
                ConnectedDevices[e.Device.ID] = e.Device;

                DeviceConnected?.Invoke(this, e);
            };

            GattCallback.DeviceDisconnected += (sender, e) =>
            {
                _reconnectAttempts = 0;
                ConnectedDevices.TryRemove(e.Device.ID, out var _);

                DeviceDisconnected?.Invoke(this, e);
            };

            GattCallback.CharacteristicChanged += (sender, e) => { CharacteristicChanged?.Invoke(this, e); };

            GattCallback.CharacteristicWriteCompleted += (sender, e) => { CharacteristicWriteCompleted?.Invoke(this, e); };

            GattCallback.CharacteristicReadCompleted += (sender, e) => { CharacteristicReadCompleted?.Invoke(this, e); };

            GattCallback.DescriptorWriteCompleted += (sender, e) =>
            {
                if (ManufacturerDataCache.ContainsKey(e.Device.Address))
                {
                    e.Device.ManufacturerData = ManufacturerDataCache[e.Device.Address];
                }
                DescriptorWriteCompleted?.Invoke(this, e);
            };

            GattCallback.ReadRemoteRssiCompleted += (sender, e) => { ReadRemoteRssiCompleted?.Invoke(this, e); };

            GattCallback.GattErrorOccured += (sender, e) =>
            {
                Log.Debug("Gatt error occured");
                // Errors one to five each schedule a reconnect 30 ms later; the sixth error gives
                // up, clears the counter, drops the device and reports it as disconnected.
                if (++_reconnectAttempts < 6)
                {
                    Task.Delay(30)
                        .ContinueWith(task =>
                        {
                            ConnectToDeviceAsync(e.Device);
                            Log.Debug($"Reconnecting to {e.Device.DisplayName} (attempt {_reconnectAttempts})");
                        });
                }
                else
                {
                    Log.Debug("Reconnect attempts reached its limit");
                    _reconnectAttempts = 0;
                    ConnectedDevices.TryRemove(e.Device.ID, out var _);

                    DeviceDisconnected?.Invoke(this, e);
                }
            };

            GattCallback.GattConnTimeoutOccured += (sender, e) =>
            {
                DeviceConnectTimeout?.Invoke(this, e);
            };
        }

        /// <summary>
        /// Asks the system for its list of GATT-connected devices rather than using
        /// ConnectedDevices, and compares each address to ID with a case-sensitive Equals. It also
        /// sets Manager, which Dispose later releases.
        /// </summary>
        public bool isDeviceConnected(string ID)
        {
            Manager = (BluetoothManager) Application.Context.GetSystemService("bluetooth");
            IList<BluetoothDevice> bdl = Manager.GetConnectedDevices(ProfileType.Gatt);
            foreach(BluetoothDevice bd in bdl){
                if (bd.Address.Equals(ID))
                {
                    return true;
                }
            }
            return false;
        }
        public void OnDeviceDiscovered(IDevice device)
        {
            // Overwritten on every advertisement, so the most recent manufacturer data wins.
            ManufacturerDataCache[device.Address] = device.ManufacturerData;

            DeviceDiscovered?.Invoke(this, new DeviceDiscoveredEventArgs { Device = device });
        }

        public override Task StartScanningForDevices(Guid serviceUuid)
        {
            try
            {
                // A start during a deferred stop only cancels that stop. The scan keeps running
                // and _startScanningTime is not reset, so the minimum window still counts from the
                // original start.
                if (StoppingScan)
                {
                    CancelStoppingScan();
                    return Task.CompletedTask;
                }

                if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
                {
                    NativeAdapter?.BluetoothLeScanner?.StartScan(CreateScanFilter(), _scanSettings, _bleScanCallbackApi21);
                }
                else
                {
                    NativeAdapter?.StartLeScan(_bleScanCallbackApi18);
                }

                _startScanningTime = DateTime.Now;
                _isScanning = true;
                return Task.CompletedTask;
            }
            catch (Exception e)
            {
                // Any failure while starting is wrapped with whether the native adapter is null
                // and the SDK level.
                throw new ZalrevelException("There was a problem starting scanning. _adapter is null?=" + (NativeAdapter == null) +
                                                            " SDK Version=" + Build.VERSION.SdkInt, e, "LDB70");
            }
        }

        private List<ScanFilter> CreateScanFilter()
        {
            var builder = new ScanFilter.Builder();
            var scanFilters = new List<ScanFilter>();
            // With no names, a single filter on manufacturer id 458 is used.
            if (_scanFilterNameList == null || _scanFilterNameList.Count == 0)
            {
                scanFilters.Add(builder.SetManufacturerData(ManufacturerData.ZalrevelManufacturerId,null).Build());
            }
            else
            {
                // The same builder is reused; each Build captures the name set at that moment,
                // giving one filter per name.
                foreach (string name in _scanFilterNameList)
                {
                    builder.SetDeviceName(name);
                    scanFilters.Add(builder.Build());
                }
            }

            return scanFilters;
        }

        protected override bool IsScanning => _isScanning;

        public override void StopScanningForDevices()
        {
            // A second stop request while a deferred stop is pending is ignored.
            if (StoppingScan)
            { return; }

            var currentTime = DateTime.Now;
            var totalSeconds = GetScanningTime(currentTime);

            // Example: a stop 3.4 s after starting gives a rounded 3, so StopScan(7) waits 7000
            // ms; a stop at 12 s stops at once.
            if (totalSeconds < MINIMUMSTOPSCANINTERVAL)
            {
                StoppingScan = true;
                // StopScan is not awaited, so this method returns while the delay runs in the
                // background.
                StopScan(MINIMUMSTOPSCANINTERVAL - totalSeconds);
            }
            else
            {
                StopScanningForDevicesInternal();
            }
        }

        private void StopScanningForDevicesInternal()
        {
            try
            {
                if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
                {
                    // Flushing first hands any batched results to the callback before the scan is
                    // stopped.
                    NativeAdapter?.BluetoothLeScanner?.FlushPendingScanResults(_bleScanCallbackApi21);
                    NativeAdapter?.BluetoothLeScanner?.StopScan(_bleScanCallbackApi21);
                }
                else
                {
                    NativeAdapter?.StopLeScan(_bleScanCallbackApi18);
                }
                _isScanning = false;
            }
            catch (Exception ex)
            {
                throw new ZalrevelException("There was a problem stopping scanning for devices.", ex, "LDB704");
            }
        }

        // Add Delay In StopScanningForDevices
        private async Task StopScan(int delaySec)
        {
            try
            {
                _cancellationTokenProvider = new CancellationTokenSource();
                // Cancelling the token makes Delay throw OperationCanceledException. That is
                // caught below, so the stop is skipped and scanning continues.
                await Task.Delay(delaySec * 1000, _cancellationTokenProvider.Token);

                if (!_cancellationTokenProvider.IsCancellationRequested)
                {
                    StopScanningForDevicesInternal();
                }
            }
            catch (OperationCanceledException ex)
            {
                Log.Debug(ex);
            }
            catch (Exception ex)
            {
                Log.Error("There was a problem in adding delay in stopping scan for devices.", ex, "LDB705", null);
            }

            // Both catch blocks swallow their exceptions, so this cleanup always runs, and
            // clearing StoppingScan lets a later stop request proceed.
            _cancellationTokenProvider.Dispose();
            StoppingScan = false;
        }

        private void CancelStoppingScan()
        {
            if (StoppingScan)
            {
                _cancellationTokenProvider?.Cancel();
            }
        }

        // calculate Scanning Time in Seconds
        private int GetScanningTime(DateTime currentTime)
        {
            try
            {
                // Clamps to the int range before converting. If no scan was ever started, the
                // elapsed time since default(DateTime) is huge, the result is int.MaxValue, and
                // the stop happens at once.
                if (currentTime.Subtract(_startScanningTime).TotalSeconds >  Convert.ToDouble(int.MaxValue))
                {
                    return int.MaxValue;
                }
                if(currentTime.Subtract(_startScanningTime).TotalSeconds < Convert.ToDouble(int.MinValue))
                {
                    return int.MinValue;
                }
                // Convert.ToInt32 rounds to the nearest whole second, for example 3.4 s gives 3.
                return Convert.ToInt32(currentTime.Subtract(_startScanningTime).TotalSeconds);
            }
            catch (Exception ex)
            {
                Log.Error("Failed to Calculate Scanning time", ex, "DRAD02", null);
                return 0;
            }
        }

        public override Task<IDevice> ConnectToDeviceAsync(IDevice device)
        {
            return ConnectToDeviceAsync(device, null);
        }

        public override void ConnectToDevice(IDevice device)
        {
            var nativeDevice = (BluetoothDevice)device.NativeDevice;
            // autoConnect is false, so this is a direct connection attempt over the LE transport;
            // its results arrive through the shared GattCallback.
            _gatt = nativeDevice.ConnectGatt(Application.Context, false, GattCallback, BluetoothTransports.Le);
        }

        /// <summary>
        /// Only Device instances are disconnected; any other IDevice is silently ignored.
        /// </summary>
        public override void DisconnectDevice(IDevice device)
        {
            (device as Device)?.Disconnect();
        }

        public override AdapterState State
        {
            get
            {
                if (NativeAdapter == null)
                { return AdapterState.TurnedOff; }

                // Connected and On count as turned on; every other native state, including the
                // transitional ones, counts as turned off.
                switch (NativeAdapter.State)
                {
                    case Android.Bluetooth.State.Connected:
                    case Android.Bluetooth.State.On:
                        return AdapterState.TurnedOn;

                    default:
                        return AdapterState.TurnedOff;
                }
            }
        }
        /// <summary>
        /// Raises StateChanged with the current State; nothing in this class calls it, so callers
        /// decide when.
        /// </summary>
        public void UpdateState()
        {
            StateChanged?.Invoke(this, State);
        }

        public override void Dispose()
        {
            // A second Dispose does nothing. Manager is set only after isDeviceConnected has run,
            // and may still be null here.
            if (!_disposed)
            {
                _disposed = true;
                Manager?.Dispose();
                GattCallback?.Dispose();
                _gatt?.Dispose();
                _bleScanCallbackApi18?.Dispose();
                _bleScanCallbackApi21?.Dispose();
            }
        }
    }
}
