/*
 * Runs a Nordic DFU update of one BLE device from a firmware zip stored as an Android resource.
 * Once the library reports completion, it reconnects so that the returned task yields the
 * reconnected IDevice. The constructor wires a library progress listener to this class's handlers
 * and prepares an initiator, setting a packet receipt notification value of 1 on listed Huawei
 * models for devices whose manufacturer data has IsLittleManikin set. StartNordicFirmwareUpdate
 * sets the zip, logs the start and launches DfuService after a 3 s delay. State callbacks cache
 * the translated state, route aborts to the failure path and settle the completion source, while
 * progress callbacks push the cached state with the new progress to the caller and to the
 * DfuProgress event.
 */
namespace Zalrevel.Droid.Common.DFU
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Android.App;
    using Android.Content;
    using Android.OS;
    using PCL.BLE.DFU;
    using PCL.Bluetooth.BLE;
    using PCL.Common.Helpers;
    using Xamarin.Dfu.Android;
    using Dfu;
    using Java.Lang;
    using SELDETO.Droid.Bluetooth.LE;
    using DfuState = PCL.BLE.DFU.DfuState;
    using DfuServiceListenerHelper = Dfu.DfuServiceListenerHelper;
    using DfuServiceInitiator = Dfu.DfuServiceInitiator;

    public class NordicFirmwareUpdate : IDisposable
    {
        private readonly DfuProgressListener _progressListener;
        /// <summary>
        /// Resolves to the reconnected device, or to null in bootloader or main-module-invalid
        /// mode, or faults on failure or abort; it is created once per instance.
        /// </summary>
        private readonly TaskCompletionSource<IDevice> _dfuOperationTcs;
        private readonly int _zipFileReference;
        /// <summary>
        /// The display label derived from the resource name, used in every progress object and in
        /// the log data.
        /// </summary>
        private string _formattedModuleFirmware;

        private readonly Context _context;
        private readonly DfuServiceInitiator _initiator;
        private DfuServiceController _controller;
        private Dictionary<string, string> _logData;
        private IDevice _device;
        private string _moduleFirmware;
        private IProgress<Tuple<DfuState, PCL.BLE.DFU.DfuProgress>> _stateProgress;
        private DfuState _dfuState;
        private PCL.BLE.DFU.DfuProgress _dfuProgress;
        private bool _isCanModule;
        /// <summary>
        /// Together with _isResusciMainModuleInvalidMode, this flag makes completion skip the
        /// reconnect.
        /// </summary>
        private bool _isBootloaderMode;
        private bool _isResusciMainModuleInvalidMode;
        /// <summary>
        /// When this is null, LogManikinData does not rebuild _logData.
        /// </summary>
        private string _manikinSerialNumber;
        private string _moduleName;

        private const string Huawei = "HUAWEI";

        /// <summary>
        /// The values are Build.Model codes that IsHuaweiModel matches exactly; the keys are not
        /// read.
        /// </summary>
        private Dictionary<string, string> HuaweiModels = new Dictionary<string, string>
        {
            { "P20_Lite", "ANE-LX1" },
            { "P30_Lite", "MAR-LX1A" },
            { "Mate20_Lite", "SNE-LX1" },
            { "PSmart", "FIG-LX1" },
            { "Mate10_Lite", "RNE-L21" },
            { "P8_Lite", "PRA-LX1" },
            { "MediaPad_M5_Lite", "JDN2-W09" },
            { "MediaPad_M5", "CMR-W09" }
        };

        public event EventHandler<PCL.BLE.DFU.DfuProgress> DfuProgress;

        public NordicFirmwareUpdate(int zipFileReference, IDevice device, string moduleName, bool isCanModule,
            bool isBootloaderMode, bool isResusciMainModuleInvalidMode = false, string serialNumber = null,
            ushort packetReceiptNotificationParameter = 0)
        {
            _zipFileReference = zipFileReference;
            _context = Application.Context;
            _device = device;

            _progressListener = new DfuProgressListener();
            _progressListener.DfuFailed += DfuFailedAsync;
            _progressListener.DfuProgressChanged += DfuProgressChanged;
            _progressListener.DfuStateChanged += DfuStateChanged; ;

            _isCanModule = isCanModule;
            _isBootloaderMode = isBootloaderMode;
            _isResusciMainModuleInvalidMode = isResusciMainModuleInvalidMode;
            _manikinSerialNumber = serialNumber;
            _moduleName = moduleName;

            DfuServiceListenerHelper.RegisterProgressListener(_context, _progressListener);

            // From API 26 the DFU service needs a notification channel before it can post its
            // notification.
            if ((int)Build.VERSION.SdkInt >= 26)
                DfuServiceInitiator.CreateDfuNotificationChannel(_context);

            _initiator = new DfuServiceInitiator(device.Address);
            _initiator.SetPacketsReceiptNotificationsEnabled(true);
            
            // A null ManufacturerData fails the property pattern, so the value of 1 is set only
            // for listed Huawei models with IsLittleManikin true.
            if(IsHuaweiModel() && device.ManufacturerData is { IsLittleManikin: true })
            {
                _initiator.SetPacketsReceiptNotificationsValue(1);
            }

            _dfuOperationTcs = new TaskCompletionSource<IDevice>();
        }

        /// <summary>
        /// Returns true only when Build.Manufacturer equals "HUAWEI" exactly, case included, and
        /// Build.Model equals one of the dictionary values.
        /// </summary>
        private bool IsHuaweiModel()
        {
            if(Build.Manufacturer.Equals(Huawei))
            {
                return HuaweiModels.Values.ToList().Any(model => model.Equals(Build.Model));
            }

            return false;
        }

        /// <summary>
        /// Start the Firmware Update
        /// </summary>
        /// <returns>The ble device</returns>
        public Task<IDevice> StartNordicFirmwareUpdate(IProgress<Tuple<DfuState, PCL.BLE.DFU.DfuProgress>> stateProgress)
        {
           _stateProgress = stateProgress;
           // Only the resource id form is used; a resource name such as "pkg:raw/fw_main" becomes
           // the label "fw_main", and a blank name becomes "NaN Module".
           _initiator.SetZip(_zipFileReference);
           _moduleFirmware = _context.Resources.GetResourceName(_zipFileReference);
           _formattedModuleFirmware = string.IsNullOrWhiteSpace(_moduleFirmware) ? "NaN Module" : _moduleFirmware.Contains("/") ? _moduleFirmware.Split('/')[1] : _moduleFirmware;

           LogManikinData("DFUStart");
           // The service starts 3 s later on a continuation, so _controller stays null until then
           // and Pause and Resume guard it with ?.; the task is returned without waiting for the
           // launch.
           Task.Delay(3000).ContinueWith(t =>
           {
               _controller = _initiator.Start(_context, Class.FromType(typeof(DfuService)));
           });

            return _dfuOperationTcs.Task;
        }

        /// <summary>
        /// Because this is async void, the library's callback returns at the await, before the
        /// reconnect finishes; the outcome reaches the caller only through the task.
        /// </summary>
        private async void DfuStateChanged(object sender, DfuStateChange stateChange)
        {
            // The state is only cached here; the caller sees it with the next progress callback,
            // since this handler never calls Report.
            _dfuState = TranslateDfuState(stateChange.DfuState);

            // An abort goes through the failure path with error 0, type 0 and the message "DFU
            // aborted".
            if (_dfuState == DfuState.DfuAborted)
                DfuFailedAsync(sender, new Dfu.DfuError(stateChange.DeviceAddress, 0, 0, "DFU aborted"));

            if (_dfuState == DfuState.DfuCompleted)
            {
                SELDETO.Droid.Bluetooth.LE.Adapter.Current.ConnectedDevices.TryRemove(_device.ID, out _);
                LogManikinData("DFUCompleted");

                // In these modes the task completes with null and no reconnect is tried.
                if (_isBootloaderMode || _isResusciMainModuleInvalidMode)
                {
                    _dfuOperationTcs.TrySetResult(null);
                    return;
                }

                try
                {
                    // Any exception from the reconnect faults the task instead of leaving the
                    // handler.
                    IDevice result = await SELDETO.Droid.Bluetooth.LE.Adapter.Current.ConnectToDeviceAsync(_device);
                    
                    _dfuOperationTcs.TrySetResult(result);
                }
                catch (System.Exception ex)
                {
                    _dfuOperationTcs.TrySetException(ex);
                }
            }
        }

        /// <summary>
        /// Translate the DFU state into the BLE DFU DfuState
        /// </summary>
        /// <param name="dfuState">The DFU state</param>
        private DfuState TranslateDfuState(Dfu.DfuState dfuState)
        {
            // Both connection states collapse into Connecting; an unrecognised state throws, which
            // stops DfuStateChanged before the task is settled.
            switch (dfuState)
            {
                case Dfu.DfuState.FirmwareValidating: 
                    return DfuState.FirmwareValidating;
                case Dfu.DfuState.ProcessStarting: 
                    return DfuState.ProcessStarting;
                case Dfu.DfuState.ProcessStarted:
                    return DfuState.ProcessStarted;
                case Dfu.DfuState.EnablingDfuMode:
                    return DfuState.EnablingDfuMode;
                case Dfu.DfuState.DeviceDisconnected:
                    return DfuState.DeviceDisconnected;
                case Dfu.DfuState.DeviceDisconnecting:
                    return DfuState.DeviceDisconnecting;
                case Dfu.DfuState.DfuAborted:
                    return DfuState.DfuAborted;
                case Dfu.DfuState.DfuCompleted:
                    return DfuState.DfuCompleted;
                case Dfu.DfuState.DeviceConnected:
                case Dfu.DfuState.DeviceConnecting:
                    return DfuState.Connecting;

                default:
                    throw new System.Exception("Unknown DFU state: " + dfuState);
            }
        }

        private void DfuProgressChanged(object sender, Dfu.DfuProgress dfuProgress)
        {
            // The reporter pairs this progress with the last cached state, which is DfuState's
            // default value until the first state callback.
            _dfuProgress = new PCL.BLE.DFU.DfuProgress(dfuProgress.CurrentPart, dfuProgress.PartsTotal, dfuProgress.Percent, dfuProgress.Speed, dfuProgress.AvgSpeed, _formattedModuleFirmware);
            _stateProgress?.Report(Tuple.Create(_dfuState, _dfuProgress));

            DfuProgress?.Invoke(this, new PCL.BLE.DFU.DfuProgress(dfuProgress.CurrentPart, dfuProgress.PartsTotal, dfuProgress.Percent, dfuProgress.Speed, dfuProgress.AvgSpeed, _formattedModuleFirmware));
        }

        private void DfuFailedAsync(object sender, Dfu.DfuError dfuError)
        {
            // Logs the failure message, then drops the connected-device entry and faults the task
            // with a plain Exception; if the task has already finished, TrySetException changes
            // nothing.
            LogManikinData("DFUFailed", dfuError.Message);
            SELDETO.Droid.Bluetooth.LE.Adapter.Current.ConnectedDevices.TryRemove(_device.ID, out _);

            _dfuOperationTcs.TrySetException(new System.Exception(dfuError.Message));
        }

        public void ResumeFirmwareUpdate()
        {
            Log.Info("DfuResume", _logData);
            // Does nothing while _controller is still null before the delayed start; _logData is
            // set only by LogManikinData.
            _controller?.Resume();
        }

        public void PauseFirmwareUpdate()
        {
            Log.Info("DfuPause", _logData);
            _controller?.Pause();
        }

        /// <summary>
        /// Logs only when the device has manufacturer data, and rebuilds the dictionary only when a
        /// serial number was given; otherwise the previous dictionary, possibly null, is logged.
        /// failText defaults to empty, so start and completion logs carry an empty FailureMessage.
        /// </summary>
        private void LogManikinData(string status, string failText = "")
        {
            if (_device.ManufacturerData != null)
            {
                if(_manikinSerialNumber != null)
                {
                    _logData = new Dictionary<string, string> {
                        {"DeviceId", _device.ID.ToString()},
                        {"FW", _formattedModuleFirmware},
                        {"DeviceName", _device.DisplayName},
                        {"ManikinSerialNumber", _manikinSerialNumber},
                        {"ManikinModuleName", _moduleName},
                        {"FailureMessage", failText }
                    };
                }

                Log.Info(status, _logData);
            }
        }

        public void Dispose()
        {
            // Unregisters the listener first, then releases the listener, initiator and
            // controller; _controller is null if the delayed start never ran.
            DfuServiceListenerHelper.UnregisterProgressListener(_context, _progressListener);
            _progressListener?.Dispose();
            _initiator?.Dispose();
            _controller?.Dispose();
        }
    }
}
