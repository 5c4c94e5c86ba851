/*
 * Runs a Nordic DFU firmware update on one BLE device and turns the library's listener callbacks
 * into this program's DFU events, progress reports and an awaitable task. The constructor
 * registers a progress listener and prepares an initiator for the device address. StartAsync or
 * Start then picks the zip (a file path if given, otherwise a resource id), builds the log
 * dictionary and launches DfuService. Library states are translated to the PCL DfuState and cached
 * with the latest progress, and both are pushed to the caller's IProgress together. The shared
 * completion source ends with DfuCompleted on success or a DfuException on failure, whichever
 * comes first.
 */
namespace Zalrevel.Droid.Common.DFU
{
    using System;
    using System.Collections.Generic;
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
    using DfuState = PCL.BLE.DFU.DfuState;
    using DfuServiceListenerHelper = Dfu.DfuServiceListenerHelper;
    using DfuServiceInitiator = Dfu.DfuServiceInitiator;

    public class NordicDfu : INordicDfu
    {
        /// <summary>
        /// Registered with the DFU library for this instance's lifetime; its three events feed
        /// DfuFailed, DfuProgressChanged and DfuStateChanged, and Dispose unregisters it.
        /// </summary>
        private readonly DfuProgressListener _progressListener;
        /// <summary>
        /// Settled at most once: by DfuStateChanged on DfuCompleted, by DfuFailed, or by the
        /// timeout in StartAsync; because Try* calls are used, later outcomes change nothing.
        /// </summary>
        private readonly TaskCompletionSource<DfuState> _dfuOperationTcs;
        /// <summary>
        /// Holds 0 when the path constructor is used, and a non-blank _zipFilePath then takes
        /// precedence.
        /// </summary>
        private readonly int _zipFileReference;
        private readonly string _zipFilePath;

        private readonly Context _context;
        private readonly DfuServiceInitiator _initiator;
        /// <summary>
        /// Assigned by StartAsync or Start, so Pause and Resume need one of those to have run
        /// first.
        /// </summary>
        private DfuServiceController _controller;
        /// <summary>
        /// Created on start with device id, firmware and device name; DfuFailed appends error
        /// fields to it.
        /// </summary>
        private Dictionary<string, string> _logData;
        private readonly IDevice _device;
        private string _module;
        private IProgress<Tuple<DfuState, PCL.BLE.DFU.DfuProgress>> _stateProgress;
        /// <summary>
        /// The last translated state and last progress are kept so that every report to
        /// _stateProgress carries both, whichever callback triggered it.
        /// </summary>
        private DfuState _dfuState;
        private PCL.BLE.DFU.DfuProgress _dfuProgress;

        public event EventHandler<PCL.BLE.DFU.DfuProgress> DfuProgress;
        public event EventHandler<DfuErrorEvent> DfuError;
        public event EventHandler<DfuState> DfuStateChange;

        /// <summary>
        /// The resource reference is 0 here; starting uses _zipFilePath whenever it is not blank.
        /// </summary>
        public NordicDfu(string zipFilePath, IDevice device)
            : this(0, device)
        {
            _zipFilePath = zipFilePath;
        }

        public NordicDfu(int zipFileReference, IDevice device)
        {
            _zipFileReference = zipFileReference;
            _context = Application.Context;
            _device = device;
            
            _progressListener = new DfuProgressListener();
            _progressListener.DfuFailed += DfuFailed;
            _progressListener.DfuProgressChanged += DfuProgressChanged;
            _progressListener.DfuStateChanged += DfuStateChanged;

            // Callbacks reach this instance from the first start on, until Dispose unregisters the
            // listener.
            DfuServiceListenerHelper.RegisterProgressListener(_context, _progressListener);

            // From API 26 (Android 8.0) a notification channel must exist before the DFU service
            // can post its notification.
            if ((int)Build.VERSION.SdkInt >= 26)
                DfuServiceInitiator.CreateDfuNotificationChannel(_context);

            _initiator = new DfuServiceInitiator(device.Address);
            // Enables packet receipt notifications and the library's experimental buttonless
            // switch to DFU mode in Secure DFU.
            _initiator.SetPacketsReceiptNotificationsEnabled(true);
            _initiator.SetUnsafeExperimentalButtonlessServiceInSecureDfuEnabled(true);

            _dfuOperationTcs = new TaskCompletionSource<DfuState>();
        }
        
        private void DfuStateChanged(object sender, DfuStateChange stateChange)
        {
            Log.Info("DfuStateChange"+stateChange.DfuState.ToString(), _logData);

            // Subscribers get the translated state before it is cached; an unknown library state
            // throws in TranslateDfuState and stops this handler here.
            DfuStateChange?.Invoke(this, TranslateDfuState(stateChange.DfuState));

            _dfuState = TranslateDfuState(stateChange.DfuState);
            // The reporter gets the new state together with the most recent progress, which is
            // null until the first progress callback.
            _stateProgress?.Report(Tuple.Create(_dfuState, _dfuProgress));

            if (_dfuState == DfuState.DfuCompleted)
            {
                // TrySetResult returns false when the task has already finished, for example after
                // DfuFailed faulted it, and that case is only logged.
                if (!_dfuOperationTcs.TrySetResult(_dfuState))
                {
                    Log.Debug("Unable to set result");
                }
            }
        }

        /// <summary>
        /// Maps library states one to one onto the PCL DfuState, except DeviceConnected and
        /// DeviceConnecting, which both become Connecting; any other value throws.
        /// </summary>
        private DfuState TranslateDfuState(Dfu.DfuState dfuState)
        {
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
            // The label is "NaN Module" when unset, otherwise the second '/'-separated segment:
            // resource name "pkg:raw/fw_app" gives "fw_app", while "a/b/c" gives "b".
            string tem = string.IsNullOrWhiteSpace(_module) ? "NaN Module" : _module.Contains("/") ? _module.Split('/')[1] : _module;
            // The cached copy and the event argument are separate objects with equal values; the
            // reporter gets the cached one, paired with the current state.
            _dfuProgress = new PCL.BLE.DFU.DfuProgress(dfuProgress.CurrentPart, dfuProgress.PartsTotal, dfuProgress.Percent, dfuProgress.Speed, dfuProgress.AvgSpeed, tem);
            _stateProgress?.Report(Tuple.Create(_dfuState, _dfuProgress));
            DfuProgress?.Invoke(this, new PCL.BLE.DFU.DfuProgress(dfuProgress.CurrentPart, dfuProgress.PartsTotal, dfuProgress.Percent, dfuProgress.Speed, dfuProgress.AvgSpeed, tem));
        }
        
        private void DfuFailed(object sender, Dfu.DfuError dfuError)
        {
            // Each error field is added on the first failure and appended with ';' on later ones,
            // so messages "X" then "Y" give "X;Y"; _logData is created on start.
            if (!_logData.TryAdd("DfuError", dfuError.Message)) _logData["DfuError"] = $@"{_logData["DfuError"]};{dfuError.Message}";
            if (!_logData.TryAdd("DfuErrorId", dfuError.Error.ToString())) _logData["DfuErrorId"] = $@"{_logData["DfuErrorId"]};{dfuError.Error}";
            if (!_logData.TryAdd("DfuErrorType", dfuError.ErrorType.ToString())) _logData["DfuErrorType"] = $@"{_logData["DfuErrorType"]};{dfuError.ErrorType}";

            Log.Info("DfuFail", _logData);
            
            // The first outcome wins: if the task already finished, the exception is dropped and
            // this is logged; the exception is tagged with Connect mode in every case.
            if (!_dfuOperationTcs.TrySetException(new DfuException(dfuError.Message, _device, DfuOperationMode.Connect)))
            {
                Log.Debug("Unable to set exception");
            }
            else
            {
                Log.Debug("_dfuOperationTcs resolved with completed");
            }

            // The DfuError event fires whether or not the task accepted the exception.
            DfuError?.Invoke(this, new DfuErrorEvent(dfuError.Message, _device, DfuOperationMode.Connect));
        }

        public Task<DfuState> StartAsync(DfuOperationMode dfuOperationMode,
            IProgress<Tuple<DfuState, PCL.BLE.DFU.DfuProgress>> stateProgress)
        {
            // Stored before the service starts so that the earliest state and progress callbacks
            // can report to it.
            _stateProgress = stateProgress;

            // A non-blank path wins over the resource id; in the resource case the module label is
            // the Android resource name of the id.
            if (string.IsNullOrWhiteSpace(_zipFilePath))
            {
                _initiator.SetZip(_zipFileReference);
                _module = _context.Resources.GetResourceName(_zipFileReference);
            }
            else
            {
                _initiator.SetZip(_zipFilePath);
                _module = _zipFilePath;
            }

            _logData = new Dictionary<string, string> {
                {"DeviceId", _device.ID.ToString()},
                {"FW", _module},
                {"DeviceName", _device.DisplayName}
            };
            Log.Info("DfuStart", _logData);

            // Launches the library's DfuService for the configured device; the returned controller
            // is what Pause and Resume drive.
            _controller = _initiator.Start(_context, Class.FromType(typeof(DfuService)));

            // After 300000 ms (five minutes), a task that has not run to completion is faulted
            // with "Update Timed Out"; TrySetException leaves an already faulted task unchanged.
            Task.Delay(300000).ContinueWith(x =>  //5 min Delay
            {
                Log.Debug("_dfuOperationTcs.Task.Status: {0}", _dfuOperationTcs.Task.Status);

                if (_dfuOperationTcs.Task.Status != TaskStatus.RanToCompletion)
                {
                    _dfuOperationTcs.TrySetException(new System.Exception("Update Timed Out"));
                    return;
                }

                Log.Debug("_dfuProgress?.ProgressPercent: {0}", _dfuProgress?.ProgressPercent);

                if (_dfuProgress?.ProgressPercent >= 100)
                {
                    _dfuOperationTcs.TrySetResult(DfuState.DfuCompleted);
                }
            });

            // Every call returns the same task, because the completion source is created once in
            // the constructor.
            return _dfuOperationTcs.Task;
        }
        
        public void Dispose()
        {
            // Unregisters first, then releases the listener, initiator and controller; the
            // controller is null if no start ever ran.
            DfuServiceListenerHelper.UnregisterProgressListener(_context, _progressListener);
            _progressListener?.Dispose();
            _initiator?.Dispose();
            _controller?.Dispose();
        }

        public void Resume()
        {
            Log.Info("DfuResume", _logData);
            // _controller is only assigned by a start, so this needs StartAsync or Start to have
            // been called.
            _controller.Resume();
        }

        public void Pause()
        {
            Log.Info("DfuPause", _logData);
            // Like Resume, this relies on _controller having been assigned by a start.
            _controller.Pause();
        }

        /// <summary>
        /// Does the same setup and launch as StartAsync, but sets no reporter, arms no timeout and
        /// returns nothing; callers follow the run through the DfuProgress, DfuError and
        /// DfuStateChange events.
        /// </summary>
        public void Start(DfuOperationMode dfuOperationMode)
        {
            if (string.IsNullOrWhiteSpace(_zipFilePath))
            {
                _initiator.SetZip(_zipFileReference);
                _module = _context.Resources.GetResourceName(_zipFileReference);
            }
            else
            {
                _initiator.SetZip(_zipFilePath);
                _module = _zipFilePath;
            }

            _logData = new Dictionary<string, string> {
                {"DeviceId", _device.ID.ToString()},
                {"FW", _module},
                {"DeviceName", _device.DisplayName}
            };
            Log.Info("DfuStart", _logData);

            _controller = _initiator.Start(_context, Class.FromType(typeof(DfuService)));
        }
    }
}
