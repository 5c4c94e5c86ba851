/*
 * Updates a connected device's firmware over Bluetooth LE. Each file goes either straight through
 * a DFU transfer, or, for files flagged as CAN modules, through a soft-DFU command on a
 * supplemental DFU service first. StartDFUAsync runs a whole firmware list in order: RunUpdates
 * reconnects for each file, calls StartBleAsync or StartCANDFUAsync, retries failures and folds
 * each file's progress into one overall percentage. A stale-progress checker and the cancellation
 * token can end that sequence early through a shared TaskCompletionSource. StartDFU is a separate
 * single-firmware path that reports only through the OnDfu* events. ReconnectDeviceAsync replaces
 * _device after each reboot and caches the supplemental characteristics into fields that the CAN
 * path reads, so a reconnect has to come before every CAN transfer.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Zalrevel.PCL.BLE.DFU;
using Zalrevel.PCL.Bluetooth.BLE;
using Zalrevel.PCL.Common.Helpers;
using SELDETO.DFU.Firmware;
using SELDETO.DFU.Firmware.Parsers;
using SELDETO.PCL.DFU.Firmware;
using SELDETO.PCL.Common;
using SELDETO.PCL.Helpers;
using Xamarin.Forms;
using DfuProgress = Zalrevel.PCL.BLE.DFU.DfuProgress;
using DfuState = Zalrevel.PCL.BLE.DFU.DfuState;

namespace SELDETO.DFU
{
    /// <summary>
    /// Holds one mutable device reference and one current DFU operation. Those are shared by every
    /// method here, so two updates must not run at the same time on the same instance.
    /// </summary>
    public class ZalrevelDfuManager : IDisposable
    {
        /// <summary>
        /// Replaced by ReconnectDeviceAsync after every reconnect, so later steps always address
        /// the most recently connected device object.
        /// </summary>
        private IDevice _device;
        private readonly INordicDfuProvider _dfuProvider;
        private readonly ISeldetoFirmwareResolver _dfuResolver;
        /// <summary>
        /// The operation for the firmware being transferred. RunUpdates replaces it for each file
        /// and disposes its NordicDfu in that file's finally block.
        /// </summary>
        private Operation _nordicDfuOperation;
        /// <summary>
        /// Set only by SetupCanListeners; the task-based StartCANDFUAsync reads it to confirm both
        /// the mode change and the end of the transfer.
        /// </summary>
        private ICharacteristic _supplementalDfuControlResponse;
        /// <summary>
        /// Set only by SetupCanListeners; the polling ChangeDfuOperationModeAsync writes the mode
        /// command to it.
        /// </summary>
        private ICharacteristic _supplementalDfuControl;
        /// <summary>
        /// Compared with BitConverter.ToString output, so it matches only a one-byte value 0x06; a
        /// value of {0x06, 0x00} becomes "06-00" and does not match.
        /// </summary>
        private readonly string FIRMWARE_UPGRADE_COMPLETE_CODE = "06";
        /// <summary>
        /// Used only by the StartDFU event path; StartDFUAsync creates its own local checker
        /// instead.
        /// </summary>
        private DfuProgressStaleChecker _dfuProgressStaleChecker;

        /// <summary>
        /// These events are raised only by StartDFU, its Nordic DFU handlers and the parameterless
        /// StartCANDFUAsync. StartDFUAsync reports through its progress argument and the task it
        /// returns.
        /// </summary>
        public event EventHandler<DfuProgress> OnDfuProgressChanged;
        public event EventHandler<DfuErrorEvent> OnDfuFailed;
        public event EventHandler<DfuState> OnDfuStateChanged;

        /// <summary>
        /// Resolves the DFU provider and the firmware resolver from the Xamarin.Forms
        /// DependencyService, so both must be registered before construction.
        /// </summary>
        public ZalrevelDfuManager(IDevice device)
        {
            _device = device;
            _dfuProvider = DependencyService.Get<INordicDfuProvider>();
            _dfuResolver = DependencyService.Get<ISeldetoFirmwareResolver>();
        }

        public async Task<bool> IsFirmwareAvailable()
        {
            return await _dfuProvider.AllowUpgradeOfDevice(_device);
        }
        
        public void Dispose()
        {
            // Releases only the current operation's NordicDfu; a stale checker created by StartDFU
            // is left untouched here.
            _nordicDfuOperation?.NordicDfu?.Dispose();
        }

        public async Task StartFirmwareUpdateAsync()
        {
            await _dfuResolver.GetFirmwares(_device);
        }

        /// <summary>
        /// Runs the full update sequence and returns the device object that is current at the end.
        /// A stale-progress timeout, a cancellation or any failure in the sequence surfaces as an
        /// exception or a cancellation from the returned task instead.
        /// </summary>
        public async Task<IDevice> StartDFUAsync(Progress<Tuple<DfuState, DfuProgress>> totalProgress, 
            CancellationToken cancellationToken, List<ISeldetoFirmware> forcedSeldetoFirmwares = null)
        {
            var updateStopwatch = Stopwatch.StartNew();
            try
            {
                // Single outcome slot shared by the stale checker, the cancellation registration
                // and the sequence below; whichever completes it first wins, because every writer
                // uses a TrySet call.
                var tcs = new TaskCompletionSource<IDevice>();
                //configure detection of stale updates
                var dfuProgressStaleChecker = new DfuProgressStaleChecker();
                // When progress stops moving, this faults tcs. RunUpdates only notices between
                // files, and the caller sees the error at the final await.
                EventHandler<DfuErrorEvent> onStaleDfuFailed = (s, errorEvent) =>
                {
                    Log.Error("dfu_upgrade.timed_out", new Exception(errorEvent.Error), "dfuUpgradeFailed02");
                    if (!tcs.TrySetException(new Exception(errorEvent.Error)))
                    {
                        Log.Debug("Unable to set timeout error", nameof(StartDFUAsync));
                    }
                };
                dfuProgressStaleChecker.OnDfuFailed += onStaleDfuFailed;
                // Feeds the checker the normalized whole-sequence percentage that RunUpdates
                // reports, so a stall in any file counts. Progress<T> raises this handler on the
                // synchronization context captured when the caller constructed it.
                totalProgress.ProgressChanged += (sender, e) => dfuProgressStaleChecker.OnDfuProgress(e.Item2.ProgressPercent);
                dfuProgressStaleChecker.Start();

// Reads _device on every call, so after a reconnect it matches against the replaced device. If the
// current device is named "DfuTarg", any device whose manufacturer data carries the device-family
// flag matches; otherwise only a device with the same ID matches.
var DeviceEqualsCriteria =
                    new Func<IDevice, bool>(x => ("DfuTarg".Equals(_device.Name) ? true == x?.ManufacturerData?.IsZalrevelDevice : x.ID == _device.ID));

                var scanningAdapter = _device.Adapter;
                // A null or empty forced list means the resolver picks the firmwares for the
                // device. Otherwise the forced list is adapted to the device by the firmware
                // parser.
                var firmwares = (forcedSeldetoFirmwares?.Count() ?? 0) <= 0 ? await _dfuResolver.GetFirmwares(_device) : await new ResusciFirmwareParser().TuneFirmwareToManikin(_device, forcedSeldetoFirmwares);

                // Cancellation only completes tcs. A transfer in progress keeps running until
                // RunUpdates reaches its next file check, and the caller's await sees the
                // cancellation.
                cancellationToken.Register(() => tcs.TrySetCanceled());
                Log.Info("dfu_upgrade.init", new Dictionary<string, string>
                {
                    { "device_id", $"{_device.ID}" },
                    { "firmwares", string.Join(",",firmwares) },
                    { "isForced", (forcedSeldetoFirmwares != null).ToString() }
                });
                // Failures are caught and stored on tcs rather than rethrown. That lets the
                // completed report, service rediscovery and TrySetResult below still run; the
                // stored exception then surfaces at the final await.
                try
                {
                    Log.Info("dfu_upgrade.sequence_started", new Dictionary<string, string>
                    {
                        { "device_id", $"{_device.ID}" },
                        { "firmwares", string.Join(",",firmwares) },
                        { "isForced", (forcedSeldetoFirmwares != null).ToString() }
                    });
                    await RunUpdates(totalProgress, tcs, DeviceEqualsCriteria, scanningAdapter, firmwares);
                    Log.Info("dfu_upgrade.sequence_completed", new Dictionary<string, string>
                    {
                        { "device_id", $"{_device.ID}" },
                        { "firmwares", string.Join(",",firmwares) },
                        { "isForced", (forcedSeldetoFirmwares != null).ToString() }
                    });
                }
                catch (Exception e)
                {
                    Log.Error("dfu_upgrade.failed", e, "dfuUpgradeFailed01");
                    if (!tcs.TrySetException(e))
                    {
                        Log.Debug("Unable to set excetpion: " + e.Message, nameof(StartDFUAsync));
                    }
                }
                finally
                {
                    // The handler is removed before disposal, so a stale timeout can no longer
                    // fault tcs once the sequence has ended.
                    dfuProgressStaleChecker.OnDfuFailed -= onStaleDfuFailed;
                    dfuProgressStaleChecker?.Dispose();
                }
                ((IProgress<Tuple<DfuState, DfuProgress>>)totalProgress).Report(
                    Tuple.Create<DfuState, DfuProgress>(DfuState.DfuCompleted,
                        new DfuProgress(0, 0, 100, 0.0, 0.0, "Completed")));

                // Services and characteristics change with new firmware, so they are rediscovered
                // on the final device before it is handed back.
                Log.Debug("Discovering services and characteristics anew", nameof(StartDFUAsync));
        
                await new SeldetoServiceHelper().FindAndAddServicesAndCharacteristicsAsync(_device);

                Log.Info("dfu_upgrade.characteristics_initialized", new Dictionary<string, string>
                {
                    { "device_id", $"{_device.ID}" },
                });

                tcs.TrySetResult(_device);
// If tcs was already faulted or canceled, the TrySetResult above has no effect, and this await
// throws that stored outcome instead of returning the device.
return await tcs.Task;
}
            finally
            {
                // Runs for success, failure and cancellation alike, so the elapsed time is logged
                // once per call.
                updateStopwatch.Stop();
                Log.Info("dfu_upgrade.time_elapsed", new Dictionary<string, string>
                {
                    { "device_id", $"{_device.ID}" },
                    { "minutes_elapsed", updateStopwatch.Elapsed.TotalMinutes.ToString()  }

                });
            }
}

        /// <summary>
        /// Updates each firmware in order. For each file it reconnects on a new adapter, picks the
        /// CAN or BLE path, retries failures, and reports overall progress scaled across all files.
        /// </summary>
        private async Task RunUpdates(IProgress<Tuple<DfuState, DfuProgress>> totalProgress, TaskCompletionSource<IDevice> tcs, Func<IDevice, bool> DeviceEqualsCriteria, IAdapter scanningAdapter, IEnumerable<ISeldetoFirmware> firmwares)
        {
            // Grows by 100 for each finished file and serves as the base that the current file's
            // percentage is added to.
            var progressPercent = 0;
            // Highest overall percentage reported so far; it keeps the reported value from moving
            // backwards between retries or files.
            var lastKnownProgressTick = 0;
            var enumerator = firmwares.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    var seldetoFirmware = enumerator.Current;

                    Log.Info("dfu_upgrade.next_firmware", new Dictionary<string, string>
                    {
                        { "device_id", $"{_device.ID}" },
                        { "firmware", seldetoFirmware.FileName }
                    });

                    // Every file starts with a new-adapter reconnect after a 200 ms wait. That
                    // reconnect also refreshes the cached supplemental characteristics that the
                    // CAN path needs. If it fails, the failure is logged and rethrown, which ends
                    // the whole sequence.
                    try
                    {

                        //reconnect to new adapter, in case the connection issue comes from there
                        await this.ReconnectDeviceAsync(200, scanningAdapter, DeviceEqualsCriteria, true);
                    }
                    catch (Exception)
                    {

                        Log.Info("dfu_upgrade.next_firmare.failed_reconnect_on_new_adapter", new Dictionary<string, string>
                        {
                            { "device_id", $"{_device.ID}" },
                            { "firmware", seldetoFirmware.FileName }
                        });
                        throw;

                    }

                    Log.Info("dfu_upgrade.next_firmware.sacrifice_adapter_connected", new Dictionary<string, string>
                    {
                        { "device_id", $"{_device.ID}" },
                        { "firmware", seldetoFirmware.FileName }
                    });

                    //Do not proceed if the precondition for further updates has failed
                    if (tcs.Task.IsCanceled || tcs.Task.IsFaulted)
                    {
                        // This point is reached when the stale checker or the cancellation token
                        // has already completed tcs. Breaking here leaves the remaining files
                        // untried, and StartDFUAsync then surfaces that outcome.
                        Log.Info("dfu_upgrade.next_firmware.task_canceled", new Dictionary<string, string>
                        {
                            { "device_id", $"{_device.ID}" },
                            { "firmware", seldetoFirmware.FileName }
                        });

                        break;
                    }


                    // Maps one file's percentage onto the whole sequence. With three files, the
                    // second file at 50% gives (100 + 50) / 3 = 50, using integer division.
                    var maskedProgress =
                        new EventHandler<Tuple<DfuState, DfuProgress>>((sender, innerProgress) =>
                        {
                            Log.Debug("DfuState: {0}, Progress: {1}", innerProgress.Item1.ToString(),
                                innerProgress.Item2?.ProgressPercent, "RunUpdates");
                            Log.Debug("Message: {0}, Avg: {1}", innerProgress.Item2?.Message,
                                innerProgress.Item2?.AvgSpeedBytesPerSecond, "RunUpdates");
                            // If the event has no progress object, the nullable sum is null, the
                            // ?? below turns it into 0, and Math.Max keeps the previous value.
                            var combinedPercent = (progressPercent + innerProgress.Item2?.ProgressPercent);
                            var normalizedPercent = combinedPercent / firmwares.Count();
                            // Math.Max stops the bar from dropping when a retry restarts a file at
                            // 0%.
                            lastKnownProgressTick = Math.Max(normalizedPercent ?? 0, lastKnownProgressTick);
                            totalProgress.Report(Tuple.Create(innerProgress.Item1,
                                new DfuProgress(0, 0, lastKnownProgressTick, 0.0, 0.0,
                                    innerProgress.Item2?.Message)));
                        });


                    // A new Progress per file, so the handler can be detached in finally without
                    // touching the caller's progress object.
                    var progress = new Progress<Tuple<DfuState, DfuProgress>>();

                    progress.ProgressChanged += maskedProgress;
                    try
                    {
                        // One operation per file; it is reused by every retry of that file.
                        _nordicDfuOperation =
                            await _dfuProvider.GetNordicDfu(_device, seldetoFirmware);

                        // Each file gets up to three attempts. retries becomes 1, 2 and 3 after
                        // successive failures, and the third failure is rethrown after one more
                        // reconnect.
                        var retries = 0;
                        while (true)
                        {
                            Log.Info("dfu_upgrade.next_firmware.attempt", new Dictionary<string, string>
                            {
                                { "device_id", $"{_device.ID}" },
                                { "firmware", seldetoFirmware.FileName },
                                { "attempt", retries.ToString() }
                            });
                            try
                            {

                                // CAN-module files go through a soft-DFU mode change first; all
                                // other files use a plain BLE DFU transfer.
                                if (_nordicDfuOperation.SeldetoFirmware.IsCanModule)
                                {
                                    var dfuState = await StartCANDFUAsync(progress, scanningAdapter, DeviceEqualsCriteria);
                                    Log.Debug("DfuStatus: {0}", dfuState, nameof(RunUpdates));
                                }
                                else
                                {
                                    var bleDfuStatus = await StartBleAsync(progress, scanningAdapter, DeviceEqualsCriteria);
                                    Log.Debug("BleDfuStatus: {0}", bleDfuStatus, nameof(RunUpdates));
                                }
                                // The file succeeded, so the retry loop ends.
                                break;
                            }
                            catch (Exception e)
                            {
                                Log.Error("dfu_upgrade.failed.update", e, e.Message, new Dictionary<string, string>
                                {
                                    {"retries",retries.ToString() },
                                });
                                // A message containing "crcerror" (case-insensitive) is not
                                // retried. It is wrapped in a user-facing message and thrown at
                                // once.
                                if (e.Message.ToLower().Contains("crcerror"))
                                {
                                    throw new Exception($"Failure during file transfer. {Environment.NewLine}If the problem persists, please consider charging your manikin{Environment.NewLine} and please turn the manikin off and on before retrying.", e);
                                }
                                // Reconnects on the existing adapter after a 2000 ms wait, so the
                                // next attempt starts against a freshly discovered device.
                                await this.ReconnectDeviceAsync(2000, scanningAdapter, DeviceEqualsCriteria);
                                retries++;
                                if (retries >= 3)
                                {
                                    throw;
                                }
                            }
                        }
                        // Marks the file as complete, so the next file's progress adds to this
                        // base.
                        progressPercent = progressPercent + 100;
                        Log.Info("dfu_upgrade.next_firmware.attempt_completed", new Dictionary<string, string>
                        {
                            { "device_id", $"{_device.ID}" },
                            { "firmware", seldetoFirmware.FileName },
                            { "attempt", retries.ToString() }
                        });
                    }
                    finally
                    {
                        // Detached on success and on failure, so later reports from a disposed
                        // operation are not forwarded.
                        progress.ProgressChanged -= maskedProgress;

                        _nordicDfuOperation?.NordicDfu?.Dispose();
                    }
                }
            }
            finally
            {
                enumerator?.Dispose();
            }
        }

        /// <summary>
        /// Performs one BLE DFU transfer. If the device is in application DFU mode, it first leaves
        /// that mode and reconnects. After the transfer it reconnects so that _device points at the
        /// rebooted device.
        /// </summary>
        private async Task<DfuState> StartBleAsync(IProgress<Tuple<DfuState, DfuProgress>> reporter, IAdapter scanningAdapter, Func<IDevice, bool> deviceEqualsCriteria)
        {
            // Queries the device's current DFU mode; Application means it is in the soft-DFU mode
            // that the CAN path uses.
            var operationMode = await DfuStateAsserter.DfuModeActive(_device);

            if (DfuOperationMode.Application == operationMode)
            {
                //Going into CAN, there might be a connection break.
                Log.Info("dfu_upgrade.exited_can", new Dictionary<string, string>
                {
                    { "device_Id", $"{_device.ID}" },
                    { "source", "ble" }
                });
                // Writes the exit command through the supplemental service; the device may drop
                // the connection afterwards.
                await ExitDfu();
                // false keeps the existing adapter; the scan then finds the device again by
                // DeviceEqualsCriteria.
                await ReconnectDeviceAsync(2000, scanningAdapter, deviceEqualsCriteria, false);

            }

            Log.Info("dfu_upgrade.start", new Dictionary<string, string>
            {
                { "source", "ble" },
                { "device_Id", $"{_device.ID}" }
            }, "StartBleAsync");

            // The transfer always targets the DFU target mode, whatever mode was active before.
            await _nordicDfuOperation.NordicDfu.StartAsync(DfuOperationMode.DfuTarget, reporter);

            Log.Info("dfu_upgrade.end", new Dictionary<string, string>
            {
                {"source", "ble" },
                { "device_Id", $"{_device.ID}" }
            });
            // The device reboots after the transfer, so a reconnect is needed before anything else
            // uses _device.
            await ReconnectDeviceAsync(2000, scanningAdapter, deviceEqualsCriteria);
            return DfuState.DfuCompleted;
        }

        /// <summary>
        /// Caches the supplemental control and control-response characteristics from the currently
        /// discovered services. It needs service discovery to have run, and it throws if the
        /// service or either characteristic is missing.
        /// </summary>
        private void SetupCanListeners()
        {
            var supplementalDfuService = _device.Services.FirstOrDefault(x => x.ID.Equals(SeldetoConstants.Service.DfuSupplemental));
            //Characteristics will change after update, make sure to refresh characteristics specific to the circumstance
            if (supplementalDfuService == null)
            {
                throw new Exception("supplementalDfuService not present");
            }

            this._supplementalDfuControlResponse = supplementalDfuService.Characteristics.FirstOrDefault(x => x.ID.Equals(SeldetoConstants.Characteristic.DfuSupplementalService.ControlResponse));
            if (_supplementalDfuControlResponse == null)
            {
                throw new Exception("supplementalDfuControlResponse not present");
            }

            this._supplementalDfuControl =
                supplementalDfuService.Characteristics.FirstOrDefault(x =>
                    x.ID.Equals(SeldetoConstants.Characteristic.DfuSupplementalService.DfuControl));
            if (_supplementalDfuControl == null)
            {
                throw new Exception("suplementalDfuControl not present");
            }
        }

        /// <summary>
        /// Performs one CAN-module transfer. It switches the device into Application DFU mode with
        /// the four-byte command, streams the file, reconnects, and then reads the control response
        /// to decide success.
        /// </summary>
        private async Task<DfuState> StartCANDFUAsync(IProgress<Tuple<DfuState, DfuProgress>> reporter, IAdapter scanningAdapter, Func<IDevice, bool> deviceEqualsCriteria)
        {
            Log.Debug("Starting CAN update", nameof(StartCANDFUAsync));
            var tcs = new TaskCompletionSource<DfuState>();
            if (_device == null)
            {
                tcs.TrySetException(new ArgumentNullException(nameof(_device)));
            }

            //CAN Update
            //Start Soft Dfu
            var operationMode = await this.ChangeDfuOperationModeAsync(DfuOperationMode.Application, this._nordicDfuOperation,
                this._supplementalDfuControl, this._supplementalDfuControlResponse);

            // The polling ChangeDfuOperationModeAsync either returns the requested mode or throws,
            // so a failed mode change leaves this method through that exception.
            Log.Debug("EnterDfuMode outcome: {0}", operationMode, nameof(StartCANDFUAsync));
            if (DfuOperationMode.Application != operationMode)
            {
                tcs.TrySetException(new Exception("Unable to enter DFU mode"));
            }
            else
            {
                // Reports 0% so the caller's progress shows the transfer is starting before any
                // data moves.
                reporter.Report(Tuple.Create<DfuState, DfuProgress>(DfuState.ProcessStarted,
                    new DfuProgress(0, 0, 0, 0.0, 0.0, "Initiating file transfer")));
                Log.Debug("Waiting for device to close all traffic", nameof(StartCANDFUAsync));
                //to be reasonably sure that the device doesn't have pending comms when we start dfu.
                await Task.Delay(TimeSpan.FromSeconds(2));
            
                //subscribe on listener for CAN ready
                Log.Info("dfu_upgrade.start", new Dictionary<string, string>
                {
                    { "source", "can_app" }
                }, "StartCANDFUAsync");
                // A failed transfer is stored on tcs and rethrown, so RunUpdates sees it and can
                // retry.
                try
                {
                    await _nordicDfuOperation.NordicDfu.StartAsync(operationMode, reporter);
                    Log.Debug(_nordicDfuOperation.SeldetoFirmware.ModuleName + " awaited complete", nameof(StartCANDFUAsync));

          
                }
                catch (Exception e)
                {
                    Log.Error(e.Message, e, "dfu_upgrade.can_module_error");
                    if (tcs.TrySetException(e))
                    {
                    Log.Debug("Can update failed", nameof(StartCANDFUAsync));
                    throw e;
                        
                    }

                    // Reached only if tcs was already completed when the transfer failed; the
                    // method then continues with the checks below.
                    Log.Debug("Failed to notify of failre in can update", nameof(StartCANDFUAsync));

                }


                // True only while tcs is still pending, which here means the transfer returned
                // without an error.
                if (tcs.Task.Status != TaskStatus.RanToCompletion && TaskStatus.Faulted != tcs.Task.Status)
                {
                    try
                    {
                        // A reconnect failure is stored on tcs rather than thrown; the response
                        // read below still runs, and the stored failure surfaces at the final
                        // await.
                        await this.ReconnectDeviceAsync(millisecondDelay: 2000, scanningAdapter: scanningAdapter, deviceEqualsCriteria: deviceEqualsCriteria);
                    }
                    catch (Exception e)
                    {
                        if (tcs.TrySetException(e))
                        {
                            Log.Debug("Can reconnced failed", nameof(StartCANDFUAsync));
                        }
                        else
                        {
                            Log.Debug("Failed to notify of failre in can reconnect", nameof(StartCANDFUAsync));
                        }

                    }

                    // The characteristic read here is the one cached by the reconnect above,
                    // because SetupCanListeners refreshes the field on the new device.
                    var supplementalDfuControlResponseRead = await _supplementalDfuControlResponse.StartReadAsync();


                    // BitConverter.ToString turns {0x06} into "06" and {0x00, 0x01} into "00-01",
                    // so only single-byte values can match the codes below.
                    var supplementalDfuReadString = BitConverter.ToString(supplementalDfuControlResponseRead.Characteristic.Value);
                    Log.Debug("_supplementalDfuControlResponse readasync: " + supplementalDfuReadString, nameof(StartCANDFUAsync));

                    var fwSuccessAndDeviceRestarting = FIRMWARE_UPGRADE_COMPLETE_CODE.Equals(supplementalDfuReadString);
                    // A response of "06" or "00" counts as a finished CAN update; any other
                    // response faults the result.
                    if (fwSuccessAndDeviceRestarting || "00".Equals(BitConverter.ToString(supplementalDfuControlResponseRead.Characteristic.Value)))
                    {
                        Log.Info("dfu_upgrade.can_module_end", new Dictionary<string, string>
                        {
                            { "source", "can_app" }
                        }, "StartCANDFUAsync");
                        
                        tcs.TrySetResult(DfuState.DfuCompleted);
                    }
                    else
                    {
                        tcs.TrySetException(new Exception("QVV3"));
                    }
                }
            }

            // Returns DfuCompleted, or throws the first exception that was stored on tcs.
            return await tcs.Task;
        }

        /// <summary>
        /// Waits, reconnects until it succeeds or has failed four times, rediscovers services, and
        /// re-caches the CAN characteristics when they apply. Afterwards _device refers to the
        /// newly connected device object.
        /// </summary>
        private async Task ReconnectDeviceAsync(int millisecondDelay, IAdapter scanningAdapter, Func<IDevice, bool> deviceEqualsCriteria, bool requestNewAdapter = false)
        {
            Log.Debug("Waiting for {0}", millisecondDelay, nameof(ReconnectDeviceAsync));
            // Gives a rebooting device time to come back before anything tries to reach it.
            await Task.Delay(millisecondDelay);

            // Evaluated once, before reconnecting. It is true if the device reports the DFU target
            // mode, or, on the same-adapter path only, if its manufacturer data has the
            // IsLittleManikin flag set. It controls how the device is authenticated and whether
            // CAN listeners are set up.
            bool isInBleDfuMode = DfuOperationMode.DfuTarget == await DfuStateAsserter.DfuModeActive(_device)
                                  ||
                                  (requestNewAdapter == false && (true == _device?.ManufacturerData?.IsLittleManikin));

            Log.Info("dfu_upgrade.dfu_reconnect.initated", new Dictionary<string, string>
            {
                { "device_id", $"{_device.ID}" },
                { "delay", millisecondDelay.ToString()  },
                { "requestNewAdapter", requestNewAdapter.ToString() },
                { "isInBleDfuMode", isInBleDfuMode.ToString() }
            });
            // Failures increment retries before the check, so attempts 0 to 3 run, four in total,
            // before "Unable to reconnect" is thrown.
            var retries = 0;
            while (true)
            {
                try
                {
                    // The same-adapter path disconnects and scans for the device again; the
                    // new-adapter path re-initializes the existing device on another adapter.
                    if (!requestNewAdapter)
                    {

                        Log.Info("dfu_upgrade.dfu_reconnect.discovery_initiated", new Dictionary<string, string>
                        {
                            { "retry_count", $"{retries}" }
                        });
                        _device.Disconnect();
                        // Scans with the caller's criteria, so a device that comes back under
                        // another ID can still be found by its manufacturer data.
                        var device = await SELDETO.PCL.DFU.Firmware.Discoverer.ScanForDeviceAsync(scanningAdapter, deviceEqualsCriteria,
                            SELDETO.PCL.DFU.Firmware.TimeoutHandler.TimeoutAction);

                        Log.Info("dfu_upgrade.dfu_reconnect.device_discovered");
                        // A short pause between discovery and connecting.
                        await Task.Delay(500);

                        var seldetoDevice = new SeldetoDevice(device);
                        await seldetoDevice.ConnectAndAuthenticateAsync(isInBleDfuMode);
                        // From here on, every method uses the reconnected device object.
                        _device = seldetoDevice.Device;


                    }
                    else
                    {
                        _device = (await new SeldetoDevice(_device).InitializeOnNewAdapter(isInBleDfuMode)).Device;
                    }

                    break;
                }
                catch (Exception ex)
                {
                    Log.Error("dfu_upgrade.dfu_reconnect.connection_attempt_failed", ex, "DFUE3",
                        new Dictionary<string, string>
                        {
                            { "device_id", $"{_device.ID}" },
                            { "attempt", $"{retries}" }
                        });
                    // Each failed attempt waits the same delay again, so a 2000 ms reconnect that
                    // fails four times waits about 10 seconds in total, counting the initial wait.
                    await Task.Delay(millisecondDelay);
                    if (++retries > 3)
                    {
                        Log.Error("dfu_upgrade.dfu_reconnect.sequence_failed", ex, "DFUE4",
                            new Dictionary<string, string>
                            {
                                { "device_id", $"{_device.ID}" },
                                { "attempt", $"{retries}" }
                            });
                        throw new Exception("Unable to reconnect");
                    }
                }
            }
			// Services are rediscovered after every successful reconnect, because a firmware
			// change can alter them.
			await new SeldetoServiceHelper().FindAndAddServicesAndCharacteristicsAsync(_device);

			// CAN characteristics are cached only when the device is outside BLE DFU mode and its
			// manufacturer data has the IsResusciManikin flag set; otherwise the cached fields
			// keep their earlier values.
			if (!isInBleDfuMode && true == _device?.ManufacturerData?.IsResusciManikin)
            {
                SetupCanListeners();
            }
            else
            {
                Log.Info("dfu_upgrade.dfu_reconnect.can_listeners_skipped");
            }
            
            Log.Info("dfu_upgrade.dfu_reconnect.characteristics_discovered", new Dictionary<string, string>
            {
                { "device_id", $"{_device.ID}" }
            });
            
        }

        /// <summary>
        /// Switches the supplemental DFU mode by writing a command and then polling the response
        /// characteristic until it reads 1. It returns the requested mode on success and throws if
        /// the mode change is refused or the reads fail, except when exiting.
        /// </summary>
        private async Task<DfuOperationMode> ChangeDfuOperationModeAsync(DfuOperationMode dfuMode,
            Operation operation,
            ICharacteristic suplementalDfuControl,
            ICharacteristic suplementalDfuResponse)
        {

            var taskCompletionSource = new TaskCompletionSource<DfuOperationMode>();
            byte[] dfuModeBytes;

            // An Application command is four bytes: mode, node id, 3 or 2, and 1. Node id "128"
            // gives [mode, 128, 3, 1]; node id "64" gives [mode, 64, 2, 1]; with no operation it
            // is [mode, 0, 0, 1].
            if (dfuMode == DfuOperationMode.Application)
            {
                dfuModeBytes = new byte[4];
                dfuModeBytes[0] = Convert.ToByte(dfuMode);
                // The node id must parse as an integer from 0 to 255; otherwise int.Parse or
                // Convert.ToByte throws.
                dfuModeBytes[1] = Convert.ToByte(operation == null ? 0 : int.Parse(operation.SeldetoFirmware.ModuleNodeId));
                dfuModeBytes[2] =
                    Convert.ToByte(operation == null ? 0 : (operation.SeldetoFirmware.ModuleNodeId.Equals("128") ? 3 : 2)); //3 for stem, 2 for head
                dfuModeBytes[3] = Convert.ToByte(1);
                Log.Info("dfu_upgrade.soft_dfu_write",
                    new Dictionary<string, string>
                    {
                        { "data", $"{dfuModeBytes[0]} {dfuModeBytes[1]} {dfuModeBytes[2]} {dfuModeBytes[3]}" }
                    });
            }
            else
            {
                // Any other mode, including the None used for exiting, is sent as a single byte.
                dfuModeBytes = new byte[1];
                dfuModeBytes[0] = Convert.ToByte(dfuMode);
                Log.Info("dfu_upgrade.soft_dfu_write",
                    new Dictionary<string, string>
                    {
                        { "data", $"{dfuModeBytes[0]}" }
                    });
            }

            var softDfuControlResponseRead =  await suplementalDfuResponse.StartReadAsync();
            var existingResponseValue = softDfuControlResponseRead.Characteristic.Value;
            
            var softDfuControlRead = await suplementalDfuControl.StartReadAsync();

            var existingDfuOperationMode = softDfuControlRead.Characteristic.Value;
            if (existingResponseValue.Equals(0x01) && existingDfuOperationMode.Equals(dfuModeBytes))
            {
                Log.Debug("already in correct dfu operation mode {0}", dfuMode, nameof(ChangeDfuOperationModeAsync));
                taskCompletionSource.TrySetResult(dfuMode);
            }
            else 
            {
                //Starting dfu will cause subsequent events to trigger.
                
                var startDfuMode = await suplementalDfuControl.WriteAsync(dfuModeBytes);

                // The write status is only logged; the polling below decides the outcome.
                Log.Debug("suplementalDfuControl.WriteAsync: {0}", startDfuMode.Status, nameof(ChangeDfuOperationModeAsync));
                // we await a valid state, but we destroy the result. This is because the awaited reslut may come far too late in the rest or flow.
                await Task.Delay(200)
                    .ContinueWith(async x =>
                    {
                        // Awaiting ContinueWith with an async lambda waits only until that
                        // lambda's first await. The polling goes on in the background and reports
                        // through taskCompletionSource, which the method awaits at the end.
                        var retries = 0;
                        try
                        {
                            byte lastValue;
                            while (true)
                            {
                                var result = await suplementalDfuResponse.StartReadAsync();
                                lastValue = result.Characteristic.Value[0];
                                Log.Debug("Read {0} from soft_dfu_write", lastValue, nameof(ChangeDfuOperationModeAsync));
                                // Only a first response byte of 1 counts as an accepted mode
                                // change.
                                if (Convert.ToByte(1).Equals(lastValue))
                                {
                                    break;
                                }

                                // Gives up after 20 reads that are not 1. With 200 ms between
                                // reads plus the first 200 ms wait, that is at least about 4
                                // seconds.
                                if (++retries >= 20)
                                {
                                    Log.Info("dfu_upgrade.soft_dfu_write.async_failed", new Dictionary<string, string>
                                        {
                                            { "response_code", lastValue.ToString() },
                                        });                                    
                                    taskCompletionSource.TrySetException(new Exception($"Unable to enter {dfuMode}"));
                                    return;
                                }
                                Log.Info("dfu_upgrade.soft_dfu_write.async_retry_200");
                                await Task.Delay(200);
                            }
                            Log.Info("dfu_upgrade.soft_dfu_write.async_success");

                            taskCompletionSource.TrySetResult(dfuMode);
                        }
                        catch (Exception readError)
                        {
                            Log.Debug("ex: " + readError.Message, nameof(ChangeDfuOperationModeAsync));

                            // When exiting, a failed read is taken as success, because the device
                            // may already have dropped the link.
                            if (DfuOperationMode.None == dfuMode)
                            {
                                Log.Info("dfu_upgrade.soft_dfu_write.exit_assumption");
                                taskCompletionSource.TrySetResult(dfuMode);
                                return;
                            }

                            if (!taskCompletionSource.TrySetException(readError))
                            {
                                Log.Debug("Unable to set trycatch exception for dfu writer", nameof(ChangeDfuOperationModeAsync));
                            }
                        }
                    });
            }
            
            // Completes only once the background polling has set a result or an exception.
            return await taskCompletionSource.Task;
        }

        public void Pause()
        {
        }
        public void Resume()
        {
        }

        /// <summary>
        /// Asks the device to leave the supplemental DFU mode by writing mode None. It returns None
        /// at once if the supplemental service is not present.
        /// </summary>
        public async Task<DfuOperationMode> ExitDfu()
        {
            var suplementalDfuService = _device.Services.FirstOrDefault(x => x.ID.Equals(SeldetoConstants.Service.DfuSupplemental));

            if (suplementalDfuService == null)
            {
                return DfuOperationMode.None;
            }

            var suplementalDfuControl = suplementalDfuService.Characteristics.FirstOrDefault(x => x.ID.Equals(SeldetoConstants.Characteristic.DfuSupplementalService.DfuControl));


            var supplementalDfuControlResponse = suplementalDfuService.Characteristics.FirstOrDefault(x => x.ID.Equals(SeldetoConstants.Characteristic.DfuSupplementalService.ControlResponse));

            // Turns on notifications for the response characteristic before the exit command is
            // written.
            if (supplementalDfuControlResponse != null)
            {
                await supplementalDfuControlResponse.StartUpdatesAsync(
                    BleConstants.CharacteristicNotification.Notification);

            }

            // Passes no operation, so the command is the single None byte.
            var operationMode = await this.ChangeDfuOperationModeAsync(DfuOperationMode.None, null,
                suplementalDfuControl, supplementalDfuControlResponse);

            Log.Debug("operationMode: {0}", operationMode, nameof(ExitDfu));
            return operationMode;
        }

        /// <summary>
        /// Event-driven single-firmware update. Results arrive through OnDfuProgressChanged,
        /// OnDfuStateChanged and OnDfuFailed, not through the returned task, because the transfer
        /// is started without being awaited.
        /// </summary>
        public async Task StartDFU(ISeldetoFirmware forcedSeldetoFirmware = null)
        {
            try
            {
                _nordicDfuOperation = await _dfuProvider.GetNordicDfu(_device, forcedSeldetoFirmware);

                _dfuProgressStaleChecker = new DfuProgressStaleChecker();
                // A progress stall is handled the same way as an error from the DFU operation
                // itself.
                _dfuProgressStaleChecker.OnDfuFailed += NordicDfuOnDfuError;

                _nordicDfuOperation.NordicDfu.DfuProgress += NordicDfuOnDfuProgress;
                _nordicDfuOperation.NordicDfu.DfuError += NordicDfuOnDfuError;
                _nordicDfuOperation.NordicDfu.DfuStateChange += NordicDfuOnDfuStateChange;


                // += copies the event's current delegate, so only handlers attached to
                // OnDfuProgressChanged before this call receive the DFU progress forwarded here.
                _nordicDfuOperation.NordicDfu.DfuProgress += OnDfuProgressChanged;

                _dfuProgressStaleChecker.Start();

                // CAN modules go through the event-based soft-DFU path and skip the BLE steps
                // below.
                if (_nordicDfuOperation.SeldetoFirmware.IsCanModule)
                {
                    await StartCANDFUAsync();
                    return;
                }


                var operationMode = await DfuStateAsserter.DfuModeActive(_device);

                if (DfuOperationMode.Application == operationMode)
                {
                    //Going into CAN, there might be a connection break.
                    Log.Info("dfu_upgrade.exit_can", new Dictionary<string, string>
                    {
                        { "device_Id", $"{_device.ID}" },
                        { "source", "ble" }
                    });
                    // Unlike StartBleAsync, this path does not reconnect after exiting; the
                    // transfer starts straight away.
                    await ExitDfu();
                }

                Log.Info("dfu_upgrade.start", new Dictionary<string, string>
                {
                    { "source", "ble" },
                    { "device_Id", $"{_device.ID}" }
                }, "StartDFU");

                // Not awaited. Completion and failure come back through NordicDfuOnDfuStateChange
                // and NordicDfuOnDfuError.
                _nordicDfuOperation.NordicDfu.Start(DfuOperationMode.DfuTarget);
            }
            catch (Exception e)
            {
                Log.Error("Dfu_upgrade.failed", e, "dfuUpgradeFailed01");

                // A setup failure is reported with the Application mode for CAN modules and the
                // DFU target mode otherwise, matching the path that would have run.
                OnDfuFailed?.Invoke(null, new DfuErrorEvent("Unable to updatefirmware: " + e.Message, _device, true == _nordicDfuOperation?.SeldetoFirmware?.IsCanModule ? DfuOperationMode.Application : DfuOperationMode.DfuTarget));
            }
        }

        /// <summary>
        /// Each progress tick moves the stale checker's last-seen percentage forward.
        /// </summary>
        private void NordicDfuOnDfuProgress(object sender, DfuProgress e)
        {
            _dfuProgressStaleChecker.OnDfuProgress(e.ProgressPercent);
        }


        /// <summary>
        /// Shared error handler for the DFU operation and the stale checker. It detaches every
        /// handler, disposes the checker and the operation, and then raises OnDfuFailed.
        /// </summary>
        private void NordicDfuOnDfuError(object s, DfuErrorEvent e)
        {
            var errorMessage = new StringBuilder(e.Error);


            // The handlers are detached first, so a late error or stall cannot run this method a
            // second time on disposed objects.
            _dfuProgressStaleChecker.OnDfuFailed -= NordicDfuOnDfuError;
            
            _nordicDfuOperation.NordicDfu.DfuProgress -= NordicDfuOnDfuProgress;

            _dfuProgressStaleChecker?.Dispose();

            _nordicDfuOperation.NordicDfu.DfuError -= NordicDfuOnDfuError;
            _nordicDfuOperation.NordicDfu.DfuStateChange -= NordicDfuOnDfuStateChange;
            _nordicDfuOperation.NordicDfu.DfuProgress -= OnDfuProgressChanged;
            _nordicDfuOperation.NordicDfu.Dispose();


            // Any message containing "crc" (case-insensitive) gets a battery hint added before it
            // is reported.
            if (errorMessage.ToString().ToLower().Contains("crc"))
            {
                errorMessage.AppendLine("Please consider changing or recharging the batteries");
            }

            // CAN modules get a new error event carrying the Application mode; other modules pass
            // the original event on unchanged.
            OnDfuFailed?.Invoke(s, _nordicDfuOperation.SeldetoFirmware.IsCanModule ? new DfuErrorEvent(errorMessage.ToString(), _device, DfuOperationMode.Application) : e);
        }

        /// <summary>
        /// Cleans up once a transfer ends and forwards every state change to OnDfuStateChanged.
        /// </summary>
        private void NordicDfuOnDfuStateChange(object s, DfuState e)
        {
            Log.Debug("dfuStatus: {0}", e, nameof(NordicDfuOnDfuStateChange));
            switch (e)
            {
                // Completed and Aborted both end the operation, so both detach all handlers and
                // dispose the checker and the operation.
                case DfuState.DfuCompleted:
                case DfuState.DfuAborted:
                    _nordicDfuOperation.NordicDfu.DfuError -= NordicDfuOnDfuError;
                    _nordicDfuOperation.NordicDfu.DfuStateChange -= NordicDfuOnDfuStateChange;
                    _nordicDfuOperation.NordicDfu.DfuProgress -= OnDfuProgressChanged;
                    _nordicDfuOperation.NordicDfu.DfuProgress -= NordicDfuOnDfuProgress;
                    _dfuProgressStaleChecker.OnDfuFailed -= NordicDfuOnDfuError;
                    _dfuProgressStaleChecker?.Dispose();
                    _nordicDfuOperation.NordicDfu.Dispose();
                    Log.Debug("Aborted or Completed. NDFU is disposed.", nameof(NordicDfuOnDfuStateChange));
                    break;
                default:
                    break;

            }

            // Raised for every state, including the final one, after cleanup has finished.
            OnDfuStateChanged?.Invoke(s, e);
        }

        /// <summary>
        /// Event-driven CAN transfer used by StartDFU. It looks up the supplemental characteristics
        /// itself, enters Application mode through the event-based overload, and signals completion
        /// when the response characteristic reports 06.
        /// </summary>
        private async Task StartCANDFUAsync()
        {
            Log.Debug("Starting CAN update", nameof(StartCANDFUAsync));
            if (_device == null)
            {
                OnDfuFailed?.Invoke(null, new DfuErrorEvent("Device is null", _device, DfuOperationMode.Application));
            }

            // Each missing service or characteristic raises OnDfuFailed and stops here, without
            // throwing.
            var suplementalDfuService =
                _device.Services.FirstOrDefault(x => x.ID.Equals(SeldetoConstants.Service.DfuSupplemental));
            if (suplementalDfuService == null)
            {
                OnDfuFailed?.Invoke(null, new DfuErrorEvent("supplementalDfuService not present", _device, DfuOperationMode.Application));
                return;
            }

            //Characteristics will change after update, make sure to refresh characteristics specific to the circumstance
         
            var supplementalDfuControlResponse = suplementalDfuService.Characteristics.FirstOrDefault(x =>
                x.ID.Equals(SeldetoConstants.Characteristic.DfuSupplementalService.ControlResponse));
            if (supplementalDfuControlResponse == null)
            {
                OnDfuFailed?.Invoke(null, new DfuErrorEvent("supplementalDfuControlResponse not present", _device, DfuOperationMode.Application));
                return;
            }

            var suplementalDfuControl = suplementalDfuService.Characteristics.FirstOrDefault(x =>
                x.ID.Equals(SeldetoConstants.Characteristic.DfuSupplementalService.DfuControl));
            if (suplementalDfuControl == null)
            {
                OnDfuFailed?.Invoke(null, new DfuErrorEvent("suplementalDfuControl not present", _device, DfuOperationMode.Application));
                return;
            }

            // Notifications must be on, so the response characteristic raises the change events
            // both overloads listen for.
            await supplementalDfuControlResponse.StartUpdatesAsync(BleConstants.CharacteristicNotification
                    .Notification);



            // Calls the event-based overload, which waits up to 4 seconds for a response
            // notification.
            var operationMode = await this.ChangeDfuOperationModeAsync(DfuOperationMode.Application, this._nordicDfuOperation,
                suplementalDfuControl, this._device);

            Log.Debug("EnterDfuMode outcome: {0}", operationMode, nameof(StartCANDFUAsync));
            if (operationMode == DfuOperationMode.Application)
            {
                // Reports 0% progress directly through OnDfuProgressChanged before the transfer
                // starts.
                OnDfuProgressChanged?.Invoke(null, new DfuProgress(0, 0, 0, 0.0, 0.0, "Initiating file transfer"));
                Log.Debug("Waiting for device to close all traffic", nameof(StartCANDFUAsync));
                //to be reasonably sure that the device doesn't have pending comms when we start dfu.
                await Task.Delay(TimeSpan.FromSeconds(2));

                //subscribe on listener for CAN ready
                Log.Info("dfu_upgrade.start", new Dictionary<string, string>
                {
                    { "source", "can_app" }
                }, "StartCANDFUAsync");

               // Declared before it is assigned, so the lambda can refer to itself when
               // unsubscribing.
               EventHandler<CharacteristicReadEventArgs> readComleted = null;
               readComleted = (object sender, CharacteristicReadEventArgs args) =>
                    {
                        // Device and adapter events fire for every characteristic, so anything
                        // other than the control response is ignored.
                        if (args.Characteristic.ID !=
                            SeldetoConstants.Characteristic.DfuSupplementalService.ControlResponse)
                        {
                            return;
                        }

                        Log.Debug(
                            $"dfuSupplementalControlResponse {args.Characteristic.ID} : {args.Status} : {(args.Characteristic.Value?.Length > 0 ? BitConverter.ToString(args.Characteristic.Value) : string.Empty)}", nameof(StartCANDFUAsync));

                        // Only a single-byte 0x06 value means the CAN update has finished and the
                        // device is restarting.
                        if (BitConverter.ToString(args.Characteristic.Value)
                            .Equals(FIRMWARE_UPGRADE_COMPLETE_CODE))
                        {
                            this._device.Adapter.CharacteristicChanged -= readComleted;
                            supplementalDfuControlResponse.NotificationStateUpdateCompleted -= readComleted;

                            Log.Info("dfu_upgrade.end", new Dictionary<string, string>
                            {
                                { "source", "can_app" }
                            });
                            OnDfuStateChanged?.Invoke(null, DfuState.DfuCompleted);
                        }
                    };


                // Listens on both the adapter and the device, because a notification may arrive
                // through either.
                this._device.Adapter.CharacteristicChanged += readComleted;
                this._device.CharacteristicChanged += readComleted;

                // Not awaited; completion is signalled by the handler above once the response
                // reads 06.
                _nordicDfuOperation.NordicDfu.Start(operationMode);
            }
            else
            {
                // Reached when the event-based overload returns a mode other than Application.
                OnDfuFailed?.Invoke(null,
                    new DfuErrorEvent("Unable to enter DFU mode", _device, DfuOperationMode.Application));
            }
        }

        /// <summary>
        /// Event-based mode change. It subscribes to the response notification, writes the command,
        /// and completes from the first response notification or after a 4-second timeout. On
        /// timeout it returns the requested mode as if the change had been accepted.
        /// </summary>
        private Task<DfuOperationMode> ChangeDfuOperationModeAsync(DfuOperationMode dfuMode,
            Operation operation,
            ICharacteristic suplementalDfuControl,
            IDevice device)
        {
            var taskCompletionSource = new TaskCompletionSource<DfuOperationMode>();

            // Declared before it is assigned, so the handler can remove itself when the first
            // matching notification arrives.
            EventHandler<CharacteristicReadEventArgs> writeCompleted = null;
            writeCompleted =
                new EventHandler<CharacteristicReadEventArgs>((object sender, CharacteristicReadEventArgs e) =>
                {
                    if (e.Characteristic.ID != SeldetoConstants.Characteristic.DfuSupplementalService.ControlResponse)
                    {
                        return;
                    }

                    // The handler removes itself straight away, so only the first control-response
                    // notification decides the result.
                    device.Adapter.CharacteristicChanged -= writeCompleted;
                    device.CharacteristicChanged -= writeCompleted;
                    Log.Debug("dfuSupplementalControlResponse - writeCompleted: {0}", e.Characteristic.Value[0], nameof(ChangeDfuOperationModeAsync));
                    Log.Info("dfu_upgrade.soft_dfu_written", new Dictionary<string, string>
                        {
                            { "value", $"{e.Characteristic.Value[0]}" }
                        });

                    // When exiting, any response value counts as success.
                    if (DfuOperationMode.None == dfuMode)
                    {
                        taskCompletionSource.SetResult(DfuOperationMode.None);
                        return;
                    }

                    // For Application mode, a first byte other than 1 faults the task.
                    if (!Convert.ToByte(1).Equals(e.Characteristic.Value[0]))
                    {
                        taskCompletionSource.TrySetException(new Exception($"Unable to enter {dfuMode}"));
                        return;
                    }

                    taskCompletionSource.SetResult(dfuMode);
                    return;


                });

            // Subscribed before the write, so a response that arrives quickly is not missed.
            device.Adapter.CharacteristicChanged += writeCompleted;
            device.CharacteristicChanged += writeCompleted;

            //Write last the command.




            byte[] dfuModeBytes;

            // Same byte layout as in the polling overload: [mode, node id, 3 or 2, 1] for
            // Application, [mode] otherwise.
            if (dfuMode == DfuOperationMode.Application)
            {
                dfuModeBytes = new byte[4];
                dfuModeBytes[0] = Convert.ToByte(dfuMode);
                dfuModeBytes[1] = Convert.ToByte(operation == null ? 0 : int.Parse(operation.SeldetoFirmware.ModuleNodeId));
                dfuModeBytes[2] =
                    Convert.ToByte(operation == null ? 0 : (operation.SeldetoFirmware.ModuleNodeId.Equals("128") ? 3 : 2)); //3 for stem, 2 for head
                dfuModeBytes[3] = 0x01;
                Log.Info("dfu_upgrade.soft_dfu_write",
                    new Dictionary<string, string>
                    {
                        { "data", $"{dfuModeBytes[0]} {dfuModeBytes[1]} {dfuModeBytes[2]} {dfuModeBytes[3]}" }
                    });
            }
            else
            {
                dfuModeBytes = new byte[1];
                dfuModeBytes[0] = Convert.ToByte(dfuMode);


                Log.Info("dfu_upgrade.soft_dfu_write",
                    new Dictionary<string, string>
                    {
                        { "data", $"{dfuModeBytes[0]}" }
                    });
            }


            // Not awaited; the outcome comes from the notification handler or the timeout below.
            suplementalDfuControl.WriteAsync(dfuModeBytes);

            // After 4 seconds with no successful result, the handlers are removed and the task
            // resolves to the requested mode. A task that is already faulted keeps its exception,
            // because TrySetResult then does nothing.
            Task.Delay(4000)
                .ContinueWith(task =>
                {
                    if (taskCompletionSource.Task.Status != TaskStatus.RanToCompletion)
                    {
                        Log.Info("dfu_upgrade.soft_dfu_write_timeout", new Dictionary<string, string>
                        {
                            { "device_Id", $"{device.ID}" },
                            { "task_status", $"{taskCompletionSource.Task.Status}" }
                        });

                        device.Adapter.CharacteristicChanged -= writeCompleted;
                        device.CharacteristicChanged -= writeCompleted;
                        taskCompletionSource.TrySetResult(dfuMode);
                    }
                });

            // Returned while still pending; it is completed later by the handler or the timeout.
            return taskCompletionSource.Task;
        }
    }
}
