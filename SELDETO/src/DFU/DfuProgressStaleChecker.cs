/*
 * Watches a firmware transfer for stalls. OnDfuProgress stores the latest percentage, and a timer
 * samples it one second after Start or Resume and then every 60 seconds. When a sample is not
 * higher than the previous one, OnDfuFailed is raised with a DfuTarget error. Start creates the
 * timer on a long-running task, and Resume expects that timer to exist already. Pause stops the
 * sampling, and Dispose pauses the timer before disposing it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Zalrevel.PCL.BLE.DFU;
using Zalrevel.PCL.Common.Helpers;
using SELDETO.Logging;
using SELDETO.PCL.Common;

namespace SELDETO.DFU
{
    class DfuProgressStaleChecker: IDisposable
    {
        /// <summary>
        /// The timer period in milliseconds, which is 60 seconds between stale checks.
        /// </summary>
        readonly int TIMEOUT_INTERVALL = 60000;

        int _lastKnownProgressPercent;
        Timer _timer;
        int _dfuProgressPercent;

        public event EventHandler<DfuErrorEvent> OnDfuFailed;

        public DfuProgressStaleChecker()
        {
            // A baseline of -1 makes the first check count any reported progress as movement,
            // because even 0 > -1.
            _lastKnownProgressPercent = -1;
        }

        public void Start()
        {
            _= Task.Factory.StartNew(() => _timer = new Timer(state => {
                CheckProgressForStaleState();
            }, null, 1000, TIMEOUT_INTERVALL),  TaskCreationOptions.LongRunning)
            .ContinueWith(t => Log.Debug("Staletimer started"));
        }

        public void Pause()
        {
           _timer?.Change(Timeout.Infinite, Timeout.Infinite);
            Log.Debug("Staletimer paused");
        }

        public void Resume()
        {
            // Resetting the baseline keeps an unchanged value from before the pause from being
            // reported as a stall on the first check after resuming.
            _lastKnownProgressPercent = -1;
            _timer.Change(1000, TIMEOUT_INTERVALL);
            Log.Debug("Staletimer resumed");
        }

        public void OnDfuProgress(int progressTick)
        {
            Log.Debug("Progress: {0}", progressTick);
            this._dfuProgressPercent = progressTick;
        }

        void CheckProgressForStaleState()
        {
            Log.Debug("Comparing _dfuProgressPercent {0} to _lastKnownProgressPercent {1}", _dfuProgressPercent, _lastKnownProgressPercent);
            Log.Info("dfu_progress_stale_checker.checked", new Dictionary<string, string> {
                { "dfu_progress_percent", _dfuProgressPercent.ToString() },
                { "last_known_progress_percent", _lastKnownProgressPercent.ToString() }
            });
            // If the progress was 40 at one check and is still 40 at the next, then 40 <= 40 and
            // the failure is raised. The baseline is not updated after a failure, so each later
            // tick raises it again until progress moves.
            if (this._dfuProgressPercent <= this._lastKnownProgressPercent) {
                this.OnDfuFailed?.Invoke(null, new DfuErrorEvent("File transfer has stopped. Please exit the app and reconnect to the manikin.", null, DfuOperationMode.DfuTarget));
                return;
            }
            this._lastKnownProgressPercent = this._dfuProgressPercent;
        }

        public void Dispose()
        {
            Log.Debug("Disponsing DfuProgressStaleChecker");
            try {
                Pause();
                _timer?.Dispose();
            }
            catch (ObjectDisposedException e)
            {
                Log.Debug("Already disposed. Swallow exception.");
            }
            catch(Exception e)
            {
                throw;
            }
        }
    }
}
