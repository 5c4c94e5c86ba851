/*
 * Uploads queued events to the event hub. A 60-second timer checks that logs exist and that
 * Internet access is available, then sends entries oldest first and removes each one only after
 * Send reports success. The timer is turned off during an upload so ticks can't start overlapping
 * passes, and turned back on afterwards, including after an error. Dispose stops the timer and the
 * client.
 */
using Zalrevel.PCL.Common.Helpers;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Timers;

namespace Zalrevel.PCL.Common.JsonEventHub.EventQueu
{
    public class PushEventData : IDisposable
    {
        private EventHubLogs _logs;
        private EventHubClient _client;
        private Timer _timer;

        public bool IsDisposed { get; private set; }

        public PushEventData(string connectionString, string eventHubName, EventHubLogs logs)
        {
            _client = new EventHubClient(connectionString, eventHubName);
            _logs = logs;
            // The interval is in milliseconds, so the check runs once a minute; setting Enabled to
            // true starts it.
            _timer = new Timer(60000);
            _timer.Elapsed += _timer_Elapsed;
            _timer.Enabled = true;
        }

        private void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {
           // Elapsed runs on a thread-pool thread and the task is discarded, so exceptions must be
           // handled inside the method, which its catch does.
           _ = CheckConnectivityAndUploadLog();
        }

        private async Task CheckConnectivityAndUploadLog()
        {
            try
            {
                if (_logs.HaveLog && NetworkConnection.CheckInternetConnectivity())
                {
                    _timer.Enabled = false;
                    await UploadLog();
                    _timer.Enabled = true;
                }
            }
            catch(Exception ex)
            {
                var properties = new Dictionary<string, string>
                {
                    { "ErrorId", "UNEXP00115" },
                    { "Details", "Timer elapsed error ,Unable to send data to Event Hub" }
                };
                Log.ErrorLogAppCenter(ex, properties);
                if(_timer.Enabled == false)
                {
                    _timer.Enabled = true;
                }
            }
        }

        private async Task UploadLog()
        {
            // Counts consecutive failures: a success resets the count to 0, and three failures in
            // a row end the pass until the next tick. Losing connectivity also ends the pass, and
            // in both cases the entry stays at the head for retry.
            int attemptCount = 0;
            while(_logs.HaveLog)
            {
                if(attemptCount >= 3)
                {
                    break; 
                }
                var log = _logs.Peek;
                if (await UploadLog(log) == true)
                {
                    _logs.Remove(log);
                    attemptCount = 0;
                }
                else
                {
                    attemptCount += 1;
                    if (NetworkConnection.CheckInternetConnectivity() == false)
                    {
                        break;
                    }
                }
            }
        }

        private Task<bool> UploadLog(EventDataModel log)
        {
            return _client.Send(log.Data);
        }

        public void Dispose()
        {
            if (!IsDisposed)
            {
                IsDisposed = true;
                _timer?.Dispose();
                _client?.Dispose();
            }
        }
    }
}
