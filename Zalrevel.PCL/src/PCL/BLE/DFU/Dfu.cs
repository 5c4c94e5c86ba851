/*
 * Defines the firmware update (DFU) contract: the stages a run reports, the operation modes sent
 * to and read from the device, and the progress and error payloads. INordicDfu offers two ways to
 * drive an update. Start raises the DfuProgress, DfuError and DfuStateChange events. StartAsync
 * reports state and progress pairs through its IProgress argument and returns a Task of DfuState.
 * Pause and Resume act on a run in progress, and the interface is IDisposable.
 */
using System;
using System.Threading.Tasks;
using Zalrevel.PCL.Bluetooth.BLE;

namespace Zalrevel.PCL.BLE.DFU
{
    /// <summary>
    /// Stages a run reports through DfuStateChange, or as the first item of each StartAsync
    /// progress pair.
    /// </summary>
    public enum DfuState
    {
        Connecting,
        FirmwareValidating,
        ProcessStarting,
        ProcessStarted,
        EnablingDfuMode,
        DeviceDisconnecting,
        DeviceDisconnected,
        DfuCompleted,
        DfuAborted
    }

    /// <summary>
    /// Operating modes of a device's firmware update; the byte value is what the DFU control characteristic
    /// takes and reports.
    /// </summary>
    public enum DfuOperationMode : byte
    {
        /// <summary>
        /// Because the enum is a byte, Unknown uses 255, the largest value a byte can hold.
        /// </summary>
        None = 0,
        Application = 1,
        DfuTarget = 2,
        SoftDfu = 3,
        NordicLimbo = 4,
        Connect = 5,
        Unknown = 255
    }

    public class DfuProgress
    {
        public DfuProgress(int currentPart, int partsTotal, int progressPercent, double speed, double avgSpeed, string message)
        {
            ProgressPercent = progressPercent;
            AvgSpeedBytesPerSecond = avgSpeed;
            Message = message;
        }

        public int ProgressPercent { get; }
        public double AvgSpeedBytesPerSecond { get; }
        public string Message { get; }
    }

    public class DfuErrorEvent
    {
        public DfuErrorEvent(string error, IDevice device, DfuOperationMode dfuOperationMode)
        {
            Error = error;
        }

        public string Error { get; }
    }

    public class DfuException : Exception
    {
        public DfuException(string message, IDevice device, DfuOperationMode dfuOperationMode) : base(message)
        {
        }
    }

    public interface INordicDfu : IDisposable
    {
        event EventHandler<DfuProgress> DfuProgress;
        event EventHandler<DfuErrorEvent> DfuError;
        event EventHandler<DfuState> DfuStateChange;

        /// <summary>
        /// The second argument takes a state together with a DfuProgress, so one report can carry
        /// both.
        /// </summary>
        Task<DfuState> StartAsync(DfuOperationMode dfuOperationMode, IProgress<Tuple<DfuState, DfuProgress>> stateProgress);
        void Start(DfuOperationMode dfuOperationMode);
        void Pause();
        void Resume();
    }
}
